// Stand-in for the Rhino host program (a CAD system, not rebuilt here): the few Rhino commands a user of the plug-in
// needs to make its input (Line, Polyline, Point, Box, Block, Move, MoveVertex, Delete, List, Exit). Their prompts read the same command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace RhinoHost
{
    /// <summary>Line: a line from two points.</summary>
    sealed class LineCommand : Command
    {
        public override string EnglishName => "Line";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            using (var gl = new GetLine())
            {
                var rc = gl.Get(out Line line);
                if (rc != Result.Success) return rc;
                return doc.Objects.AddLine(line) == Guid.Empty ? Result.Failure : Result.Success;
            }
        }
    }

    /// <summary>Polyline: points until Enter (at least two).</summary>
    sealed class PolylineCommand : Command
    {
        public override string EnglishName => "Polyline";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var points = new List<Point3d>();
            while (true)
            {
                using (var gp = new GetPoint())
                {
                    gp.SetCommandPrompt(points.Count == 0 ? "Start of polyline" : "Next point of polyline. Press Enter when done");
                    gp.AcceptNothing(points.Count >= 2);
                    var r = gp.Get();
                    if (r == GetResult.Nothing) break;
                    if (r != GetResult.Point) return gp.CommandResult();
                    if (points.Count > 0 && gp.Point() == points[points.Count - 1])
                    {
                        RhinoApp.WriteLine("The point is the previous point.");
                        continue;
                    }
                    points.Add(gp.Point());
                }
            }
            return doc.Objects.AddPolyline(points) == Guid.Empty ? Result.Failure : Result.Success;
        }
    }

    /// <summary>Point: a point object at a location.</summary>
    sealed class PointCommand : Command
    {
        public override string EnglishName => "Point";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var rc = RhinoGet.GetPoint("Location of point object", false, out Point3d point);
            if (rc != Result.Success) return rc;
            return doc.Objects.AddPoint(point) == Guid.Empty ? Result.Failure : Result.Success;
        }
    }

    /// <summary>Box: an axis-aligned box from two opposite corners.</summary>
    sealed class BoxCommand : Command
    {
        public override string EnglishName => "Box";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var rc = RhinoGet.GetPoint("First corner of box", false, out Point3d a);
            if (rc != Result.Success) return rc;
            while (true)
            {
                rc = RhinoGet.GetPoint("Other corner of box", false, out Point3d b);
                if (rc != Result.Success) return rc;
                if (a.X == b.X || a.Y == b.Y || a.Z == b.Z)
                {
                    RhinoApp.WriteLine("The corners must differ in x, y and z.");
                    continue;
                }
                var brep = new BoundingBox(new[] { a, b }).ToBrep();
                return brep == null || doc.Objects.AddBrep(brep) == Guid.Empty ? Result.Failure : Result.Success;
            }
        }
    }

    /// <summary>Block: a block definition from objects, a base point and a name; the objects are replaced by an
    /// instance of it. The objects are always picked on the command line (selected objects are not taken).</summary>
    sealed class BlockCommand : Command
    {
        public override string EnglishName => "Block";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var rc = DeleteCommand.Pick("Select objects to define block", out var ids);
            if (rc != Result.Success) return rc;
            var objects = ids.Select(doc.Objects.FindId).Where(o => o != null).ToList();

            rc = RhinoGet.GetPoint("Block base point", false, out Point3d basePoint);
            if (rc != Result.Success) return rc;

            string name;
            while (true)
            {
                using (var gs = new GetString())
                {
                    gs.SetCommandPrompt("Block definition name");
                    if (gs.Get() != GetResult.String) return gs.CommandResult();
                    name = gs.StringResult().Trim();
                }
                if (doc.InstanceDefinitions.Find(name) == null) break;
                RhinoApp.WriteLine("Block definition \"" + name + "\" already exists.");
            }

            int index = doc.InstanceDefinitions.Add(name, "", basePoint,
                objects.Select(o => o.Geometry).ToList(), objects.Select(o => o.Attributes).ToList());
            if (index < 0) return Result.Failure;
            foreach (var o in objects) doc.Objects.Delete(o, true);
            return doc.Objects.AddInstanceObject(index, Transform.Translation(basePoint - Point3d.Origin)) == Guid.Empty
                ? Result.Failure : Result.Success;
        }
    }

    /// <summary>Move: objects, a point to move from and a point to move to; each object is transformed and replaced in the
    /// document (raising ReplaceRhinoObject). Objects are picked on the command line, as for Block.</summary>
    sealed class MoveCommand : Command
    {
        public override string EnglishName => "Move";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var rc = DeleteCommand.Pick("Select objects to move", out var ids);
            if (rc != Result.Success) return rc;
            rc = RhinoGet.GetPoint("Point to move from", false, out Point3d from);
            if (rc != Result.Success) return rc;
            rc = RhinoGet.GetPoint("Point to move to", false, out Point3d to);
            if (rc != Result.Success) return rc;
            var xform = Transform.Translation(to - from);
            // An object that an earlier one's replace took with it (a pipe part) is gone and is skipped.
            foreach (var id in ids.Where(i => doc.Objects.FindId(i) != null))
                doc.Objects.Transform(id, xform, true);
            return Result.Success;
        }
    }

    /// <summary>MoveVertex: a polyline curve, a point and a point to move to; the curve's vertex nearest the first point
    /// moves to the second and the curve is replaced in the document (raising ReplaceRhinoObject), as a dragged control
    /// point in Rhino.</summary>
    sealed class MoveVertexCommand : Command
    {
        public override string EnglishName => "MoveVertex";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Polyline polyline;
            Guid id;
            using (var go = new GetObject())
            {
                go.SetCommandPrompt("Select curve");
                go.EnablePreSelect(false, true);
                go.GeometryFilter = ObjectType.Curve;
                if (go.Get() != GetResult.Object) return go.CommandResult();
                id = go.Object(0).ObjectId;
                if (!go.Object(0).Curve().TryGetPolyline(out polyline)) { RhinoApp.WriteLine("The curve is no polyline."); return Result.Failure; }
            }
            var rc = RhinoGet.GetPoint("Vertex to move", false, out Point3d from);
            if (rc != Result.Success) return rc;
            rc = RhinoGet.GetPoint("Point to move to", false, out Point3d to);
            if (rc != Result.Success) return rc;
            polyline[Enumerable.Range(0, polyline.Count).OrderBy(i => polyline[i].DistanceTo(from)).First()] = to;
            return doc.Objects.Replace(id, polyline) ? Result.Success : Result.Failure;
        }
    }

    /// <summary>Delete: objects, deleted from the document (raising DeleteRhinoObject).</summary>
    sealed class DeleteCommand : Command
    {
        public override string EnglishName => "Delete";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var rc = Pick("Select objects to delete", out var ids);
            if (rc != Result.Success) return rc;
            foreach (var id in ids) doc.Objects.Delete(id, true);
            return Result.Success;
        }

        /// <summary>Objects picked on the command line (selected objects are not taken), as their ids.</summary>
        internal static Result Pick(string prompt, out List<Guid> ids)
        {
            ids = null;
            using (var go = new GetObject())
            {
                go.SetCommandPrompt(prompt);
                go.EnablePreSelect(false, true);
                if (go.GetMultiple(1, 0) != GetResult.Object) return go.CommandResult();
                ids = go.Objects().Select(r => r.ObjectId).ToList();
                return Result.Success;
            }
        }
    }

    /// <summary>List: each object of the document, one a line: #n id kind [selected] layer name key=value ... (text with
    /// spaces quoted).</summary>
    sealed class ListCommand : Command
    {
        public override string EnglishName => "List";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            int n = 0;
            var selected = new HashSet<Guid>(doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id));
            foreach (var o in doc.Objects)
            {
                n++;
                var line = new StringBuilder();
                line.Append('#').Append(n.ToString(CultureInfo.InvariantCulture)).Append(' ').Append(o.Id.ToString("D"));
                line.Append(' ').Append(o.ObjectType);
                if (o is InstanceObject io) line.Append(':').Append(Quote(io.InstanceDefinition?.Name ?? ""));
                if (selected.Contains(o.Id)) line.Append(" selected");
                var layer = doc.Layers.FirstOrDefault(l => l.Index == o.Attributes.LayerIndex);
                line.Append(' ').Append(Quote(layer?.FullPath ?? ""));
                line.Append(' ').Append(Quote(o.Attributes.Name ?? ""));
                var strings = o.Attributes.GetUserStrings();
                foreach (string key in strings.AllKeys)
                    line.Append(' ').Append(Quote(key)).Append('=').Append(Quote(strings[key] ?? ""));
                RhinoApp.WriteLine(line.ToString());
            }
            if (n == 0) RhinoApp.WriteLine("No objects.");
            return Result.Success;
        }

        static string Quote(string s) =>
            s.Length > 0 && !s.Any(c => char.IsWhiteSpace(c) || c == '"' || c == '=') ? s : "\"" + s.Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
    }

    /// <summary>Exit: ends the command loop.</summary>
    sealed class ExitCommand : Command
    {
        public override string EnglishName => "Exit";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Host.RequestExit();
            return Result.Success;
        }
    }
}
