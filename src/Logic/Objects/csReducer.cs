/*
 * Reducer record: raw byte Data with name, pressure rating and standard.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csReducer
    {
        internal byte[] Data { get; set; }
        internal string Name { get; set; }
        internal string PressureNominale { get; set; }
        internal string Standard { get; set; }
    }
}
