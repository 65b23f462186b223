// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): display conduits, the display pipeline and display modes. No renderer: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
    /// <summary>Standard view projections.</summary>
    public enum DefinedViewportProjection { Top = 1, Right = 4, Front = 5, Perspective = 7 }

    /// <summary>A display mode (Wireframe, Shaded, Pen ...).</summary>
    public class DisplayModeDescription
    {
        static readonly string[] s_names = { "Wireframe", "Shaded", "Rendered", "Ghosted", "X-Ray", "Technical", "Artistic", "Pen", "Arctic", "Raytraced" };
        static readonly Dictionary<string, DisplayModeDescription> s_modes =
            s_names.ToDictionary(n => n, n => new DisplayModeDescription(n), StringComparer.OrdinalIgnoreCase);

        DisplayModeDescription(string name) { EnglishName = name; }

        internal string EnglishName { get; }

        /// <summary>The display mode with this English name, or null.</summary>
        public static DisplayModeDescription FindByName(string englishName) =>
            englishName != null && s_modes.TryGetValue(englishName, out var m) ? m : null;
    }

    /// <summary>A material for shaded conduit drawing.</summary>
    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }

        internal Color Diffuse { get; }
        internal double Transparency { get; }
    }

    /// <summary>Base class of display conduits; enabled conduits are registered, but no renderer calls them.</summary>
    public class DisplayConduit
    {
        internal static readonly List<DisplayConduit> EnabledConduits = new List<DisplayConduit>();
        bool m_enabled;

        protected DisplayConduit() { }

        public bool Enabled
        {
            get => m_enabled;
            set
            {
                m_enabled = value;
                if (value) { if (!EnabledConduits.Contains(this)) EnabledConduits.Add(this); }
                else EnabledConduits.Remove(this);
            }
        }

        protected virtual void DrawOverlay(DrawEventArgs e) { }
    }

    /// <summary>Arguments of a conduit's draw call.</summary>
    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(DisplayPipeline display) { Display = display; }
        public DisplayPipeline Display { get; }
    }

    /// <summary>The drawing surface of a viewport; with no renderer the Draw calls draw nothing.</summary>
    public class DisplayPipeline
    {
        internal DisplayPipeline(RhinoViewport viewport) { Viewport = viewport; }

        public RhinoViewport Viewport { get; }

        public bool InterruptDrawing() => false;
        public void Draw2dText(string text, Color color, Point3d worldPosition, bool middleJustified, int height, string fontface) { }
        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) { }
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
        public void DrawCurve(Curve curve, Color color) { }
        public void DrawCurve(Curve curve, Color color, int thickness) { }
        public void DrawDot(Point3d worldPosition, string text) { }
        public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor) { }
    }
}
