/*
 * Record for a penetration item with a name, size, module space and binary Data payload, linked
 * through MaterialID to a HousingMaterial and to two CompanyCode objects.
 */
namespace GarvaVan
{
    public partial class RoxtecPenetration
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
        public string ModuleSpace { get; set; }
        public int MaterialID { get; set; }
        /// <summary>
        /// Raw bytes, with no format enforced by this class.
        /// </summary>
        public byte[] Data { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
    }
}
