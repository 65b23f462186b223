// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): ObjectTable, the document's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    /// <summary>The objects of a document, in the order they were added.</summary>
    public sealed class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc m_doc;
        readonly List<RhinoObject> m_list = new List<RhinoObject>();
        readonly Dictionary<Guid, RhinoObject> m_byId = new Dictionary<Guid, RhinoObject>();

        internal ObjectTable(RhinoDoc doc) { m_doc = doc; }

        public IEnumerator<RhinoObject> GetEnumerator() => ((IEnumerable<RhinoObject>)m_list.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // ---- adding ----

        /// <summary>A copy of the attributes fitted to this document (valid layer, page or model space).</summary>
        internal ObjectAttributes PrepareAttributes(ObjectAttributes attributes)
        {
            var a = attributes?.Duplicate() ?? new ObjectAttributes { LayerIndex = m_doc.Layers.CurrentLayerIndex };
            if (m_doc.Layers.Get(a.LayerIndex) == null) a.LayerIndex = m_doc.Layers.CurrentLayerIndex;
            a.ViewportId = m_doc.Views.ActiveView is RhinoPageView page && page.IsPageActive ? page.ActiveViewportID : Guid.Empty;
            return a;
        }

        internal Guid AddObject(RhinoObject obj)
        {
            obj.Document = m_doc;
            if (obj.Id == Guid.Empty || FindId(obj.Id) != null) obj.Id = Guid.NewGuid();
            obj.TakeSerialNumber();
            m_list.Add(obj);
            m_byId[obj.Id] = obj;
            m_doc.Modified = true;
            m_doc.RaiseAdd(obj);
            return obj.Id;
        }

        Guid AddGeometry(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null || !geometry.IsValid) return Guid.Empty;
            var copy = geometry.Duplicate();
            if (copy == null) return Guid.Empty;
            return AddObject(RhinoObject.Create(copy, PrepareAttributes(attributes)));
        }

        public Guid Add(GeometryBase geometry) => AddGeometry(geometry, null);
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes) => AddGeometry(geometry, attributes);
        public Guid AddCurve(Curve curve) => AddGeometry(curve, null);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => AddGeometry(curve, attributes);
        public Guid AddBrep(Brep brep) => AddGeometry(brep, null);
        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => AddGeometry(brep, attributes);

        /// <summary>Adds a brep; no history is recorded and the brep is not split at kinks.</summary>
        public Guid AddBrep(Brep brep, ObjectAttributes attributes, HistoryRecord history, bool reference, bool splitKinkySurfaces)
            => AddGeometry(brep, attributes);

        public Guid AddLine(Line line) => line.IsValid ? AddGeometry(line.ToNurbsCurve(), null) : Guid.Empty;
        public Guid AddArc(Arc arc) => arc.IsValid ? AddGeometry(arc.ToNurbsCurve(), null) : Guid.Empty;
        public Guid AddPolyline(IEnumerable<Point3d> points) => AddPolyline(points, null);

        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes)
        {
            var pts = points?.ToList();
            return pts == null || pts.Count < 2 ? Guid.Empty : AddGeometry(new PolylineCurve(pts), attributes);
        }

        public Guid AddPoint(Point3d point) => AddGeometry(new Point(point), null);
        public Guid AddTextDot(string text, Point3d location) => AddGeometry(new TextDot(text, location), null);
        public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) => AddGeometry(new TextDot(text, location), attributes);
        public Guid AddHatch(Hatch hatch, ObjectAttributes attributes) => AddGeometry(hatch, attributes);
        public Guid AddLinearDimension(LinearDimension dimension) => AddGeometry(dimension, null);

        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic)
            => AddText(text, plane, height, fontName, bold, italic, TextJustification.None, null);

        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification)
            => AddText(text, plane, height, fontName, bold, italic, justification, null);

        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification, ObjectAttributes attributes)
        {
            if (string.IsNullOrEmpty(text) || !plane.IsValid || !(height > 0)) return Guid.Empty;
            var entity = new TextEntity(text, plane, height, fontName, bold, italic, justification) { Font = new Font(fontName, bold, italic) };
            return AddGeometry(entity, attributes);
        }

        /// <summary>Adds a leader through points given in the plane's coordinates.</summary>
        public Guid AddLeader(string text, Plane plane, IEnumerable<Point2d> points)
        {
            var pts = points?.ToList();
            if (pts == null || pts.Count < 2 || !plane.IsValid) return Guid.Empty;
            return AddGeometry(new Leader(text, plane, pts), null);
        }

        /// <summary>Places an instance of the block definition with this index.</summary>
        public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform)
        {
            var def = m_doc.InstanceDefinitions.Get(instanceDefinitionIndex);
            if (def == null) return Guid.Empty;
            var obj = RhinoObject.Create(new InstanceReferenceGeometry(def, instanceXform), PrepareAttributes(null));
            return AddObject(obj);
        }

        // ---- finding ----

        public RhinoObject FindId(Guid id)
        {
            if (m_byId.TryGetValue(id, out var o)) return o;
            return m_doc.InstanceDefinitions.FindObject(id);
        }

        public RhinoObject Find(Guid objectId) => FindId(objectId);
        public RhinoObject MostRecentObject() => m_list.LastOrDefault();
        public RhinoObject Find(uint runtimeSerialNumber) => m_list.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber);

        public RhinoObject[] FindByLayer(Layer layer) =>
            layer == null ? new RhinoObject[0] : m_list.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray();

        /// <summary>Visible objects of the given kinds.</summary>
        public RhinoObject[] FindByObjectType(ObjectType filter) =>
            GetObjectList(new ObjectEnumeratorSettings { ObjectTypeFilter = filter }).ToArray();

        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive)
        {
            var cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return m_list.Where(o => { var v = o.Attributes.GetUserString(key); return v != null && string.Equals(v, value, cmp); }).ToArray();
        }

        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings)
        {
            settings = settings ?? new ObjectEnumeratorSettings();
            // Only the type, active, hidden and locked settings are read. Other
            // ObjectEnumeratorSettings filters, such as selection, visibility or layer index, have
            // no effect in this stub, whereas Rhino applies them.
            return m_list.Where(o =>
                (o.ObjectType & settings.ObjectTypeFilter) != 0 &&
                settings.ActiveObjects &&
                (settings.HiddenObjects || !o.IsHidden) &&
                (o.IsHidden || o.IsLocked ? (settings.LockedObjects || !o.IsLocked) : settings.NormalObjects)).ToArray();
        }

        // ---- selection ----

        public bool Select(Guid objectId) => Select(objectId, true, true);

        public bool Select(Guid objectId, bool select, bool syncHighlight)
        {
            var o = m_byId.TryGetValue(objectId, out var x) ? x : null;
            if (o == null) return false;
            return select ? o.Select(true, syncHighlight) > 0 : (o.Select(false, syncHighlight) == 0);
        }

        public int Select(IEnumerable<Guid> objectIds, bool select)
        {
            int n = 0;
            foreach (var id in objectIds ?? Enumerable.Empty<Guid>()) if (Select(id, select, true)) n++;
            return n;
        }

        public int UnselectAll()
        {
            int n = 0;
            foreach (var o in m_list) if (o.Selected) { o.Selected = false; n++; }
            return n;
        }

        /// <summary>
        /// Both flags are ignored and every selected object is returned. Rhino uses them to leave
        /// out lights and grips unless they are asked for.
        /// </summary>
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => m_list.Where(o => o.Selected).ToArray();

        // ---- replacing, transforming ----

        internal bool ReplaceObject(RhinoObject old, GeometryBase geometry, bool ignoreModes)
        {
            if (old == null || old.IsDeleted || geometry == null || !geometry.IsValid || !m_byId.ContainsKey(old.Id)) return false;
            if (!ignoreModes && old.IsLocked) return false;
            var copy = geometry.Duplicate();
            if (copy == null) return false;
            var obj = RhinoObject.Create(copy, old.Attributes.Duplicate());
            obj.Id = old.Id;
            obj.Document = m_doc;
            obj.Selected = old.Selected;
            if (obj is DetailViewObject nd && old is DetailViewObject od) nd.Viewport = od.Viewport;
            obj.TakeSerialNumber();
            m_list[m_list.IndexOf(old)] = obj;
            m_byId[obj.Id] = obj;
            old.IsDeleted = true;
            old.Selected = false;
            m_doc.Modified = true;
            m_doc.RaiseReplace(old, obj);
            return true;
        }

        public bool Replace(Guid objectId, Curve curve) => ReplaceObject(FindLive(objectId), curve, false);
        public bool Replace(Guid objectId, Polyline polyline) =>
            polyline != null && polyline.Count >= 2 && ReplaceObject(FindLive(objectId), new PolylineCurve(polyline), false);
        public bool Replace(Guid objectId, PointCloud pointcloud) => ReplaceObject(FindLive(objectId), pointcloud, false);
        public bool Replace(Guid objectId, GeometryBase geometry, bool ignoreModes) => ReplaceObject(FindLive(objectId), geometry, ignoreModes);

        /// <summary>Moves the object (deleteOriginal) or adds a transformed copy; returns the resulting object's id.</summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
        {
            var o = FindLive(objectId);
            var g = o?.Geometry?.Duplicate();
            if (g == null || !g.Transform(xform)) return Guid.Empty;
            if (deleteOriginal) return ReplaceObject(o, g, false) ? objectId : Guid.Empty;
            var copy = RhinoObject.Create(g, o.Attributes.Duplicate());
            if (copy is DetailViewObject) return Guid.Empty;
            return AddObject(copy);
        }

        RhinoObject FindLive(Guid id) => m_byId.TryGetValue(id, out var o) ? o : null;

        // ---- deleting ----

        public bool Delete(RhinoObject obj) => Delete(obj, true, false);
        public bool Delete(RhinoObject obj, bool quiet) => Delete(obj, quiet, false);
        public bool Delete(Guid objectId, bool quiet) => Delete(FindLive(objectId), quiet, false);
        public int Delete(IEnumerable<Guid> objectIds, bool quiet) => objectIds.Count(id => Delete(id, quiet));
        public bool Delete(ObjRef objref, bool quiet, bool ignoreModes) => objref != null && Delete(FindLive(objref.ObjectId), quiet, ignoreModes);

        /// <summary>
        /// The quiet flag is ignored, so a failed delete just returns false without a message. In
        /// Rhino, passing false lets a message appear when an object cannot be deleted.
        /// </summary>
        public bool Delete(RhinoObject obj, bool quiet, bool ignoreModes)
        {
            if (obj == null || obj.IsDeleted || !m_byId.TryGetValue(obj.Id, out var live) || live != obj) return false;
            if (!ignoreModes && obj.IsLocked) return false;
            m_list.Remove(obj);
            m_byId.Remove(obj.Id);
            obj.IsDeleted = true;
            obj.Selected = false;
            m_doc.Modified = true;
            m_doc.RaiseDelete(obj);
            return true;
        }
    }
}
