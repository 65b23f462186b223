// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): annotation geometry (text, leaders, linear dimensions).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    /// <summary>Text alignment; horizontal and vertical parts combine as flags.</summary>
    public enum TextJustification
    {
        None = 0, Left = 1, Center = 2, Right = 4,
        Bottom = 0x10000, Middle = 0x20000, Top = 0x40000,
        BottomLeft = Bottom | Left, BottomCenter = Bottom | Center, BottomRight = Bottom | Right,
        MiddleLeft = Middle | Left, MiddleCenter = Middle | Center, MiddleRight = Middle | Right,
        TopLeft = Top | Left, TopCenter = Top | Center, TopRight = Top | Right,
    }

    /// <summary>Base of annotations: a plane, text and its display settings.</summary>
    [Serializable]
    public abstract class AnnotationBase : GeometryBase
    {
        internal Plane plane = Plane.WorldXY;
        /// <summary>2-D points in the plane that move with it (leader vertices, dimension points).</summary>
        internal Point2d[] points2d = new Point2d[0];

        public string Text { get; set; } = "";
        public double TextHeight { get; set; } = 1.0;
        public double DimensionScale { get; set; } = 1.0;
        public Font Font { get; set; }
        public System.Drawing.Color MaskColor { get; set; }
        public DimensionStyle.MaskType MaskColorSource { get; set; }

        /// <summary>Takes the text height, scale and mask of the style.</summary>
        public bool SetOverrideDimStyle(DimensionStyle style)
        {
            if (style == null) return false;
            TextHeight = style.TextHeight;
            DimensionScale = style.DimensionScale;
            MaskColor = style.MaskColor;
            MaskColorSource = style.MaskColorSource;
            return true;
        }

        internal Point3d At(Point2d p) => plane.Origin + plane.XAxis * p.X + plane.YAxis * p.Y;
        internal Point2d To2d(Point3d p) { var v = p - plane.Origin; return new Point2d(v * plane.XAxis, v * plane.YAxis); }

        internal virtual IEnumerable<Point3d> ExtentPoints() => points2d.Length > 0 ? points2d.Select(At) : new[] { plane.Origin };

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(ExtentPoints().ToArray());

        public override bool Transform(Transform xform)
        {
            Point3d o = plane.Origin, ox = plane.Origin + plane.XAxis;
            var pts = points2d.Select(At).ToArray();
            o.Transform(xform); ox.Transform(xform);
            for (int i = 0; i < pts.Length; i++) pts[i].Transform(xform);
            if (!plane.Transform(xform)) return false;
            double s = o.DistanceTo(ox);
            if (s > 0) TextHeight *= s;
            points2d = pts.Select(To2d).ToArray();
            return true;
        }
    }

    /// <summary>A text block placed on a plane.</summary>
    [Serializable]
    public class TextEntity : AnnotationBase
    {
        internal TextEntity(string text, Plane plane, double height, string fontFace, bool bold, bool italic, TextJustification justification)
        {
            Text = text ?? ""; this.plane = plane; TextHeight = height; Font = new Font(fontFace, bold, italic);
            Justification = justification;
        }

        public TextJustification Justification { get; set; }

        /// <summary>Corners of the text box: width measured with GDI+ at an em size of the text height, lines 1.6 heights apart.</summary>
        internal override IEnumerable<Point3d> ExtentPoints()
        {
            double h = TextHeight * DimensionScale;
            var lines = (Text ?? "").Replace("\r", "").Split('\n');
            double w = lines.Max(l => MeasureWidth(l, h)), ht = h + (lines.Length - 1) * 1.6 * h;
            int j = (int)Justification;
            double x0 = (j & 2) != 0 ? -w / 2 : (j & 4) != 0 ? -w : 0;
            double y1 = (j & 0x20000) != 0 ? ht / 2 : (j & 0x40000) != 0 ? 0 : ht;
            return new[] { At(new Point2d(x0, y1 - ht)), At(new Point2d(x0 + w, y1)) , At(new Point2d(x0, y1)), At(new Point2d(x0 + w, y1 - ht)) };
        }

        private double MeasureWidth(string line, double h)
        {
            if (line.Length == 0 || h <= 0) return 0;
            try
            {
                var style = (Font?.Bold == true ? System.Drawing.FontStyle.Bold : 0) | (Font?.Italic == true ? System.Drawing.FontStyle.Italic : 0);
                using (var bmp = new System.Drawing.Bitmap(1, 1))
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                using (var f = new System.Drawing.Font(string.IsNullOrEmpty(Font?.FaceName) ? "Arial" : Font.FaceName, 100f, style, System.Drawing.GraphicsUnit.Pixel))
                    return g.MeasureString(line, f, System.Drawing.PointF.Empty, System.Drawing.StringFormat.GenericTypographic).Width / 100.0 * h;
            }
            catch { return 0; }
        }
    }

    /// <summary>A leader: a polyline of plane points with text at its end.</summary>
    [Serializable]
    public class Leader : AnnotationBase
    {
        internal Leader(string text, Plane plane, IEnumerable<Point2d> points)
        {
            Text = text ?? ""; this.plane = plane; points2d = (points ?? Enumerable.Empty<Point2d>()).ToArray();
        }

        public DimensionStyle.ArrowType LeaderArrowType { get; set; }
        public double LeaderArrowSize { get; set; } = 1.0;
        internal Point3d[] Points3d => points2d.Select(At).ToArray();

        /// <summary>The leader's line and its text: the text stands at the last point, on the side the leader points to,
        /// middle-aligned, with the leader's height and scale.</summary>
        public GeometryBase[] Explode()
        {
            var pts = Points3d;
            if (pts.Length < 2) return new GeometryBase[0];
            var end = pts[pts.Length - 1];
            bool right = points2d[points2d.Length - 1].X >= points2d[points2d.Length - 2].X;
            var textPlane = new Plane(plane) { Origin = end };
            var text = new TextEntity(Text, textPlane, TextHeight, Font?.FaceName ?? "Arial", false, false,
                right ? TextJustification.MiddleLeft : TextJustification.MiddleRight) { DimensionScale = DimensionScale };
            return new GeometryBase[] { new Polyline(pts).ToNurbsCurve(), text };
        }
    }

    /// <summary>Base of dimensions.</summary>
    [Serializable]
    public abstract class Dimension : AnnotationBase
    {
        public double ArrowSize { get; set; } = 1.0;
        public int LengthResolution { get; set; }
        public int ToleranceResolution { get; set; }
        public abstract double NumericValue { get; }
    }

    /// <summary>A dimension measuring along its plane's X axis between two extension points.</summary>
    [Serializable]
    public class LinearDimension : Dimension
    {
        public LinearDimension(Plane dimensionPlane, Point2d extensionLine1End, Point2d extensionLine2End, Point2d pointOnDimensionLine)
        {
            plane = dimensionPlane;
            points2d = new[] { extensionLine1End, extensionLine2End, pointOnDimensionLine };
            Text = "<>";
        }

        public override double NumericValue => Math.Abs(points2d[1].X - points2d[0].X);

        /// <summary>Extension line ends, arrowheads (on the dimension line), dimension line point, text point (between the arrowheads).</summary>
        public bool Get3dPoints(out Point3d extensionLine1End, out Point3d extensionLine2End, out Point3d arrowhead1End,
            out Point3d arrowhead2End, out Point3d dimlinepoint, out Point3d textpoint)
        {
            Point2d e1 = points2d[0], e2 = points2d[1], d = points2d[2];
            extensionLine1End = At(e1); extensionLine2End = At(e2);
            arrowhead1End = At(new Point2d(e1.X, d.Y)); arrowhead2End = At(new Point2d(e2.X, d.Y));
            dimlinepoint = At(d); textpoint = At(new Point2d((e1.X + e2.X) / 2, d.Y));
            return true;
        }

        internal override IEnumerable<Point3d> ExtentPoints()
        {
            Get3dPoints(out var a, out var b, out var c, out var d, out var e, out var f);
            return new[] { a, b, c, d, e, f };
        }
    }
}
