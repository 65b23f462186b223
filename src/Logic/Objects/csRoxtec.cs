/*
 * Record with public ID and Name, internal material ID and name, ShowTo, size and module space
 * text, and raw byte Data.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csRoxtec
    {
        public int ID { get; set; }
        internal int MaterialID { get; set; }
        internal int ShowTo { get; set; }
        public string Name { get; set; }
        internal string Size { get; set; }
        internal string ModuleSpace { get; set; }
        internal string Material { get; set; }
        internal byte[] Data { get; set; }
    }
}
