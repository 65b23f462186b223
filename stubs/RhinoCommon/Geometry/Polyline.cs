// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the Polyline class, an ordered list of vertices.
using System;
using System.Collections.Generic;
using Rhino.Collections;

namespace Rhino.Geometry
{
    /// <summary>An ordered list of points joined by straight segments.</summary>
    [Serializable]
    public class Polyline : Point3dList
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }

        /// <summary>Number of segments (Count - 1, or 0).</summary>
        public int SegmentCount => Math.Max(0, Count - 1);

        internal bool IsClosed => Count > 3 && this[0].DistanceTo(this[Count - 1]) <= RhinoMath.ZeroTolerance;
        internal bool IsValid => Count >= 2;

        internal double Length
        {
            get
            {
                double l = 0;
                for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]);
                return l;
            }
        }

        internal Line SegmentAt(int index) => new Line(this[index], this[index + 1]);

        /// <summary>Removes interior vertices closer than tolerance to the previous kept vertex (end points stay); returns the number removed.</summary>
        public int CollapseShortSegments(double tolerance)
        {
            int n = Count;
            if (n < 3) return 0;
            var kept = new List<Point3d> { this[0] };
            for (int i = 1; i < n - 1; i++)
                if (this[i].DistanceTo(kept[kept.Count - 1]) > tolerance) kept.Add(this[i]);
            var last = this[n - 1];
            if (kept.Count > 1 && last.DistanceTo(kept[kept.Count - 1]) <= tolerance) kept.RemoveAt(kept.Count - 1);
            kept.Add(last);
            int removed = n - kept.Count;
            if (removed > 0) { Clear(); AddRange(kept); }
            return removed;
        }

        public Polyline Duplicate() => new Polyline(this);

        /// <summary>A degree-1 NURBS curve through the vertices (null with fewer than 2).</summary>
        public NurbsCurve ToNurbsCurve() => Count < 2 ? null : Curve.FromPolyline(ToArray());

        public PolylineCurve ToPolylineCurve() => Count < 2 ? null : new PolylineCurve(this);
    }
}
