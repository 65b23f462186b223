// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): ObjRef, a reference to a document object.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>A reference to a document object (and what part of it was picked).</summary>
    public class ObjRef : IDisposable
    {
        readonly RhinoObject m_object;
        readonly RhinoDoc m_doc;
        readonly Point3d m_selectionPoint = Point3d.Unset;
        readonly BrepEdge m_edge;

        /// <summary>Refers to the object with this id in the active document.</summary>
        public ObjRef(Guid id)
        {
            ObjectId = id;
            m_doc = RhinoDoc.ActiveDoc;
        }

        public ObjRef(RhinoObject rhinoObject)
        {
            m_object = rhinoObject;
            ObjectId = rhinoObject?.Id ?? Guid.Empty;
            m_doc = rhinoObject?.Document ?? RhinoDoc.ActiveDoc;
        }

        /// <summary>Stand-in only: a picked object, with the pick point and picked edge if any.</summary>
        internal ObjRef(RhinoObject rhinoObject, Point3d selectionPoint, BrepEdge edge = null) : this(rhinoObject)
        {
            m_selectionPoint = selectionPoint;
            m_edge = edge;
        }

        public Guid ObjectId { get; }

        /// <summary>The referenced object: the document's current one with this id, else the one given.</summary>
        public RhinoObject Object() => m_doc?.Objects.FindId(ObjectId) ?? m_object;

        public GeometryBase Geometry() => m_edge ?? Object()?.Geometry;
        public Curve Curve() => Geometry() as Curve;
        public Brep Brep() => Object()?.Geometry as Brep;
        public BrepEdge Edge() => m_edge;
        public Point3d SelectionPoint() => m_selectionPoint;

        public void Dispose() { }
    }
}
