/*
 * Inner flange record: four double dimensions under short names, plus dimension, standard and
 * pressure rating text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csInnerFlange
    {
        internal double d4 { get; set; }
        internal double h1 { get; set; }
        internal double h3 { get; set; }
        internal double d2 { get; set; }
        internal string Dimension { get; set; }
        internal string Standard { get; set; }
        internal string PressureNominale { get; set; }
    }
}
