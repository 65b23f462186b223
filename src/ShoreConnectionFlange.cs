/*
 * Record for one shore connection flange size. Its integer ids point at dimension, standard,
 * pressure rating, connection type and material records, each matched by an object property of
 * that type. The doubles D, D1, K, A and boltD, together with the integer boltN, hold its
 * measures.
 */
namespace GarvaVan
{
    public partial class ShoreConnectionFlange
    {
        public int ID { get; set; }
        public int DimensionID { get; set; }
        public int StandardID { get; set; }
        public int pnID { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ConnTypeID { get; set; }
        public double D { get; set; }
        public double D1 { get; set; }
        public double K { get; set; }
        public double A { get; set; }
        public double boltD { get; set; }
        /// <summary>
        /// boltN is the only integer among the measures; the rest are doubles with no range
        /// enforced here.
        /// </summary>
        public int boltN { get; set; }
        public int MaterialID { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ConnectionType ConnectionType { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual Standard Standard { get; set; }
    }
}
