/*
 * Plain record tying a code string to an object name and a company id, with no references to other
 * classes.
 */
namespace GarvaVan
{
    public class PurchaseCode
    {
        public int ID { get; set; }
        public string ObjectName { get; set; }
        public string Code { get; set; }
        public int CompanyID { get; set; }
    }
}
