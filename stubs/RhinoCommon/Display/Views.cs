// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): views, layout (page) views, viewports with a computed camera, and view capture settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    /// <summary>A viewport: a camera (parallel or perspective) over a client area, and a construction plane.</summary>
    public class RhinoViewport
    {
        /// <summary>Stand-in internal: the camera, in plain numbers.</summary>
        internal sealed class Camera
        {
            internal bool Parallel;
            internal double[] Dir = { 0, 0, -1 }, Up = { 0, 1, 0 }, Target = { 0, 0, 0 };
            internal double Distance = 1000, HalfHeight = 100;  // HalfHeight: parallel frustum half height at the target
            internal double TanHalfAngle = 12.0 / 50.0;        // perspective: 50 mm lens on 24 mm film height
            internal int Width = 1000, Height = 700;

            internal Camera Copy()
            {
                var c = (Camera)MemberwiseClone();
                c.Dir = (double[])Dir.Clone(); c.Up = (double[])Up.Clone(); c.Target = (double[])Target.Clone();
                return c;
            }

            internal double[] Right => Cross(Dir, Up);
            internal double[] Location => new[] { Target[0] - Dir[0] * Distance, Target[1] - Dir[1] * Distance, Target[2] - Dir[2] * Distance };
            internal double Aspect => Height > 0 ? (double)Width / Height : 1;

            /// <summary>Camera-frame coordinates of a world point: right, up, depth from the camera.</summary>
            internal double[] ToCamera(Point3d p)
            {
                var loc = Location;
                var v = new[] { p.X - loc[0], p.Y - loc[1], p.Z - loc[2] };
                return new[] { Dot(v, Right), Dot(v, Up), Dot(v, Dir) };
            }

            /// <summary>Pixels per world unit at this depth; 0 behind a perspective camera.</summary>
            internal double PixelsPerUnit(double depth)
            {
                double halfH = Parallel ? HalfHeight : depth * TanHalfAngle;
                return halfH > 0 ? (Height / 2.0) / halfH : 0;
            }
        }

        internal static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        internal static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        internal static double[] Unit(double[] a)
        {
            double l = Math.Sqrt(Dot(a, a));
            return l > 1e-12 ? new[] { a[0] / l, a[1] / l, a[2] / l } : null;
        }

        internal Camera Cam = new Camera();
        Plane m_cplane = Plane.WorldXY;

        internal RhinoViewport(RhinoView parent, string name, DefinedViewportProjection projection, int width, int height)
        {
            ParentView = parent;
            Name = name;
            // The client size is fixed when the viewport is made and clamped to at least one
            // pixel, and nothing resizes it later. In Rhino, a viewport's size follows its window.
            Cam.Width = Math.Max(1, width);
            Cam.Height = Math.Max(1, height);
            SetProjection(projection);
        }

        internal Guid Id { get; } = Guid.NewGuid();

        internal void SetProjection(DefinedViewportProjection projection)
        {
            var x = new Vector3d(1, 0, 0); var y = new Vector3d(0, 1, 0); var z = new Vector3d(0, 0, 1);
            switch (projection)
            {
                case DefinedViewportProjection.Front:
                    Cam.Parallel = true; Cam.Dir = new double[] { 0, 1, 0 }; Cam.Up = new double[] { 0, 0, 1 };
                    m_cplane = new Plane(Point3d.Origin, x, z); break;
                case DefinedViewportProjection.Right:
                    Cam.Parallel = true; Cam.Dir = new double[] { -1, 0, 0 }; Cam.Up = new double[] { 0, 0, 1 };
                    m_cplane = new Plane(Point3d.Origin, y, z); break;
                case DefinedViewportProjection.Perspective:
                    Cam.Parallel = false; Cam.Dir = Unit(new double[] { -1, 1, -1 }); Cam.Up = UpFor(Cam.Dir, new double[] { 0, 1, 0 });
                    m_cplane = Plane.WorldXY; break;
                default:
                    Cam.Parallel = true; Cam.Dir = new double[] { 0, 0, -1 }; Cam.Up = new double[] { 0, 1, 0 };
                    m_cplane = Plane.WorldXY; break;
            }
        }

        /// <summary>An up direction square to dir: world Z made square, else the previous up, else world Y.</summary>
        static double[] UpFor(double[] dir, double[] previousUp)
        {
            foreach (var c in new[] { new double[] { 0, 0, 1 }, previousUp, new double[] { 0, 1, 0 }, new double[] { 1, 0, 0 } })
            {
                double d = Dot(c, dir);
                var u = Unit(new[] { c[0] - d * dir[0], c[1] - d * dir[1], c[2] - d * dir[2] });
                if (u != null && Math.Abs(d) < 1 - K.Eps) return u;
            }
            return new double[] { 0, 1, 0 };
        }

        public string Name { get; internal set; }
        public RhinoView ParentView { get; internal set; }
        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.FindByName("Wireframe");
        public Vector3d CameraDirection => new Vector3d(Cam.Dir[0], Cam.Dir[1], Cam.Dir[2]);
        public Vector3d CameraUp => new Vector3d(Cam.Up[0], Cam.Up[1], Cam.Up[2]);

        public ConstructionPlane GetConstructionPlane() => new ConstructionPlane(m_cplane);
        public void SetConstructionPlane(Plane plane) { if (plane.IsValid) m_cplane = plane; }

        /// <summary>Turns the camera; with updateTargetLocation the camera stays and the target moves, else the target stays.</summary>
        public void SetCameraDirection(Vector3d cameraDirection, bool updateTargetLocation)
        {
            var d = Unit(new[] { cameraDirection.X, cameraDirection.Y, cameraDirection.Z });
            if (d == null) return;
            var loc = Cam.Location;
            Cam.Dir = d;
            Cam.Up = UpFor(d, Cam.Up);
            if (updateTargetLocation)
                Cam.Target = new[] { loc[0] + d[0] * Cam.Distance, loc[1] + d[1] * Cam.Distance, loc[2] + d[2] * Cam.Distance };
        }

        /// <summary>Fits the box in the view, looking along the current direction at its centre.</summary>
        public bool ZoomBoundingBox(BoundingBox box)
        {
            if (!box.IsValid) return false;
            var c = box.Center;
            Cam.Target = new[] { c.X, c.Y, c.Z };
            var corners = box.GetCorners();
            double radius = corners.Max(p => p.DistanceTo(c));
            if (Cam.Parallel)
            {
                Cam.Distance = Math.Max(radius * 2, 1);
                double hx = 0, hy = 0;
                foreach (var p in corners)
                {
                    var v = new[] { p.X - c.X, p.Y - c.Y, p.Z - c.Z };
                    hx = Math.Max(hx, Math.Abs(Dot(v, Cam.Right)));
                    hy = Math.Max(hy, Math.Abs(Dot(v, Cam.Up)));
                }
                Cam.HalfHeight = Math.Max(Math.Max(hy, hx / Cam.Aspect), 1e-6);
            }
            else
            {
                double tanHalf = Math.Min(Cam.TanHalfAngle, Cam.TanHalfAngle * Cam.Aspect);
                Cam.Distance = Math.Max(radius, 1e-6) / Math.Sin(Math.Atan(tanHalf));
            }
            return true;
        }

        /// <summary>The client-area pixel of a world point (y down).</summary>
        public Point2d WorldToClient(Point3d worldPoint)
        {
            var q = Cam.ToCamera(worldPoint);
            double s = Cam.PixelsPerUnit(q[2]);
            if (s <= 0) return new Point2d(double.NaN, double.NaN);
            return new Point2d(Cam.Width / 2.0 + q[0] * s, Cam.Height / 2.0 - q[1] * s);
        }

        /// <summary>Pixels per world unit at the point.</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            pixelsPerUnit = Cam.PixelsPerUnit(Cam.ToCamera(pointInFrustum)[2]);
            return pixelsPerUnit > 0;
        }
    }

    /// <summary>A window showing the model through its viewport.</summary>
    public class RhinoView
    {
        internal RhinoView(string title, DefinedViewportProjection projection, Rectangle screenRectangle)
        {
            ScreenRectangle = screenRectangle;
            MainViewport = new RhinoViewport(this, title, projection, screenRectangle.Width, screenRectangle.Height);
        }

        internal RhinoViewport MainViewport { get; }
        public virtual RhinoViewport ActiveViewport => MainViewport;
        public Rectangle ScreenRectangle { get; }

        /// <summary>No renderer: redrawing draws nothing.</summary>
        public void Redraw() { }
    }

    /// <summary>A layout page, with detail views onto the model.</summary>
    public class RhinoPageView : RhinoView
    {
        readonly RhinoDoc m_doc;
        RhinoViewport m_active;

        /// <summary>
        /// A layout's ScreenRectangle here sits at 0,0 and is sized from the page at 96 pixels per
        /// inch, treating the page lengths as millimetres. For example, a 297 by 210 page gives
        /// 1123 by 794. In Rhino, by contrast, ScreenRectangle is the view window's place on
        /// screen.
        /// </summary>
        internal RhinoPageView(RhinoDoc doc, string title, double width, double height)
            : base(title, DefinedViewportProjection.Top, new Rectangle(0, 0, PagePixels(width), PagePixels(height)))
        {
            m_doc = doc;
            PageWidth = width;
            PageHeight = height;
            m_active = MainViewport;
            MainViewport.Cam.Target = new[] { width / 2, height / 2, 0 };
            MainViewport.Cam.HalfHeight = height / 2;
        }

        static int PagePixels(double pageLength) => Math.Max(1, (int)Math.Round(pageLength * 96 / 25.4));

        internal double PageWidth { get; }
        internal double PageHeight { get; }
        internal bool IsClosed;
        internal bool IsPageActive => m_active == MainViewport;

        public string PageName { get => MainViewport.Name; set => MainViewport.Name = value; }
        public override RhinoViewport ActiveViewport => m_active;
        public Guid ActiveViewportID => m_active.Id;

        IEnumerable<DetailViewObject> Details =>
            m_doc.Objects.OfType<DetailViewObject>().Where(d => d.Attributes.ViewportId == MainViewport.Id);

        /// <summary>Adds a detail between two page corners, looking along the projection; null if the corners make no rectangle.</summary>
        public DetailViewObject AddDetailView(string title, Point2d corner0, Point2d corner1, DefinedViewportProjection initialProjection)
        {
            double w = Math.Abs(corner1.X - corner0.X), h = Math.Abs(corner1.Y - corner0.Y);
            if (IsClosed || !(w > 0) || !(h > 0)) return null;
            var geometry = new DetailView(corner0, corner1);
            var attributes = new ObjectAttributes { LayerIndex = m_doc.Layers.CurrentLayerIndex, Name = title, ViewportId = MainViewport.Id };
            var detail = (DetailViewObject)RhinoObject.Create(geometry, attributes);
            detail.Viewport = new RhinoViewport(this, title, initialProjection, PagePixels(w), PagePixels(h));
            m_doc.Objects.AddObject(detail);
            return detail;
        }

        /// <summary>Makes the detail with this object id the active viewport.</summary>
        public bool SetActiveDetail(Guid detailId)
        {
            var d = Details.FirstOrDefault(x => x.Id == detailId);
            if (d?.Viewport == null) return false;
            m_active = d.Viewport;
            return true;
        }

        public void SetPageAsActive() => m_active = MainViewport;

        /// <summary>Closes (removes) the layout with its page objects.</summary>
        public void Close()
        {
            if (IsClosed) return;
            foreach (var o in m_doc.Objects.Where(o => o.Attributes.ViewportId == MainViewport.Id).ToList())
                m_doc.Objects.Delete(o, true, true);
            m_doc.Views.Remove(this);
            IsClosed = true;
        }
    }

    /// <summary>Settings for capturing a view to a page (PDF) or image.</summary>
    public class ViewCaptureSettings
    {
        /// <summary>Output colour modes.</summary>
        public enum ColorMode { BlackAndWhite = 0, DisplayColor = 1, PrintColor = 2 }

        public ViewCaptureSettings(RhinoView sourceView, Size mediaSize, double dpi)
        {
            View = sourceView;
            MediaSize = mediaSize;
            Dpi = dpi;
        }

        internal RhinoView View { get; }
        internal Size MediaSize { get; }
        internal double Dpi { get; }
        public ColorMode OutputColor { get; set; } = ColorMode.PrintColor;
    }
}
