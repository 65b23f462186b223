/*
 * Shore connection flange record: four double dimensions under short names, a double boltD and
 * integer boltN, plus standard, pressure rating, material, dimension and connection type text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csShoreConnectionFlange
    {
        internal double D { get; set; }
        internal double D1 { get; set; }
        internal double K { get; set; }
        internal double A { get; set; }
        internal double boltD { get; set; }
        internal int boltN { get; set; }
        internal string Standard { get; set; }
        internal string PressureNominale { get; set; }
        internal string Material { get; set; }
        internal string Dimension { get; set; }
        internal string ConnectionType { get; set; }
    }
}
