/*
 * Frame record: ID, integer number and double position.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csFrame
    {
        internal int ID { set; get; }
        internal int Number { set; get; }
        internal double Position { set; get; }
    }
}
