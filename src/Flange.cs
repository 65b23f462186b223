/*
 * Describes one flange by its measured values and bolt count. Required keys tie it to a dimension,
 * a material, a standard and a connection type, and navigation properties tie it to a pressure
 * rating and two company rows.
 */
namespace GarvaVan
{
    using System;
    
    public partial class Flange
    {
        public double D { get; set; }
        public double k { get; set; }
        public double d5 { get; set; }
        public double d2 { get; set; }
        /// <summary>
        /// A plain int, so zero is a possible value, and nothing here rejects it.
        /// </summary>
        public int BoltNumber { get; set; }
        public double b { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
        public int DimensionID { get; set; }
        public int MaterialID { get; set; }
        /// <summary>
        /// DimensionID, MaterialID, StandardID, pnID and ConnTypeID are non-nullable ints, so each
        /// flange row carries a value for every one of them.
        /// </summary>
        public int StandardID { get; set; }
        public int pnID { get; set; }
        public int ConnTypeID { get; set; }
        public Nullable<double> Z { get; set; }
        public Nullable<double> L { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ConnectionType ConnectionType { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual Standard Standard { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
    }
}
