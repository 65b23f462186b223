/*
 * Frame range from a start to an end frame number, with a double spacing.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csFrameSequence
    {
        internal bool isValid { set; get; }
        internal int startFrameNumber { set; get; }
        internal int endFrameNumber { set; get; }
        internal double spacing { set; get; }
        /// <summary>
        /// isValid starts false until code sets it true.
        /// </summary>
        public csFrameSequence()
        {
            isValid = false;
        }
    }
}
