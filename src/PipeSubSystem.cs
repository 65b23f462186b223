/*
 * Names a subdivision of a pipe system. PipeSystemID is a required int, so every subsystem belongs
 * to one system, and the subsystem also links to two company rows.
 */
namespace GarvaVan
{
    public partial class PipeSubSystem
    {
        public int ID { get; set; }
        public int PipeSystemID { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    
        public virtual PipeSystem PipeSystem { get; set; }
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
    }
}
