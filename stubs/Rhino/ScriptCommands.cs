// Stand-in for the Rhino host program (a CAD system, not rebuilt here): the plain versions of the Rhino commands that
// the plug-in itself runs through RhinoApp.RunScript, doing just what its script lines ask.
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace RhinoHost
{
    /// <summary>-Explode as csSpoolHandler scripts it ("_-Explode _enter" on selected objects): each selected block
    /// instance is replaced by its parts and each leader by its line and text; the parts are added selected.</summary>
    sealed class ExplodeCommand : Command
    {
        public override string EnglishName => "Explode";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var selected = doc.Objects.GetSelectedObjects(false, false).ToList();
            if (selected.Count == 0) return Result.Nothing;
            foreach (var obj in selected)
            {
                IEnumerable<(GeometryBase, ObjectAttributes)> parts;
                if (obj is InstanceObject instance)
                    parts = instance.GetSubObjects().Select(o => (o.Geometry, o.Attributes));
                else if (obj.Geometry is Leader leader)
                    parts = leader.Explode().Select(g => (g, obj.Attributes));
                else
                    continue;
                doc.Objects.UnselectAll();
                foreach (var (geometry, attributes) in parts.ToList())
                    doc.Objects.Select(doc.Objects.Add(geometry, attributes.Duplicate()), true, true);
                doc.Objects.Delete(obj, true);
            }
            return Result.Success;
        }
    }
}
