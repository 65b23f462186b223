// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Geometry.GeometryBase, the base of all geometry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Rhino.Geometry
{
    /// <summary>Base class of geometry: bounding box, transforms, duplication.</summary>
    [Serializable]
    public abstract class GeometryBase : Rhino.Runtime.CommonObject
    {
        /// <summary>World-aligned bounding box.</summary>
        public virtual BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;

        /// <summary>Applies a transform; false if it can't.</summary>
        public virtual bool Transform(Transform xform) => false;

        /// <summary>Deep copy (binary serialization round trip).</summary>
        public virtual GeometryBase Duplicate()
        {
            var f = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                f.Serialize(ms, this);
                ms.Position = 0;
                return (GeometryBase)f.Deserialize(ms);
            }
        }

        /// <summary>Bounding box in the coordinates of a plane.</summary>
        public BoundingBox GetBoundingBox(Plane plane)
        {
            var g = Duplicate();
            g.Transform(Rhino.Geometry.Transform.PlaneToPlane(plane, Plane.WorldXY));
            return g.GetBoundingBox(true);
        }

        /// <summary>Bounding box in plane coordinates, plus the same box in world coordinates.</summary>
        public BoundingBox GetBoundingBox(Plane plane, out Box worldBox)
        {
            var bb = GetBoundingBox(plane);
            var toWorld = Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, plane);
            var pts = new List<Point3d>();
            if (bb.IsValid)
                foreach (var c in bb.GetCorners()) { var p = c; p.Transform(toWorld); pts.Add(p); }
            worldBox = new Box(plane, pts);
            return bb;
        }

        /// <summary>Moves the geometry.</summary>
        public bool Translate(Vector3d translationVector) => Transform(Rhino.Geometry.Transform.Translation(translationVector));

        /// <summary>Rotates about an axis through a point.</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
            => Transform(Rhino.Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));

        /// <summary>Scales uniformly about the origin.</summary>
        public bool Scale(double scaleFactor) => Transform(Rhino.Geometry.Transform.Scale(Point3d.Origin, scaleFactor));
    }
}
