/*
 * Record numbering a spool within a project and pipe system, with a production type, block number
 * and label; ProjectID and SystemID sit beside object references to npProject and PipeSystem.
 */
namespace GarvaVan
{
    public partial class Spool
    {
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public int SystemID { get; set; }
        public int Number { get; set; }
        public string ProductionType { get; set; }
        public int BlockNumber { get; set; }
        public string Label { get; set; }
    
        public virtual npProject npProject { get; set; }
        public virtual PipeSystem PipeSystem { get; set; }
    }
}
