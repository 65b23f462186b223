/*
 * Block record holding its own ID, the IDs of its type, material and dimension beside their names,
 * and pressure rating and standard as text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csBlock
    {
        internal int ID { get; set; }
        internal int BlockTypeID { get; set; }
        internal int MaterialID { get; set; }
        internal int DimensionID { get; set; }
        internal string Name { get; set; }
        internal string Type { get; set; }
        internal string Material { get; set; }
        internal string Dimension { get; set; }
        internal string PressureNominale { get; set; }
        internal string Standard { get; set; }
    }
}
