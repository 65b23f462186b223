/*
 * Record for a square flange size, with measures D, L, f, InnerDiameter, K and b stored as
 * doubles. Integer ids for dimension, material, standard, pressure rating and connection type are
 * each paired with an object property of the matching type.
 */
using GarvaVan;

namespace GarvaVan
{
    public partial class SquareFlange
    {
        public int ID { get; set; }
        public double D { get; set; }
        public double L { get; set; }
        public double f { get; set; }
        public int DimensionID { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int MaterialID { get; set; }
        public int StandardID { get; set; }
        public int pnID { get; set; }
        /// <summary>
        /// Nothing ties InnerDiameter to D; any double can be set on either.
        /// </summary>
        public double InnerDiameter { get; set; }
        public double K { get; set; }
        public int ConnTypeID { get; set; }
        public double b { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual Standard Standard { get; set; }
        public virtual ConnectionType ConnectionType { get; set; }
    }
}
