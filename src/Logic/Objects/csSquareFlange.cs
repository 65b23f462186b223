/*
 * Square flange record: recID and ShowTo, doubles for InnerDiameter and short-named dimensions,
 * plus standard, dimension, material, pressure rating and connection type text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csSquareFlange
    {
        internal int recID { get; set; }
        internal int ShowTo { get; set; }
        internal double D { get; set; }
        internal double K { get; set; }
        internal double f { get; set; }
        internal double b { get; set; }
        internal double InnerDiameter { get; set; }
        internal double L { get; set; }

        internal string Standard { get; set; }
        internal string Dimension { get; set; }
        internal string Material { get; set; }
        internal string PressureNominale { get; set; }
        internal string ConnectionType { get; set; }
    }
}
