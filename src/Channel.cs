/*
 * Describes a channel by integer width and height, a type string, isolation, radius and optional
 * thickness. It is tied to a housing material and to two company rows.
 */
namespace GarvaVan
{
    using System;
    
    public partial class Channel
    {
        public int ID { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int MaterialID { get; set; }
        public string Type { get; set; }
        public double Isolation { get; set; }
        public double Radius { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        /// <summary>
        /// Null when no thickness is recorded.
        /// </summary>
        public Nullable<double> Thickness { get; set; }
    
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
    }
}
