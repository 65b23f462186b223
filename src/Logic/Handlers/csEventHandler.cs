using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace GarvaVan
{
    /// <summary>
    /// Answers the document's events for pipes and hoses built on centre curves: a changed centre curve rebuilds
    /// its pipe, a deleted one takes its parts with it, and a change to a drawn spool marks that spool as changed.
    /// </summary>
    internal static class csEventHandler
    {
        /// <summary>
        /// Document string that keeps the codes of the drawn spools changed since their drawing.
        /// </summary>
        internal const string changedSpoolsKey = "NPChangedSpools";

        /// <summary>
        /// Attaches the three handlers once each, whatever was attached before.
        /// </summary>
        internal static void AddHandlers()
        {
            disableHandlers();
            RhinoDoc.AddRhinoObject += onAddObjects;
            RhinoDoc.ReplaceRhinoObject += onReplaceObjects;
            RhinoDoc.DeleteRhinoObject += onDelete;
        }

        internal static void disableHandlers()
        {
            RhinoDoc.AddRhinoObject -= onAddObjects;
            RhinoDoc.ReplaceRhinoObject -= onReplaceObjects;
            RhinoDoc.DeleteRhinoObject -= onDelete;
        }

        /// <summary>
        /// A copied pipe centre curve still names its original; it takes its own id and gets its own pipe.
        /// </summary>
        internal static void onAddObjects(object sender, RhinoObjectEventArgs e)
        {
            var obj = e.TheObject;
            var curveGuid = obj.Attributes.GetUserString("NPCurveGuid");
            if (!(obj.Geometry is Curve) || obj.Attributes.GetUserString("NPType") != "PIPE" || curveGuid == null || curveGuid == obj.Id.ToString())
                return;

            obj.Attributes.SetUserString("NPCurveGuid", obj.Id.ToString());
            obj.CommitChanges();
            processReplace(obj, RhinoDoc.ActiveDoc.Objects.FindId(obj.Id));
        }

        internal static void onReplaceObjects(object sender, RhinoReplaceObjectEventArgs e)
        {
            processReplace(e.OldRhinoObject, e.NewRhinoObject);
            controlWarnForSpools(e.NewRhinoObject);
        }

        /// <summary>
        /// A deleted pipe or hose centre curve takes the parts built on it.
        /// </summary>
        internal static void onDelete(object sender, RhinoObjectEventArgs e)
        {
            var obj = e.TheObject;
            if (!(obj.Geometry is Curve))
                return;
            var id = obj.Id.ToString();
            var doc = RhinoDoc.ActiveDoc;

            disableHandlers();
            if (obj.Attributes.GetUserString("HosePLK") == id)
                cleanHose(id, doc);
            else if ((obj.Attributes.GetUserString("NPCurveGuid") ?? obj.Attributes.GetUserString("PLK")) == id)
                cleanPipe(id, doc);
            AddHandlers();
        }

        /// <summary>
        /// Builds the pipe of a centre curve anew (isNew: its layer is asked for when it is no pipe layer), or rebuilds
        /// it after the curve changed, falling back to the old curve when the new one has too short segments. Other
        /// objects are left alone.
        /// </summary>
        internal static void processReplace(RhinoObject oldObj, RhinoObject newObj, bool isNew = false)
        {
            if (newObj == null || !(newObj.Geometry is Curve))
                return;
            var doc = RhinoDoc.ActiveDoc;
            var id = newObj.Id.ToString();
            if ((newObj.Attributes.GetUserString("NPCurveGuid") ?? newObj.Attributes.GetUserString("PLK")) != id)
                return;

            build(id, () =>
            {
                if (isNew)
                {
                    cleanPipe(id, doc);
                    CmdMakePipe.BuildPipe(new ObjRef(newObj.Id));
                    return;
                }
                var pline = CmdMakePipe.getCurvePolyline(newObj);
                if (pline == null)
                    return;
                cleanPipe(id, doc);
                int layerIndex = newObj.Attributes.LayerIndex;
                CmdMakePipe.RebuildPipe(pline, newObj.Id, doc.Layers[layerIndex].Name, layerIndex, newObj.Attributes.Name,
                    oldObj?.Attributes.LayerIndex ?? layerIndex, oldObj == null ? null : CmdMakePipe.getCurvePolyline(oldObj), true,
                    newObj.Attributes.GetUserString("NPMaterial") ?? "");
            });
            doc.Views.Redraw();
        }

        /// <summary>
        /// Deletes every part built on the pipe curve with this id (NPCurveGuid or the legacy PLK), not the curve.
        /// </summary>
        internal static void cleanPipe(string guid, RhinoDoc doc)
        {
            var parts = doc.Objects.FindByUserString("NPCurveGuid", guid, true)
                .Union(doc.Objects.FindByUserString("PLK", guid, true));
            foreach (var part in parts.Where(r => r.Id.ToString() != guid).ToList())
                doc.Objects.Delete(part, true, true);
        }

        /// <summary>
        /// Deletes the tubes of the hose curve with this id and returns the curve. Curves are left: the pieces of a split
        /// hose still name the curve they came from until they are built.
        /// </summary>
        internal static RhinoObject cleanHose(string guid, RhinoDoc doc)
        {
            foreach (var part in doc.Objects.FindByUserString("HosePLK", guid, true).Where(r => !(r.Geometry is Curve)).ToList())
                doc.Objects.Delete(part, true, true);
            return doc.Objects.FindId(new Guid(guid));
        }

        /// <summary>
        /// Builds the pipe of a joined polyline, then rebuilds the pipes whose tees or branches were linked to the
        /// pipes it replaces.
        /// </summary>
        internal static void RebuildPipeNetwork(Polyline pline, Guid id, string layerName, int layerIndex, string pipeObjName, List<string> connectedGuids)
        {
            build(id.ToString(), () => CmdMakePipe.RebuildPipe(pline, id, layerName, layerIndex, pipeObjName));
            foreach (var connectedGuid in connectedGuids.Distinct().Where(r => r != id.ToString()))
                RebuildWithGuid(new Guid(connectedGuid), RhinoDoc.ActiveDoc, true);
        }

        /// <summary>
        /// Rebuilds the pipe of the centre curve with this id on its layer; clean first removes its old parts.
        /// </summary>
        internal static void RebuildWithGuid(Guid id, RhinoDoc doc, bool clean)
        {
            var obj = doc.Objects.FindId(id);
            var pline = obj?.Geometry is Curve ? CmdMakePipe.getCurvePolyline(obj) : null;
            if (pline == null)
                return;

            build(id.ToString(), () =>
            {
                if (clean)
                    cleanPipe(id.ToString(), doc);
                int layerIndex = obj.Attributes.LayerIndex;
                CmdMakePipe.RebuildPipe(pline, id, doc.Layers[layerIndex].Name, layerIndex, obj.Attributes.Name);
            });
        }

        /// <summary>
        /// When the pipe of this object (a curve or one of its parts) belongs to a drawn spool, warns that the spool
        /// drawing is out of date and marks the spool as changed.
        /// </summary>
        internal static void controlWarnForSpools(RhinoObject obj)
        {
            if (obj == null)
                return;
            var doc = RhinoDoc.ActiveDoc;
            var curveGuid = obj.Attributes.GetUserString("NPCurveGuid") ?? obj.Attributes.GetUserString("PLK") ?? obj.Attributes.GetUserString("HosePLK");
            var curveObj = curveGuid == null ? obj : doc.Objects.FindId(new Guid(curveGuid)) ?? obj;
            var spoolCode = curveObj.Attributes.GetUserString("NPSpoolIsometryName");
            if (string.IsNullOrWhiteSpace(spoolCode))
                return;

            var changed = (doc.Strings.GetValue(changedSpoolsKey) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!changed.Contains(spoolCode))
                doc.Strings.SetString(changedSpoolsKey, string.Join(";", changed.Append(spoolCode)));
            csLogger.log("SPOOL '" + spoolCode + "' WAS CHANGED. PLEASE UPDATE ITS DRAWING!");
        }

        /// <summary>
        /// Runs a build with the handlers detached, so its own edits don't fire them, and attaches them again; a build
        /// that fails (RebuildPipe throws on too short segments) is logged.
        /// </summary>
        private static void build(string id, Action action)
        {
            disableHandlers();
            try
            {
                action();
            }
            catch (Exception exception)
            {
                csLogger.log("FAILED TO REBUILD PIPE " + id + ": " + exception.Message);
            }
            AddHandlers();
        }
    }
}
