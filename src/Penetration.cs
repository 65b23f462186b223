/*
 * Describes a penetration by width, height, thickness, length, radius and a free-text type, with
 * two company links. Material is kept as a string rather than as a link to HousingMaterial.
 */
namespace GarvaVan
{
    public partial class Penetration
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Thickness { get; set; }
        public double PenLength { get; set; }
        public string Material { get; set; }
        public double Radius { get; set; }
        public string PenType { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
    }
}
