/*
 * Cable tray record: integer width and height with their text forms, plus a material ID with its
 * name.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csCabletray
    {
        internal int RecID { get; set; }
        internal int MaterialID { get; set; }
        internal int Width { get; set; }
        internal int Height { get; set; }
        internal string Material { get; set; }
        internal string WidthStr { get; set; }
        internal string HeightStr { get; set; }
    }
}
