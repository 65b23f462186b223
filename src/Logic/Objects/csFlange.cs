/*
 * Flange record: seven double dimensions under short names, a bolt count, recID and ShowTo, plus
 * standard, dimension, material, connection type and pressure rating as text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csFlange
    {
        internal double D { get; set; }
        internal double k { get; set; }
        internal double d5 { get; set; }
        internal double d2 { get; set; }
        internal double b { get; set; }
        internal double Z { get; set; }
        internal double L { get; set; }

        internal int boltNumber { get; set; }
        internal int recID { get; set; }
        internal int ShowTo { get; set; }

        internal string Standard { get; set; }
        internal string Dimension { get; set; }
        internal string Material { get; set; }
        internal string ConnectionType { get; set; }
        internal string PressureNominale { get; set; }
    }
}
