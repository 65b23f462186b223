/*
 * Thru-hull flange record: RecID and ShowTo, six double dimensions under short names, and
 * standard, pressure rating, material, dimension and connection type text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csThruhullFlange
    {
        internal int RecID { get; set; }
        internal int ShowTo { get; set; }
        internal double fiB { get; set; }
        internal double H { get; set; }
        internal double C { get; set; }
        internal double fiQ { get; set; }
        internal double fiR { get; set; }
        internal double SW { get; set; }

        internal string Standard { get; set; }
        internal string PressureNominale { get; set; }
        internal string Material { get; set; }
        internal string Dimension { get; set; }
        internal string ConnectionType { get; set; }
    }
}
