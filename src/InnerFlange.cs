/*
 * Describes an inner flange by four measured values. It has required dimension and standard keys,
 * and optional pressure rating, material, AddedBy and ShowTo values.
 */
namespace GarvaVan
{
    using System;
    
    public partial class InnerFlange
    {
        public int ID { get; set; }
        public double d2 { get; set; }
        public double d4 { get; set; }
        public double h3 { get; set; }
        public double h1 { get; set; }
        public int DimensionID { get; set; }
        public int StandardID { get; set; }
        public Nullable<int> PressureNominaleID { get; set; }
        /// <summary>
        /// Unlike most entities, AddedBy and ShowTo are nullable here, so code reading them must
        /// allow null.
        /// </summary>
        public Nullable<int> AddedBy { get; set; }
        public Nullable<int> ShowTo { get; set; }
        public Nullable<int> MaterialID { get; set; }
    
        public virtual Dimension Dimension { get; set; }
        public virtual Standard Standard { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
    }
}
