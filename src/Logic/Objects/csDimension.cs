/*
 * Dimension record: ID, name, and integer AddedBy and ShowTo fields.
 */
namespace GarvaVan.Logic.Objects
{
    public class csDimension
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    }
}
