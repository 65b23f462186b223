/*
 * Connection record mirroring the EquipmentConnection entity without its ID and navigation
 * properties, with an added Type name; direction and point stay raw byte arrays.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csEquipmentConnection
    {
        internal int No { get; set; }
        internal int EquipmentID { get; set; }
        internal int DimensionID { get; set; }
        internal int TypeID { get; set; }
        internal string Name { get; set; }
        internal string Dimension { get; set; }
        internal string Type { get; set; }
        internal byte[] dirVecPoint { get; set; }
        internal byte[] connPt { get; set; }
        internal bool isIn { get; set; }
    }
}
