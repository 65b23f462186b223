/*
 * Purchase code entry carrying type and component text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csPurchaseCode
    {
        internal bool isValid { get; set; }
        internal string type { get; set; }
        internal string component { get; set; }
        internal string purchaseCode { get; set; }

        /// <summary>
        /// isValid is false until code sets it, so an unfilled entry reads as invalid.
        /// </summary>
        public csPurchaseCode()
        {
            isValid = false;
        }
    }
}
