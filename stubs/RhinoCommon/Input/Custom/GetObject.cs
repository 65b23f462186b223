// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Input.Custom GetObject, picking document objects on the command line.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    /// <summary>A filter a GetObject asks about each candidate object.</summary>
    public delegate bool GetObjectGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex);

    /// <summary>Picks objects: "#n" (the n-th object of doc.Objects, 1-based) or an id, several separated by spaces;
    /// "@x,y,z" after one gives its pick point (and, for edges, picks the brep edge nearest it).</summary>
    public class GetObject : GetBaseClass
    {
        GetObjectGeometryFilter customFilter;
        bool preSelect = true, ignoreUnacceptablePreSelected = true;

        public ObjectType GeometryFilter { get; set; }

        /// <summary>
        /// This stub only stores this setting and never consults it, so reference objects can be
        /// picked like any other object. In Rhino, setting it to false keeps reference objects from
        /// being selected.
        /// </summary>
        public bool ReferenceObjectSelect { get; set; } = true;

        public bool SubObjectSelect { get; set; } = true;

        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects)
        {
            preSelect = enable;
            ignoreUnacceptablePreSelected = ignoreUnacceptablePreselectedObjects;
        }

        public void SetCustomGeometryFilter(GetObjectGeometryFilter filter) => customFilter = filter;

        public GetResult Get() => GetMultiple(1, 1);

        /// <summary>Gets from minimumNumber to maximumNumber objects (0: no upper limit).</summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            objects = new ObjRef[0];
            var doc = RhinoDoc.ActiveDoc;
            if (preSelect)
            {
                var selected = doc.Objects.GetSelectedObjects(false, false).ToList();
                var ok = selected.Where(Accepts).ToList();
                if (ok.Count > 0 && (ignoreUnacceptablePreSelected || ok.Count == selected.Count) && CountOk(ok.Count, minimumNumber, maximumNumber))
                {
                    objects = ok.Select(o => new ObjRef(o)).ToArray();
                    Console.Out.WriteLine(PromptText() + " " + ok.Count + " preselected object(s)");
                    return Done(GetResult.Object);
                }
            }
            return Run(line => Parse(doc, line, minimumNumber, maximumNumber));
        }

        static bool CountOk(int n, int min, int max) => n >= Math.Max(min, 1) && (max <= 0 || n <= max);

        GetResult? Parse(RhinoDoc doc, string line, int min, int max)
        {
            var picked = new List<ObjRef>();
            foreach (string token in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int at = token.IndexOf('@');
                string key = at < 0 ? token : token.Substring(0, at);
                RhinoObject obj;
                if (key.StartsWith("#"))
                {
                    if (!int.TryParse(key.Substring(1), out int n)) return null;
                    obj = n >= 1 ? doc.Objects.ElementAtOrDefault(n - 1) : null;
                }
                else if (Guid.TryParse(key, out Guid id)) obj = doc.Objects.FindId(id);
                else return null;
                if (obj == null) { RhinoApp.WriteLine("No object " + key + "."); return Retry; }
                Point3d pick = Point3d.Unset;
                if (at >= 0 && !TryPoint(token.Substring(at + 1), out pick)) { RhinoApp.WriteLine("Not a pick point: " + token); return Retry; }
                if (!Accepts(obj)) { RhinoApp.WriteLine(key + " (" + obj.ObjectType + ") can't be selected here."); return Retry; }
                if (picked.Any(r => r.ObjectId == obj.Id)) continue;
                picked.Add(Pick(obj, pick));
            }
            if (picked.Count == 0) return null;
            if (!CountOk(picked.Count, min, max))
            {
                RhinoApp.WriteLine(max == 1 ? "Select one object." : "Select " + Math.Max(min, 1) + (max <= 0 ? " or more" : " to " + max) + " objects.");
                return Retry;
            }
            doc.Objects.UnselectAll();
            foreach (var r in picked) r.Object().Select(true, true);
            objects = picked.ToArray();
            return GetResult.Object;
        }

        /// <summary>The reference to a picked object: the pick point lies on the object; under an edge filter it picks the nearest brep edge.</summary>
        ObjRef Pick(RhinoObject obj, Point3d pick)
        {
            if (pick == Point3d.Unset) return new ObjRef(obj);
            BrepEdge edge = null;
            switch (obj.Geometry)
            {
                case Curve c:
                    if (c.ClosestPoint(pick, out double t)) pick = c.PointAt(t);
                    break;
                case Brep b:
                    if (SubObjectSelect && (Bits(GeometryFilter) & Bits(ObjectType.EdgeFilter)) != 0)
                    {
                        double best = double.MaxValue;
                        foreach (BrepEdge e in b.Edges)
                        {
                            if (!e.ClosestPoint(pick, out double te)) continue;
                            var p = e.PointAt(te);
                            double d = p.DistanceTo(pick);
                            if (d < best) { best = d; edge = e; }
                        }
                        if (edge != null) { edge.ClosestPoint(pick, out double te2); pick = edge.PointAt(te2); }
                    }
                    else pick = b.ClosestPoint(pick);
                    break;
            }
            return new ObjRef(obj, pick, edge);
        }

        /// <summary>
        /// The custom filter always gets default(ComponentIndex), even when an edge is then picked
        /// through Pick. In Rhino, a sub-object candidate reaches the filter with its own component
        /// index.
        /// </summary>
        bool Accepts(RhinoObject obj) =>
            obj.IsSelectable && TypeMatches(obj.ObjectType, GeometryFilter) &&
            (customFilter == null || customFilter(obj, obj.Geometry, default(ComponentIndex)));

        static ulong Bits(ObjectType t) => (ulong)t;

        /// <summary>The filter takes the object's type; surfaces, polysurfaces, extrusions and (whole-object) edges count as one family of breps.</summary>
        static bool TypeMatches(ObjectType type, ObjectType filter)
        {
            ulong f = Bits(filter), t = Bits(type);
            if (f == 0 || (f & t) != 0) return true;
            ulong breps = Bits(ObjectType.Surface) | Bits(ObjectType.Brep) | Bits(ObjectType.PolysrfFilter) | Bits(ObjectType.Extrusion) | Bits(ObjectType.EdgeFilter);
            return (f & breps) != 0 && (t & breps) != 0;
        }
    }
}
