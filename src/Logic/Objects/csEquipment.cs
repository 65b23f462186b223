/*
 * Equipment holder whose only member is its name.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csEquipment
    {
        internal string name { get; set; }
    }
}
