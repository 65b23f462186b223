/*
 * Describes one hose size within a hose type. It records internal and external diameter, weight,
 * maximum pressure and bend radius, and links to its type and to two company rows.
 */
namespace GarvaVan
{
    public partial class Hose
    {
        public int ID { get; set; }
        public int TypeID { get; set; }
        public double InternalDiameter { get; set; }
        public double ExternalDiameter { get; set; }
        public double Weight { get; set; }
        public double MaxPressure { get; set; }
        public double BedingRadius { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual HoseType HoseType { get; set; }
    }
}
