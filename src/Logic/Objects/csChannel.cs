/*
 * Channel record pairing integer width, height, isolation and material ID with text versions, plus
 * thickness, type, isolation type and subsystem text.
 */
namespace GarvaVan.Logic.Objects
{
    internal class csChannel
    {
        internal int RecID { get; set; }
        internal int MaterialID { get; set; }
        internal int Width { get; set; }
        internal int Height { get; set; }
        internal int Isolation { get; set; }
        internal bool IsValid { get; set; }

        internal string Material { get; set; }
        internal string IsolationType { get; set; }
        internal string WidthStr { get; set; }
        internal string HeightStr { get; set; }
        internal string ThicknessStr { get; set; }
        internal string MatIDStr { get; set; }
        internal string Type { get; set; }
        internal string IsolationStr { get; set; }
        internal string Subsystem { get; set; }

        /// <summary>
        /// IsValid starts false, so an instance counts as valid only after code sets it.
        /// </summary>
        public csChannel()
        {
            IsValid = false;
        }
    }
}
