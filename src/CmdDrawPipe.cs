using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan
{
    public class CmdDrawPipe : Command
    {
        static CmdDrawPipe _instance;
        public CmdDrawPipe()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdDrawPipe command.</summary>
        public static CmdDrawPipe Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npDrawPipe"; }
        }

        /// <summary>
        /// Event handlers stay detached for the whole drawing loop and are reattached when it ends.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Disable handlers
            RhinoDoc.DeleteRhinoObject -= csEventHandler.onDelete;
            RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
            RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;

            List<Point3d> selectionPts = new List<Point3d>();

            // RETURNS COMPONENT ID
            var centerPoint = doc.Objects.AddPoint(Point3d.Origin);
            var objRef = new ObjRef(centerPoint);
            RhinoObject centerPointObject = null;

            centerPointObject = objRef.Object();

            // Form to set layer and isolation value
            FormPipeLayer fm = new FormPipeLayer("", -2, centerPointObject, false);
            fm.TopMost = true;
            fm.BringToFront();
            fm.ShowDialog();
            // Closing the layer form without Add ends the command: the temporary point goes and the
            // handlers are reattached.
            if (!FormPipeLayer.addClicked) { doc.Objects.Delete(centerPointObject, true, true); csEventHandler.AddHandlers(); return Result.Failure; }

            Point3d lastpt = Point3d.Unset;

            // Multiple segment line selection
            bool PipeFlag = false;
            while (true)
            {
                GetLine getLine = new GetLine();
                getLine.AcceptZeroLengthLine = true;
                if (lastpt != Point3d.Unset)
                    getLine.SetFirstPoint(lastpt);
                Result rc;
                Line selLine;
                rc = getLine.Get(out selLine);
                // Any non-success result (Esc, Enter, Space or right click) ends the drawing loop.
                if (rc != Result.Success) break; // Esc, Enter, Space or Right click
                              // _pt1 is needed only during first line selection. Subsequently
                              // pt2 of the selected line will be pt1 for next selection
                if (lastpt == Point3d.Unset)
                {
                    selectionPts.Add(selLine.From);
                    selectionPts.Add(selLine.To);
                }
                else
                    selectionPts.Add(selLine.To);

                lastpt = selLine.To;

                // If selected line is single point, it is considered as zero length line
                // and cancelation of addition to list is continued.

                if (selLine.From.DistanceTo(selLine.To) < 0.1)
                {
                    // Delete zero length line points from list itself
                    selectionPts.RemoveAt(selectionPts.Count() - 1);
                    selectionPts.RemoveAt(selectionPts.Count() - 1);
                    lastpt = selectionPts.Count > 0 ? selectionPts.Last() : Point3d.Unset;
                }

                objRef = new ObjRef(centerPoint);
                centerPointObject = objRef.Object();

                if (centerPoint == Guid.Empty)
                {
                    centerPoint = doc.Objects.AddPolyline(selectionPts);
                }
                else
                    doc.Objects.Replace(centerPoint, new Polyline(selectionPts));

                objRef = new ObjRef(centerPoint);
                centerPointObject = objRef.Object();

                // A polyline needs at least two points before a pipe can be built from it.
                if (selectionPts.Count < 2)
                    continue;


                RhinoObject tempLine = doc.Objects.FindId(centerPoint);
                // The curve stores its own id as NPCurveGuid, which marks it as a pipe centreline
                // for other commands.
                tempLine.Attributes.SetUserString("NPCurveGuid", Convert.ToString(centerPointObject.Id));

                // PipeArray array
                int layerIndex = tempLine.Attributes.LayerIndex;
                string[] layerSplitArr = doc.Layers[layerIndex].FullPath.Split(new[] { "::" }, StringSplitOptions.None);
                // The last part of the layer's full path (for example "A::B::C" gives "C") is used
                // to look up dimension and material.
                string _lyr1 = layerSplitArr.Last();
                string _lyr2 = doc.Layers[layerIndex].Name;

                var dimMat = CmdMakePipe.GetDimMatOfPipe(_lyr1, FormPipeLayer.selPipeRecId);
                string dim = dimMat.Item1;
                string mat = dimMat.Item2;

                tempLine.Attributes.SetUserString("NPDimension", dim);
                tempLine.Attributes.SetUserString("NPMaterial", mat);

                tempLine.Attributes.SetUserString("NPConnType", FormPipeLayer.connType);
                tempLine.Attributes.SetUserString("NPElbowType", FormPipeLayer.elbowType);

                // Pipe parts from the previous pass are removed before the whole run is rebuilt
                // from all of its points.
                csEventHandler.cleanPipe(centerPoint.ToString(), doc);

                // Build pipe
                CmdMakePipe.RebuildPipe(new Polyline(selectionPts), centerPoint, doc.Layers[centerPointObject.Attributes.LayerIndex].Name, centerPointObject.Attributes.LayerIndex, "", 0, null, false, "");
                csPipeBuildHandler.SplitSegmentsWRTComponents(centerPoint, doc);

            }

            try
            {
                // Only the temporary point is deleted when nothing was drawn: once a build has replaced
                // the object read above, that object is no longer deleted and the centreline stays.
                doc.Objects.Delete(centerPointObject, true, true);
            }
            catch { }

            // Enable handlers
            RhinoDoc.DeleteRhinoObject += csEventHandler.onDelete;
            RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
            RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;

            repoEventCounter.Increase("DrawPipeCommand");

            return Result.Success;
        }
    }
}
