/*
 * Hose record: ID, type ID and name, inner and outer diameters, weight, maximum pressure, bending
 * radius and dimension text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csHose
    {
        internal int ID { get; set; }
        internal int TypeID { get; set; }
        internal bool IsValid { get; set; }
        internal double InternalDiameter { get; set; }
        internal double ExternalDiameter { get; set; }
        internal double Weight { get; set; }
        internal double MaxPressure { get; set; }
        internal double BendingRadius { get; set; }
        internal string TypeName { get; set; }
        internal string Dimension { get; set; }

        /// <summary>
        /// IsValid starts false, so a hose left unfilled reads as invalid.
        /// </summary>
        public csHose()
        {
            IsValid = false;
        }
    }
}
