// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): RhinoObject and its kinds, the object event arguments and HistoryRecord.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>An object in a document: geometry with attributes.</summary>
    public class RhinoObject : ModelComponent
    {
        static uint s_nextSerial = 1;

        internal GeometryBase m_geometry;
        internal RhinoDoc Document;
        internal uint RuntimeSerialNumber;
        internal bool IsDeleted;
        internal bool Selected;

        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            m_geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        /// <summary>The serial number the next object added to a document will get.</summary>
        public static uint NextRuntimeSerialNumber => s_nextSerial;
        internal void TakeSerialNumber() => RuntimeSerialNumber = s_nextSerial++;

        public ObjectAttributes Attributes { get; internal set; }
        /// <summary>The object's name (its attributes' name).</summary>
        public override string Name { get => Attributes.Name; set => Attributes.Name = value; }
        public virtual GeometryBase Geometry => m_geometry;
        public ObjectType ObjectType => TypeOf(Geometry, this);

        internal static ObjectType TypeOf(GeometryBase g, RhinoObject o = null)
        {
            if (o is InstanceObject) return ObjectType.InstanceReference;
            switch (g)
            {
                case Point _: return ObjectType.Point;
                case PointCloud _: return ObjectType.PointSet;
                case Curve _: return ObjectType.Curve;
                case Brep _: return ObjectType.Brep;
                case Surface _: return ObjectType.Surface;
                case Mesh _: return ObjectType.Mesh;
                case TextDot _: return ObjectType.TextDot;
                case AnnotationBase _: return ObjectType.Annotation;
                case Hatch _: return ObjectType.Hatch;
                case DetailView _: return ObjectType.Detail;
                default: return ObjectType.None;
            }
        }

        /// <summary>Makes the object kind that holds this geometry.</summary>
        internal static RhinoObject Create(GeometryBase g, ObjectAttributes a)
        {
            switch (g)
            {
                case Point _: return new PointObject(g, a);
                case TextEntity _: return new TextObject(g, a);
                case Leader _: return new LeaderObject(g, a);
                case LinearDimension _: return new LinearDimensionObject(g, a);
                case DetailView _: return new DetailViewObject(g, a);
                case InstanceReferenceGeometry ir: return new InstanceObject(ir, a);
                default: return new RhinoObject(g, a);
            }
        }

        /// <summary>Changes made to the attributes and geometry are live; true when the object is in a document.</summary>
        public bool CommitChanges() => Document != null && !IsDeleted;

        public GeometryBase DuplicateGeometry() => Geometry?.Duplicate();

        /// <summary>Pieces of the object; only instances have them here.</summary>
        public virtual RhinoObject[] GetSubObjects() => new RhinoObject[0];

        /// <summary>Selects or unselects; returns 1 when selected, 0 when not.</summary>
        public int Select(bool on, bool syncHighlight)
        {
            if (!on) { Selected = false; return 0; }
            if (Document == null || IsDeleted || !IsSelectable) return 0;
            Selected = true;
            return 1;
        }

        internal bool IsHidden => Attributes.Mode == ObjectMode.Hidden || (Document?.Layers.Get(Attributes.LayerIndex)?.IsHiddenInTree ?? false);
        internal bool IsLocked => Attributes.Mode == ObjectMode.Locked || (Document?.Layers.Get(Attributes.LayerIndex)?.IsLockedInTree ?? false);
        internal bool IsSelectable => !IsHidden && !IsLocked;
    }

    /// <summary>A point object.</summary>
    public class PointObject : RhinoObject
    {
        internal PointObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
        public Point PointGeometry => Geometry as Point;
    }

    /// <summary>Base of annotation objects.</summary>
    public class AnnotationObjectBase : RhinoObject
    {
        internal AnnotationObjectBase(GeometryBase g, ObjectAttributes a) : base(g, a) { }
    }

    /// <summary>A text object.</summary>
    public class TextObject : AnnotationObjectBase
    {
        internal TextObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
        public TextEntity TextGeometry => Geometry as TextEntity;
    }

    /// <summary>A leader object.</summary>
    public class LeaderObject : AnnotationObjectBase
    {
        internal LeaderObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
        public Leader LeaderGeometry => Geometry as Leader;
    }

    /// <summary>Base of dimension objects.</summary>
    public class DimensionObject : AnnotationObjectBase
    {
        internal DimensionObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
    }

    /// <summary>A linear dimension object.</summary>
    public class LinearDimensionObject : DimensionObject
    {
        internal LinearDimensionObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
        public LinearDimension LinearDimensionGeometry => Geometry as LinearDimension;
    }

    /// <summary>A detail (a model view window) on a layout page.</summary>
    public class DetailViewObject : RhinoObject
    {
        internal DetailViewObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }

        public DetailView DetailGeometry => Geometry as DetailView;

        /// <summary>The detail's viewport; it keeps its id across replacements.</summary>
        public RhinoViewport Viewport { get; internal set; }

        public bool CommitViewportChanges() => Document != null && !IsDeleted && Viewport != null;
    }

    /// <summary>A block instance: a definition placed by a transform.</summary>
    public class InstanceObject : RhinoObject
    {
        internal InstanceObject(InstanceReferenceGeometry g, ObjectAttributes a) : base(g, a) { }

        InstanceReferenceGeometry Ref => (InstanceReferenceGeometry)m_geometry;

        public InstanceDefinition InstanceDefinition => Ref.Definition;
        public Transform InstanceXform => Ref.Xform;
        public Point3d InsertionPoint { get { var p = Point3d.Origin; p.Transform(Ref.Xform); return p; } }

        /// <summary>The definition's objects placed by this instance (not in the document).</summary>
        public override RhinoObject[] GetSubObjects()
        {
            var result = new List<RhinoObject>();
            foreach (var o in Ref.Definition.Objects)
            {
                var g = o.Geometry?.Duplicate();
                if (g == null) continue;
                g.Transform(Ref.Xform);
                var sub = Create(g, o.Attributes.Duplicate());
                sub.Id = o.Id;
                result.Add(sub);
            }
            return result.ToArray();
        }
    }

    /// <summary>Stand-in internal: the geometry of an instance (definition and placement).</summary>
    [Serializable]
    internal sealed class InstanceReferenceGeometry : GeometryBase
    {
        [NonSerialized] internal InstanceDefinition Definition;
        internal Transform Xform;

        internal InstanceReferenceGeometry(InstanceDefinition def, Transform xform) { Definition = def; Xform = xform; }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var box = BoundingBox.Empty;
            foreach (var o in Definition?.Objects ?? new List<RhinoObject>())
            {
                var g = o.Geometry?.Duplicate();
                if (g == null || !g.Transform(Xform)) continue;
                box.Union(g.GetBoundingBox(accurate));
            }
            return box;
        }

        public override bool Transform(Transform xform)
        {
            Xform = xform * Xform;
            return true;
        }

        public override GeometryBase Duplicate() => new InstanceReferenceGeometry(Definition, Xform);
    }

    /// <summary>A construction history record (none is kept).</summary>
    public class HistoryRecord
    {
        internal HistoryRecord() { }
    }

    /// <summary>Arguments of the add and delete object events.</summary>
    public class RhinoObjectEventArgs : EventArgs
    {
        internal RhinoObjectEventArgs(RhinoObject o) { TheObject = o; }
        public RhinoObject TheObject { get; }
        public Guid ObjectId => TheObject.Id;
    }

    /// <summary>Arguments of the replace object event.</summary>
    public class RhinoReplaceObjectEventArgs : EventArgs
    {
        internal RhinoReplaceObjectEventArgs(RhinoObject oldObj, RhinoObject newObj) { OldRhinoObject = oldObj; NewRhinoObject = newObj; }
        public Guid ObjectId => NewRhinoObject.Id;
        public RhinoObject OldRhinoObject { get; }
        public RhinoObject NewRhinoObject { get; }
    }
}
