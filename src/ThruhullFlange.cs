/*
 * Record for a through-hull flange size, with integer ids for dimension, material, standard,
 * pressure rating and connection type, each matched by an object property, and six double
 * measures: fiB, H, C, fiQ, fiR and SW.
 */
namespace GarvaVan
{
    public partial class ThruhullFlange
    {
        public int ID { get; set; }
        public int DimensionID { get; set; }
        public int MaterialID { get; set; }
        public int StandardID { get; set; }
        public int pnID { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ConnTypeID { get; set; }
        /// <summary>
        /// The measures are plain doubles, with no unit or range enforced by this class.
        /// </summary>
        public double fiB { get; set; }
        public double H { get; set; }
        public double C { get; set; }
        public double fiQ { get; set; }
        public double fiR { get; set; }
        public double SW { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ConnectionType ConnectionType { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual Standard Standard { get; set; }
    }
}
