/*
 * Records one numbered frame at a position within a project, tied to its npProject by ProjectID.
 */
namespace GarvaVan
{
    public partial class PipingFrame
    {
        public int ID { get; set; }
        public int Number { get; set; }
        public double Position { get; set; }
        public int ProjectID { get; set; }
    
        public virtual npProject npProject { get; set; }
    }
}
