// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): point clouds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    /// <summary>A list of points, each with an optional normal.</summary>
    [Serializable]
    public class PointCloud : GeometryBase, IEnumerable<PointCloudItem>
    {
        internal readonly List<Point3d> points = new List<Point3d>();
        internal readonly List<Vector3d> normals = new List<Vector3d>();

        public PointCloud() { }

        public int Count => points.Count;
        public PointCloudItem this[int index]
        {
            get { if (index < 0 || index >= points.Count) throw new IndexOutOfRangeException(); return new PointCloudItem(this, index); }
        }

        public void Add(Point3d point) => Add(point, Vector3d.Zero);
        public void Add(Point3d point, Vector3d normal) { points.Add(point); normals.Add(normal); }

        /// <summary>Index of the point nearest to testPoint, -1 when empty.</summary>
        public int ClosestPoint(Point3d testPoint)
        {
            int best = -1; double bd = double.MaxValue;
            for (int i = 0; i < points.Count; i++)
            {
                double d = points[i].DistanceToSquared(testPoint);
                if (d < bd) { bd = d; best = i; }
            }
            return best;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => points.Count == 0 ? BoundingBox.Empty : new BoundingBox(points.ToArray());

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i]; p.Transform(xform); points[i] = p;
                var n = normals[i];
                if (!n.IsZero) { n.Transform(xform); n.Unitize(); normals[i] = n; }
            }
            return true;
        }

        public IEnumerator<PointCloudItem> GetEnumerator() { for (int i = 0; i < points.Count; i++) yield return new PointCloudItem(this, i); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>One point of a PointCloud.</summary>
    [Serializable]
    public class PointCloudItem
    {
        private readonly PointCloud cloud;
        private readonly int index;
        internal PointCloudItem(PointCloud cloud, int index) { this.cloud = cloud; this.index = index; }
        public Point3d Location => cloud.points[index];
        public Vector3d Normal => cloud.normals[index];
    }
}
