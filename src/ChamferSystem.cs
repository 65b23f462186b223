/*
 * Links one company to one pipe system through CompanyID and SystemID, with a navigation property
 * for each side.
 */
namespace GarvaVan
{
    public partial class ChamferSystem
    {
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public int SystemID { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual PipeSystem PipeSystem { get; set; }
    }
}
