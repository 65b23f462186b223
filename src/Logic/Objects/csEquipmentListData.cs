/*
 * Equipment list row: ID and name, brand ID and brand name, and weight.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csEquipmentListData
    {
        internal int ID { get; set; }
        internal int BrandID { get; set; }
        internal string Name { get; set; }
        internal string Brand { get; set; }
        internal double Weight { get; set; }
    }
}
