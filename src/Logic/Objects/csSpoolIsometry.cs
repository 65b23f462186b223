/*
 * Spool isometry holder whose only member is its name.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csSpoolIsometry
    {
        internal string Name { get; set; }
    }
}
