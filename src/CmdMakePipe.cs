/*
 * Turns selected curves into 3D pipe geometry in the Rhino document. Each curve is cleaned into a
 * polyline, then chamfered or kept on a 45° grid when that applies, and covered with end discs,
 * straight pipe breps and elbow block instances. Their sizes come from a database pipe record,
 * chosen by parsing the layer name. RunCommand and BuildPipe are the entry points: BuildPipe
 * checks the layer against the database, may open FormPipeLayer, writes user strings on the curve
 * and calls RebuildPipe, which does the geometry, tees, yees and reducers. Pipe records are cached
 * in csCacheHandler.pipeCache under the layer name and chamfer systems in
 * csCacheHandler.chamferLayers; ClearCache resets both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Collections;
using Rhino.DocObjects.Tables;
using GarvaVan.Logic.Objects;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Extensions;
using NRhinoCommon = Rhino;
using GarvaVan.DataAccessLayer;
using System.Globalization;

namespace GarvaVan
{
    /// <summary>
    /// Rhino command that builds pipes from selected curves. Besides RunCommand it holds the
    /// internal static helpers that parse layer names, look up pipe records and build the geometry.
    /// </summary>
    public class CmdMakePipe : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the last CmdMakePipe created, or null before
        /// any is created.
        /// </summary>
        private static CmdMakePipe _instance;
        public CmdMakePipe()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdMakePipe command.</summary>
        public static CmdMakePipe Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Name under which the command is typed at the Rhino command line.
        /// </summary>
        public override string EnglishName
        {
            get { return "npMakePipe"; }
        }

        /// <summary>
        /// Runs each selected curve through csEventHandler.processReplace as a replacement of
        /// itself. It then asks csPipeBuildHandler to split segments around components for the
        /// first selected curve. Document events are detached around both phases, so the edits made
        /// there don't call back into csEventHandler while they run.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // rhinoObjects stays null when the selection is cancelled, and only then is Cancel
            // returned.
            var go = RhinoGet.GetMultipleObjects("Select curve(s) to make pipe", false, ObjectType.Curve, out ObjRef[] rhinoObjects);
            if (rhinoObjects == null)
                return Result.Cancel;

            disableHandlers();          

            foreach (var cobj in rhinoObjects)
            {
                var rhinoObj = cobj.Object();
                // NPCurveGuid must hold the curve's own id: setAttrsForGuids later writes the same
                // value onto every brep and block built for this curve, which is how the pieces
                // are tied back to it.
                rhinoObj.Attributes.SetUserString("NPCurveGuid", rhinoObj.Id.ToString());
                // Committed before the curve is handed on, so the new user string is already in
                // the document object.
                rhinoObj.CommitChanges();
                csEventHandler.processReplace(rhinoObj, rhinoObj, true);
                // FormPipeLayer.addClicked is static. BuildPipe sets it true when the layer is
                // valid and otherwise reads it after the dialog, so a false value here stops the
                // loop for the remaining curves.
                if (!FormPipeLayer.addClicked) { break; }
            }
            enableHandlers();

            disableHandlers();
            disableHandlers();
            // Only the first selected curve is passed, even when several were selected.
            csPipeBuildHandler.SplitSegmentsWRTComponents(rhinoObjects[0].ObjectId, doc);
            enableHandlers();

            doc.Views.Redraw();
            // Counts one use of this command under the key MakePipeCommand.
            repoEventCounter.Increase("MakePipeCommand");

            return Result.Success;
        }

        /// <summary>
        /// Attaches the three document event handlers. A C# event keeps one subscription per +=, so
        /// calling this twice without disableHandlers in between makes each handler run twice per
        /// event. Calls must stay paired with disableHandlers.
        /// </summary>
        internal static void enableHandlers()
        {
            RhinoDoc.DeleteRhinoObject += csEventHandler.onDelete;
            RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
            RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
        }

        /// <summary>
        /// Builds the pipe for one curve. It checks the layer against the database and shows
        /// FormPipeLayer when no pipe record or pipe system matches, then writes the pipe
        /// attributes and calls RebuildPipe. Returns false when the object is missing, when
        /// FormPipeLayer.addClicked is false after the dialog, or when the curve gives no polyline.
        /// </summary>
        internal static bool BuildPipe(ObjRef pipeRef)
        {
            disableHandlers();

            var doc = RhinoDoc.ActiveDoc;
            var pipeObj = pipeRef.Object();
            var curveid = pipeRef.ObjectId;
            if (pipeObj == null)
            {
                csLogger.log("PIPE OBJECT IS NULL");
                return false;
            }

            // The object name is read here, before the dialog, and is reused later for every
            // generated object; the layer is read again after the dialog.
            var (layerIndex, layerName, curveObjName) = getPipeObjFeatures(pipeObj, doc);
            highlightPipe(pipeRef, doc);

            // A valid layer skips the dialog and sets addClicked itself, so RunCommand's loop
            // keeps going for the next curve.
            bool pipeHasAValidLayer = pipeHasValidLayer(layerIndex, pipeObj);
            if (!pipeHasAValidLayer)
            {
                // TopMost and BringToFront keep the modal dialog in front of the Rhino window;
                // ShowDialog blocks until it closes.
                var formPipeLayer = new FormPipeLayer(layerName, layerIndex, pipeObj);
                formPipeLayer.TopMost = true;
                formPipeLayer.BringToFront();
                formPipeLayer.ShowDialog();
                if (!FormPipeLayer.addClicked)
                    return false;
            }
            else
                FormPipeLayer.addClicked = true;

            // The object and its layer are fetched again by id after the dialog, so the rest of
            // the build uses the curve's current layer rather than the one read before.
            pipeObj = new ObjRef(curveid).Object();
            layerIndex = pipeObj.Attributes.LayerIndex;
            // RebuildPipe receives the leaf Name of the layer, while getPipeObjFeatures returned
            // the second-to-last level of the full path. The two differ whenever the layer has a
            // parent.
            layerName = doc.Layers[layerIndex].Name;

            var pline = getCurvePolyline(pipeObj);
            if (pline == null)
                return false;

            // FormPipeLayer.selPipeRecId, when not -1, makes GetDimMatOfPipe use that exact pipe
            // record instead of searching by layer name, unless the leaf layer name is already
            // cached.
            pipeObj = setPipeObjAttrs(doc, pipeObj, layerIndex, FormPipeLayer.selPipeRecId);
            RebuildPipe(pline, pipeObj.Id, layerName, layerIndex, curveObjName);

            // Only the add handler is re-attached here; the replace and delete handlers stay
            // detached until enableHandlers runs.
            RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
            return true;
        }

        /// <summary>
        /// Converts the object's curve geometry into a polyline. A PolylineCurve is copied as it
        /// is, then the curve's ToPolyline approximation is tried, then a PolyCurve's segment end
        /// points, and last a straight line from start to end.
        /// </summary>
        internal static Polyline getCurvePolyline(RhinoObject pipeObj)
        {
            Polyline pipeParameter;

            var pipePolyLine = pipeObj.Geometry as PolylineCurve;
            var polyCurve = pipeObj.Geometry as PolyCurve;
            var nonPlyCurve = pipeObj.Geometry as Curve;
            // ToPolyline is called with zero for every limit and keepStartPoint true. Its result
            // is tried before the PolyCurve branch, so that branch and the two-point line run only
            // when it returns null.
            var plyCurve = nonPlyCurve.ToPolyline(0,0,0,0,0,0,0,0,true);

            // Duplicate gives the caller a separate point list.
            if (pipePolyLine != null)
                pipeParameter = pipePolyLine.ToPolyline().Duplicate();
            else if (plyCurve != null)
                pipeParameter = plyCurve.ToPolyline().Duplicate();
            else if (polyCurve != null)
            {
                var pts = new List<Point3d>();
                for (int i = 0; i < polyCurve.SegmentCount; i++)
                {
                    Curve ncrv = polyCurve.SegmentCurve(i);
                    // Point3d equality is exact, so the shared end of one segment and the start of
                    // the next are added once. Any exact repeat is dropped too, so a closed
                    // PolyCurve loses its closing point.
                    if (!pts.Contains(ncrv.PointAtStart))
                        pts.Add(ncrv.PointAtStart);
                    if (!pts.Contains(ncrv.PointAtEnd))
                        pts.Add(ncrv.PointAtEnd);
                }
                pipeParameter = new Polyline(pts);
            }
            else if (nonPlyCurve != null)
            {
                // Only the start and end are kept, so any bend of the curve is ignored.
                pipeParameter = new Polyline(new[] { nonPlyCurve.PointAtStart, nonPlyCurve.PointAtEnd });                
            }
            else
            {
                csLogger.msgBox("Please select valid object!");
                RhinoDoc.AddRhinoObject += csEventHandler.onAddObjects;
                return null;
            }
            return pipeParameter;
        }

        /// <summary>
        /// Leaves only this curve selected and redraws, so the curve is highlighted while the layer
        /// dialog is open.
        /// </summary>
        private static void highlightPipe(ObjRef pipeRef, RhinoDoc doc)
        {
            doc.Objects.UnselectAll();
            doc.Objects.Select(pipeRef.ObjectId, true, true);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Returns the layer index, a layer label and the object's Name. The label is the
        /// second-to-last level of the layer's full path, or the only level when there is no
        /// parent: for "A::B::C" the split gives A, B, C and the label is B.
        /// </summary>
        internal static (int layerIndex, string layerName, string curveObjName) getPipeObjFeatures(RhinoObject pipeObj, RhinoDoc doc)
        {
            int layerIndex = pipeObj.Attributes.LayerIndex;
            var layerName = doc.Layers[layerIndex].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);

            var layerNameStr = layerName.Last();
            if (layerName.Count() >= 2)
                layerNameStr = layerName[layerName.Count() - 2];
            
            string curveObjName = pipeObj.Attributes.Name;

            return (layerIndex, layerNameStr, curveObjName);
        }

        /// <summary>
        /// Writes the pipe data onto the curve. SetFormValuesIfExistsInPipe first copies values
        /// already stored on the curve into the FormPipeLayer statics, and the statics are then
        /// written back. Stored values therefore win over the form's current ones, and the elbow
        /// type is always the curve's own.
        /// </summary>
        private static RhinoObject setPipeObjAttrs(RhinoDoc doc, RhinoObject pipeObj, int layerIndex, int pipeRecId)
        {
            pipeObj.Attributes.SetUserString("NPCurveGuid", Convert.ToString(pipeObj.Id));
            string layerName = doc.Layers[layerIndex].Name;

            // Comes from the cache when the leaf layer name is already cached; otherwise from the
            // database, which also fills the cache that RebuildPipe reads.
            var (dimension, material) = GetDimMatOfPipe(layerName, pipeRecId);

            pipeObj.Attributes.SetUserString("NPDimension", dimension);
            pipeObj.Attributes.SetUserString("NPMaterial", material);
            SetFormValuesIfExistsInPipe(pipeObj);
            pipeObj.Attributes.SetUserString("NPConnType", FormPipeLayer.connType);
            pipeObj.Attributes.SetUserString("NPElbowType", FormPipeLayer.elbowType);
            pipeObj.Attributes.SetUserString("NPSystemID", FormPipeLayer.sysId.ToString());
            pipeObj.CommitChanges();

            return pipeObj;
        }

        /// <summary>
        /// Copies the curve's stored connection type, elbow type and system id into the shared
        /// FormPipeLayer fields. A blank connection type or system id leaves the form's value
        /// unchanged. The elbow type is copied whatever GetUserString returned.
        /// </summary>
        private static void SetFormValuesIfExistsInPipe(RhinoObject pipeObj)
        {
            var connTypeStr = pipeObj.Attributes.GetUserString("NPConnType");
            var elbowTypeStr = pipeObj.Attributes.GetUserString("NPElbowType");
            var systemIdStr = pipeObj.Attributes.GetUserString("NPSystemID");

            if (!string.IsNullOrWhiteSpace(connTypeStr))
                FormPipeLayer.connType = connTypeStr;

            FormPipeLayer.elbowType = elbowTypeStr; //Elbow type may be a empty string

            if (!string.IsNullOrWhiteSpace(systemIdStr))
                FormPipeLayer.sysId = systemIdStr.ToInt();
        }

        /// <summary>
        /// Detaches the three handlers. Removing a handler that isn't attached does nothing, and
        /// one enableHandlers call then restores one subscription of each.
        /// </summary>
        internal static void disableHandlers()
        {
            RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
            RhinoDoc.DeleteRhinoObject -= csEventHandler.onDelete;
            RhinoDoc.AddRhinoObject -= csEventHandler.onAddObjects;
        }

        /// <summary>
        /// True only when three tests pass: the leaf layer name parses to a dimension, a pipe
        /// record matches that dimension and material, and a pipe system's name appears in the
        /// layer's full path. The system is matched against the whole path, not only the leaf.
        /// </summary>
        private static bool pipeHasValidLayer(int layerIndex, RhinoObject pipeObj)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var layerName = doc.Layers[layerIndex].Name;
            var layerFullPath = doc.Layers[layerIndex].FullPath;

            // Only dimension and material are used here. A name without an underscore, or one that
            // fails to parse, gives "Default" and fails at once without opening the database.
            var (dimension, material, outerDiameter, wallThickness) = getSearchElementsFromLayername(layerName);
            if (dimension == "Default")
                return false;

            // open db
            using (var db = new pipingEntities())
            {
                // The connection is opened explicitly when closed. The query below considers
                // records whose ShowTo is 1 or csDbConfig.companyCodeID, needs the material as a
                // substring of the record's LayerName rather than an exact match, and takes the
                // first match.
                if (db.Database.Connection.State == ConnectionState.Closed)
                {
                    db.Database.Connection.Open();
                }

                // look for default pipe in db.pipes
                var pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) &&
                    r.Dimension.Name == dimension && r.LayerName.Contains(material)).FirstOrDefault();
                if (pipe == null) return false;

                // Each system Name is tested as a substring of the full layer path. A path
                // "A::HW::DN50_x" matches a system named HW, and also one whose name is a shorter
                // piece such as H.
                var pipeSys = db.PipeSystem.Where(r => layerFullPath.Contains(r.Name)).FirstOrDefault();
                if (pipeSys == null) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the dimension and housing material names of the pipe record for a layer name,
        /// and caches the full record. A cached layer returns at once and ignores pipeRecId.
        /// Otherwise the record is searched by dimension, material and wall-thickness text, then
        /// narrowed to ConnTypeID 10 for names containing BENDED and replaced by an explicit
        /// pipeRecId. When nothing matched, the search is relaxed to dimension and material alone;
        /// no match at all throws.
        /// </summary>
        internal static (string, string) GetDimMatOfPipe(string layerName, int pipeRecId = -1)
        {
            if (csCacheHandler.pipeCache.ContainsKey(layerName))
                return (csCacheHandler.pipeCache[layerName].dimension, csCacheHandler.pipeCache[layerName].material);

            // The parts come from the layer name: "DN50_Steel_60.3x2.9" gives DN50, Steel, 60.3
            // and 2.9. The last one is compared as text with the record's Thickness, once as
            // written and once with a comma turned into a dot.
            var (dimension, material, outerDiameter, wallThickness) = getSearchElementsFromLayername(layerName);
            using (var db = new pipingEntities())
            {
                // look for default pipe in pipes
                var pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) &&
                    r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                    (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))
                    ).OrderByDescending(x => x.ID).FirstOrDefault();

                // The BENDED query replaces the earlier result even when it finds nothing, in
                // which case the relaxed search below runs.
                if (layerName.Contains("BENDED"))
                    pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) &&
                        r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                        (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))) &&
                        r.ConnTypeID == 10).OrderByDescending(x => x.ID).FirstOrDefault();

                // An explicit record id replaces every name-based result; if that id isn't found,
                // the relaxed search still runs.
                if (pipeRecId != -1)
                    pipe = db.Pipe.Where(r => r.ID == pipeRecId).FirstOrDefault();

                if (pipe == null)
                {
                    pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) &&
                        r.Dimension.Name == dimension && r.LayerName.Contains(material)
                    ).OrderByDescending(x => x.ID).FirstOrDefault();

                    // When nothing matches even on dimension and material, a plain Exception is
                    // thrown and the layer is not cached.
                    if (pipe == null)
                        throw new Exception();
                }

                // Insulation comes from the layer name: -Hot gives 9, -Chilled 19 and -INS13 13.
                // Any other -INS takes the number after it up to the next underscore, so
                // "DN50-INS25_Steel" gives 25. The order matters, since -INS13 must match before
                // the general -INS parse.
                double insThckness = 0;

                if (layerName.Contains("-Hot"))
                    insThckness = 9;
                else if (layerName.Contains("-Chilled"))
                    insThckness = 19;
                else if (layerName.Contains("-INS13"))
                    insThckness = 13;
                else if (layerName.Contains("-INS"))
                    insThckness = Double.Parse(layerName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First(), System.Globalization.CultureInfo.InvariantCulture);
                    
                // Stored under the name passed in, so later lookups must use the same string.
                // Bend90Rad, Bend45Rad and ElbowType are read through Value, so the record must
                // have all three set.
                csCacheHandler.pipeCache.Add(layerName, new csPipe()
                {
                    dimension = pipe.Dimension.Name,
                    material = pipe.HousingMaterial.Name,
                    outerDiameter = pipe.OuterDiameter,
                    insThckness = insThckness,
                    rad90 = pipe.Bend90Rad.Value,
                    rad45 = pipe.Bend45Rad.Value,
                    elbowType = pipe.ElbowType.Value,
                    connType = pipe.ConnectionType.Name,
                    standard = pipe.Standard,
                    PressureNominale = (pipe.PressureNominaleID == null) ? "PressureNotDefined" : pipe.PressureNominale.Name,
                    DiaThk = String.Format("{0}x{1}", pipe.OuterDiameter, pipe.Thickness)
                });
                
                // The names returned come from the record found, so they can differ from the
                // dimension and material parsed from the layer name.
                return (pipe.Dimension.Name, pipe.HousingMaterial.Name);
            }
        }

        /// <summary>
        /// Forgets every cached pipe record and the chamfer system list, so the next RebuildPipe or
        /// doChamferControl reads them from the database again.
        /// </summary>
        internal static void ClearCache()
        {
            csCacheHandler.pipeCache.Clear();
            csCacheHandler.chamfersRead = false;
            csCacheHandler.chamferLayers = new List<string>();
        }

        /// <summary>
        /// Splits a pipe layer name into dimension, material, outer diameter and wall thickness
        /// strings. Insulation suffixes are removed first; the rest is split on underscores into
        /// dimension, material and a diameter-by-thickness part. A name with no underscore, or any
        /// exception while parsing, returns "Default" with three empty strings.
        /// </summary>
        internal static (string, string, string, string) getSearchElementsFromLayername(string layerName)
        {
            try
            {
                // -Hot, -Chilled and -INS13 are removed outright. A general -INS is removed below
                // together with its number, so "DN50-INS25_Steel_60.3x2.9" becomes
                // "DN50_Steel_60.3x2.9".
                layerName = layerName.Replace("-Hot", "").Replace("-Chilled", "").Replace("-INS13", "");
                string wallThickness;
                if (layerName.Contains("-INS"))
                {
                    wallThickness = layerName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First();
                    layerName = layerName.Replace("-INS" + wallThickness, "");
                }

                // Two parts give an empty diameter and thickness; three or more fill them from the
                // third part.
                var splitList = layerName.Split("_".ToArray());
                if (splitList.Count() == 1)
                {
                    var dns = splitList[0].Split('x')[0];

                    if (!layerName.Contains("_"))
                        return ("Default", "", "", "");
                    else
                        return (dns, "", "", "");
                }

                var length = "";
                var thk = "";
                if (splitList.Count() >= 3)
                {
                    try
                    {
                        // The third part is split on 'x', so "60.3x2.9" gives 60.3 and 2.9.
                        // Without an 'x', frg has one entry and frg[1] throws into the empty
                        // catch, which leaves the diameter set and the thickness empty.
                        var frg = splitList[2].Split('x');
                        length = frg[0];
                        thk = frg[1];
                    }
                    catch { }
                }

                // Parts after the third are ignored.
                return (splitList[0], splitList[1], length, thk);

            }
            catch (Exception)
            {
                return ("Default", "", "", "");
            }
        }

        /// <summary>
        /// Rebuilds the 3D geometry for one curve from its polyline. It cleans the points, then
        /// chamfers or realigns them, and hands cable trays and channels to CmdMakeCableTray.
        /// Otherwise it adds end discs, straight pipe breps and elbow blocks, then tees, yees and
        /// reducers. prePline is the polyline before a move. When a short inner segment is found,
        /// undoMovement restores prePline if there is one and throws in both cases, so callers must
        /// expect an exception.
        /// </summary>
        internal static void RebuildPipe(Polyline pline, Guid id, string layerName, int layerIndex, string pipeObjName, int oldObjLayerInt = 0, Polyline prePline = null, bool isCurveMovement = false, string material = "")
        {
            bool hasShortSeg = false;

            // Removes middle points of runs along one world axis and writes the cleaned polyline
            // back to the curve before any chamfering.
            pline = SegInterPtControl(id, pline);
            // Chamfering runs only for fresh builds. A moved curve is kept on the 45° grid instead, when its kind is
            // preserved.
            if(!isCurveMovement)
            {
                pline = doChamferControl(id, pline);
            }
            else if (controlPreserveStates(id))
            {
                pline = do45Control(id, pline, prePline);
            }

            // The pipe record and the elbow block names use the leaf level of the layer path,
            // while checkTee below uses the second-to-last level.
            var layerNames = RhinoDoc.ActiveDoc.Layers[layerIndex].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);
            var bottomLayer = layerNames.Last();

            // Cable trays and channels are built entirely by CmdMakeCableTray.makeTray, and
            // nothing after this block runs for them.
            if (bottomLayer.Contains("CABLETRAY") || bottomLayer.Contains("CHANNEL"))
            {
                bool isChannel = bottomLayer.Contains("CHANNEL");
                int channelIsolationThk = 0;
                // A missing NPChannelIsolation string converts to 0.
                if (isChannel)
                    channelIsolationThk = Convert.ToInt32(new ObjRef(id).Object().Attributes.GetUserString("NPChannelIsolation"));
                CmdMakeCableTray.makeTray(new ObjRef(id), oldObjLayerInt, layerName, material, isChannel, channelIsolationThk, false);
                return;
            }

            // Fills the cache on the first use of this layer name.
            if (!csCacheHandler.pipeCache.ContainsKey(bottomLayer))
                getPipeToCache(bottomLayer);

            var pipeRec = csCacheHandler.pipeCache[bottomLayer];

            // Elbow block names are the leaf layer, the elbow type and the angle: layer
            // "DN50_Steel" with NPElbowType D3 gives "DN50_Steel_D3_90ELBOW". A Standard or blank
            // type adds nothing.
            string blockname90 = bottomLayer + GetElbowTypeAdditionForElbowName(id) + "_90ELBOW";
            string blockname45 = bottomLayer + GetElbowTypeAdditionForElbowName(id) + "_45ELBOW";

            var doc = RhinoDoc.ActiveDoc;
            var tolerance = 0.1;
            var angleTolerance = 0.1;

            // CmdMakeCableTray.channelPipeIsolationThk is shared static state. It is set from the
            // curve's NPChannelIsolation when present, added into the radius, and reset to 0 right
            // after.
            if (new ObjRef(id).Object().Attributes.GetUserString("NPChannelIsolation") != null)
                CmdMakeCableTray.channelPipeIsolationThk = Convert.ToInt32(new ObjRef(id).Object().Attributes.GetUserString("NPChannelIsolation"));
            // The radius includes insulation on one side: an outer diameter of 60.3 with -Hot
            // insulation gives 60.3 / 2 + 9 = 39.15.
            double radius = pipeRec.outerDiameter / 2 + pipeRec.insThckness + CmdMakeCableTray.channelPipeIsolationThk;
            CmdMakeCableTray.channelPipeIsolationThk = 0;

            // Adds flat discs at both ends and returns their ids, the start and end points, and a
            // duplicate polyline from which the fillet loop reads the corners.
            var (guids, pts_start_end, pt_start, pt_end, dupPline) = getSrfsAtEnds(doc, tolerance, radius, pline);

            // Returns five things: the arc ids used for the elbows; the brep and block ids,
            // starting with the end discs; the point where the last straight piece begins; whether
            // an inner straight was too short; and a failure flag.
            var (blockList, modifiedGuids, newStartPt, hasShortSegment, isFailed) = getFilletsOfPolyline(pline, id, doc, blockname45, blockname90,
                pipeRec, guids, radius, tolerance, angleTolerance, hasShortSeg, dupPline, pt_start, layerIndex);
            if (isFailed) {
                return;
            }

            // Only the helper arcs are deleted here; discs, straight breps and elbow blocks stay
            // in modifiedGuids.
            foreach (var guid in blockList) //At this point, arcs are created and elbow blocks added (without scaling block)    
                doc.Objects.Delete(guid, true);

            // The last straight piece runs from the end of the final elbow to the end of the
            // polyline. With no corners, newStartPt is still the polyline start, so the whole pipe
            // is this one piece.
            var lastLine = new Line(newStartPt, pt_end);
            Curve c = lastLine.ToNurbsCurve();

            if (c != null)
            {
                // Pieces of 0.1 or less are skipped. Of the breps CreatePipe returns, only the
                // first non-null one is kept, tagged with the piece's length.
                if (c.GetLength() > 0.1)
                {
                    var pipeBreps = Brep.CreatePipe(c, radius, false, PipeCapMode.Flat, false, tolerance, angleTolerance).Where(r=>r != null).ToArray();
                    foreach (var pipeBrep in pipeBreps)
                    {
                        modifiedGuids.Add(AddSegmentBrep(doc, pipeBrep, c.GetLength()));
                        break;
                    }
                }
            }            

            // The tee check uses the second-to-last layer level, or the only level when there is
            // no parent. The pipe record uses the last level.
            checkTee(pts_start_end, pline, layerNames.Count() < 2 ? layerNames[0] : layerNames[layerNames.Count() - 2], layerIndex, id);

            // Reducers are placed after tees, and both only after all pipe pieces are in the
            // document.
            checkReducePts(pline, layerIndex, id);

            // Every disc, straight brep and elbow instance gets the curve's id, the pipe data, the
            // full outer diameter including insulation, the object name and the layer index.
            setAttrsForGuids(modifiedGuids, id, pipeRec, radius, pipeObjName, layerIndex);

            // An inner straight that was too short ends in undoMovement, which calls
            // csEventHandler.cleanPipe and throws.
            if (hasShortSegment)
                undoMovement(prePline, id, layerName, layerIndex);
        }

        /// <summary>
        /// Returns "_" plus the curve's NPElbowType for use in block names, or an empty string when
        /// it is blank or Standard.
        /// </summary>
        private static string GetElbowTypeAdditionForElbowName(Guid id)
        {
            var elbowType = new ObjRef(id).Object().Attributes.GetUserString("NPElbowType");
            if (string.IsNullOrWhiteSpace(elbowType) || elbowType == "Standard")
                return "";
            
            return "_" + elbowType;
        }
        
        /// <summary>
        /// Builds a flat disc of the pipe radius at each end of the polyline, perpendicular to the
        /// curve there, and adds them with length 0. Returns their ids together with the two end
        /// points and the duplicated polyline.
        /// </summary>
        private static (List<Guid> guids, List<Point3d> pts_start_end, Point3d pt_start, Point3d pt_end, Polyline dupPline) getSrfsAtEnds(
            RhinoDoc doc, double tolerance, double radius, Polyline pline)
        {
            var guids = new List<Guid>();

            var dupPline = pline.Duplicate();
            var dupCurve = dupPline.ToNurbsCurve();

            // PerpendicularFrameAt at the two domain ends gives planes whose normal follows the
            // curve there, so each disc closes an end of the pipe.
            dupCurve.PerpendicularFrameAt(dupCurve.Domain.T0, out Plane pln_start);
            dupCurve.PerpendicularFrameAt(dupCurve.Domain.T1, out Plane pln_end);

            var cr_start = new Circle(pln_start, radius);
            var cr_end = new Circle(pln_end, radius);

            var openBrep_start = Brep.CreatePlanarBreps(cr_start.ToNurbsCurve(), tolerance);
            var openBrep_end = Brep.CreatePlanarBreps(cr_end.ToNurbsCurve(), tolerance);

            foreach (Brep srf in openBrep_start)
                guids.Add(AddSegmentBrep(doc, srf, 0));

            foreach (Brep srf in openBrep_end)
                guids.Add(AddSegmentBrep(doc, srf, 0));

            var pt_start = new Point3d(dupPline[0]);
            // SegmentCount is the index of the last point, so this is the end point of the
            // polyline.
            var pt_end = new Point3d(dupPline[pline.SegmentCount]);
            var pts_start_end = new List<Point3d>();
            pts_start_end.Add(pt_start);
            pts_start_end.Add(pt_end);
            return (guids, pts_start_end, pt_start, pt_end, dupPline);
        }

        /// <summary>
        /// Adds a brep and stores its length in NPSegmentLength through the ToStr extension; end
        /// discs pass 0.
        /// </summary>
        private static Guid AddSegmentBrep(RhinoDoc doc, Brep brep, double length)
        {
            var guid = doc.Objects.AddBrep(brep);
            var rhobj = new ObjRef(guid).Object();
            rhobj.Attributes.SetUserString("NPSegmentLength", length.ToStr());
            rhobj.CommitChanges();
            return guid;
        }

        /// <summary>
        /// Walks every corner of the polyline, from the one at vertex 1 to the one at the
        /// second-to-last vertex. For each corner it builds a fillet arc with the elbow radius and
        /// places an elbow block for it. It also adds the straight piece from the previous elbow's
        /// end, or the pipe start, up to this fillet, then moves pt_start to the fillet's end.
        /// Corners whose arc can't be added are passed over without moving pt_start, so the next
        /// straight spans them.
        /// </summary>
        internal static (List<Guid>, List<Guid>, Point3d, bool, bool) getFilletsOfPolyline(Polyline pline, Guid plineGuid, RhinoDoc doc, string blockname45,
            string blockname90, csPipe pipeRec, List<Guid> guids, double radius, double tolerance, double angleTolerance, bool hasShortSeg, Polyline dupPline,
            Point3d pt_start, int layerIndex)
        {
            var arcs = new List<Guid>();
            int i = 0;
            while (i < pline.SegmentCount - 1)
            {
                // l1 and l2 are the segments meeting at vertex i+1; angle is measured in their
                // plane and acir holds it in whole degrees.
                var (l1, l2, angle, acir) = getSegLinesAndAngle(dupPline, i);
                var (bname, is45, steel) = getBlockInfo(blockname90, blockname45, acir, pipeRec.connType);
                // The fillet radius follows the curve's elbow type: Standard uses the record's 90°
                // bend radius, while D2, D3 and D5 use that multiple of the outer diameter.
                var RecordTurnRadius = GetElbowRadWRTType(plineGuid, pipeRec);

                // CreateFillet is first tried with picking parameters 10 on each line. When that
                // arc is invalid it is tried again with each line's mid-parameter.
                var arc = Curve.CreateFillet(l1.ToNurbsCurve(), l2.ToNurbsCurve(), RecordTurnRadius, 10, 10);
                arc = arc.IsValid ? arc : Curve.CreateFillet(l1.ToNurbsCurve(), l2.ToNurbsCurve(), RecordTurnRadius,
                    l1.ToNurbsCurve().Domain.Mid, l2.ToNurbsCurve().Domain.Mid);

                // A second fillet is made with CreateFilletCurves, and only an arc-shaped result
                // is kept. It becomes the elbow's MainFillet, and it is added instead of the arc
                // when the arc's circumference is infinite.
                var nurbsCurves = Curve.CreateFilletCurves(l1.ToNurbsCurve(), l1.From, l2.ToNurbsCurve(), l2.To,
                    RecordTurnRadius, false, true, false, 0.1, doc.ModelAngleToleranceRadians).FirstOrDefault(r=>r.IsArc(0.01));

                // VectorAngle lies between 0 and π, so the remainder is 0 only for parallel or
                // opposite directions. Such a corner is handled only when the fillet arc is still
                // valid.
                if (arc.IsValid || Vector3d.VectorAngle(l1.Direction, l2.Direction) % Math.PI != 0)
                {
                    Guid arcId;
                    doc = RhinoDoc.ActiveDoc;
                    if (Double.IsInfinity(arc.Circumference))
                    {
                        arcId = doc.Objects.AddCurve(nurbsCurves);
                    }
                    else
                        arcId = doc.Objects.AddArc(arc);

                    // A failed add returns Guid.Empty, and the corner gets neither elbow nor
                    // straight piece.
                    if (arcId == Guid.Empty)
                    {
                        i++;
                        continue;
                    }
                    var fillet = doc.Objects.FindId(arcId).Geometry as Curve;
                    // Unfortunately, add to doc and find operation is needed to get curve length.
                    arcs.Add(arcId);

                    // The csElbow carries the block name, the fillet, diameters and bend data from
                    // the record; PipeOuterDiameter counts insulation on both sides, so 60.3 with
                    // 9 gives 78.3. generateElbow places the block and appends its id to guids.
                    generateElbow(new csElbow()
                    {
                        Name = bname,
                        Type = new ObjRef(plineGuid).Object().Attributes.GetUserString("NPElbowType") ?? "Standard",
                        MainFillet = nurbsCurves,
                        PipeOuterDiameter = pipeRec.outerDiameter + pipeRec.insThckness * 2,
                        InsulationThickness = pipeRec.insThckness,
                        TypeCode = pipeRec.elbowType,
                        l1 = l1,
                        l2 = l2,
                        Is45 = is45,
                        CalculatedTurnRadius = (pipeRec.outerDiameter / 2),
                        CalculatedTurnRadiusWithInsulation = radius,
                        RecordTurnRadius = pipeRec.rad90,
                        AngleBetweenSegments = angle,
                        IsSteel = steel,
                        PipeDimension = pipeRec.dimension,
                        PipeMaterial = pipeRec.material,
                        PressureNominale = pipeRec.PressureNominale,
                        Standard = pipeRec.standard,
                        DiaThk = pipeRec.DiaThk,
                        LayerIndex = layerIndex
                    }, ref guids, ref arcs, arcId);

                    // The straight piece runs from where the previous elbow ended to where this
                    // fillet starts.
                    var arc2line = new Line(pt_start, fillet.PointAtStart);
                    
                    // A record with no 90° bend radius gets no bend offset, so the straight runs
                    // to the corner vertex itself.
                    if (pipeRec.rad90 == 0)
                        arc2line = new Line(pt_start, dupPline[i + 1]);

                    // When the previous elbow ends exactly where this fillet starts, on any corner
                    // but the first, the piece is redirected to the corner vertex.
                    if (arc2line.Length == 0 && i != 0)
                        arc2line = new Line(pt_start, dupPline[i + 1]);

                    // Pieces of 0.1 or shorter get no brep and no short-segment check.
                    if (arc2line.Length > 0.1)
                    {                        
                        var new_c = arc2line.ToNurbsCurve();
                        // hasShortSeg is carried through the loop, so a flagged piece keeps it
                        // true for later corners unless doShortSegControl returns false.
                        hasShortSeg = doShortSegControl(arc2line, pipeRec.elbowType, radius, pline, hasShortSeg, fillet, pt_start, dupPline[i + 1], i);

                        // PipeCapMode.None leaves the inner pieces open; the pipe ends are closed
                        // by the discs from getSrfsAtEnds and by the flat caps of the last piece.
                        var pipeBreps = Brep.CreatePipe(new_c, radius, false, PipeCapMode.None, false, tolerance, angleTolerance).Where(r=>r != null).ToArray();
                        //Expected first brep is pipe brep
                        foreach (var pipeBrep in pipeBreps)
                        {
                            guids.Add(AddSegmentBrep(doc, pipeBrep, new_c.GetLength()));
                            break;
                        }
                    }

                    // The next straight starts at this fillet's end, or at the corner vertex when
                    // the record has no bend radius.
                    pt_start = fillet.PointAtEnd;
                    if (pipeRec.rad90 == 0)
                        pt_start = dupPline[i + 1];
                }                
                i++;
            }
            return (arcs, guids, pt_start, hasShortSeg, false);
        }

        /// <summary>
        /// Example: an outer diameter of 60.3 with NPElbowType D3 gives 180.9. Blank, Standard and
        /// any other value give rad90.
        /// </summary>
        internal static double GetElbowRadWRTType(Guid plineGuid, csPipe pipeRec)
        {
            string eblType = new ObjRef(plineGuid).Object().Attributes.GetUserString("NPElbowType");
            if (String.IsNullOrEmpty(eblType) || eblType == "Standard")
                return pipeRec.rad90;
            else if (eblType == "D2")
                return pipeRec.outerDiameter * 2;
            else if (eblType == "D3")
                return pipeRec.outerDiameter * 3;
            else if (eblType == "D5")
                return pipeRec.outerDiameter * 5;
            else
                return pipeRec.rad90;
        }

        /// <summary>
        /// Returns the two lines meeting at vertex i+1 and their angle. A zero-length line is
        /// replaced by its neighbour: the one before for l1, which needs i of at least 1, and the
        /// one after for l2, which needs index i+3 in the polyline.
        /// </summary>
        internal static (Line, Line, double, int) getSegLinesAndAngle(Polyline pline, int i)
        {
            var l1 = new Line(pline[i], pline[i + 1]);
            var l2 = new Line(pline[i + 1], pline[i + 2]);

            if (l1.From == l1.To)
                l1 = new Line(pline[i - 1], pline[i]);
            if (l2.From == l2.To)
                l2 = new Line(pline[i + 2], pline[i + 3]);

            // The angle is taken in the plane of the three vertices, so it ranges from 0 to 2π and
            // depends on how that plane is oriented.
            double angle = Vector3d.VectorAngle(l1.Direction, l2.Direction, new Plane(pline[i], pline[i + 1], pline[i + 2]));
            int acir;
            try
            {
                // A right-angle turn gives directions π/2 apart, so acir is 90; a failed
                // conversion gives 0.
                acir = Convert.ToInt32((angle * (180 / Math.PI)));
            }
            catch (Exception)
            {
                acir = 0;
            }
            return (l1, l2, angle, acir);
        }

        /// <summary>
        /// Chooses the elbow block name for a corner of aci whole degrees. Welded or Bended pipes
        /// put the exact angle in the name and count as steel. Other types snap to the nearest of
        /// 15°, 30°, 45°, 60°, 75° and 90°, ties going to the smaller angle, and every choice
        /// except 90° sets is45.
        /// </summary>
        private static (string, bool, bool) getBlockInfo(string blockname90, string blockname45, int aci, string connType)
        {
            string bname = "";
            bool is45 = false;
            bool steel = false;

            bname = blockname90;
            // Example: aci 87 on a welded pipe turns "X_90ELBOW" into "X_87ELBOW".
            if (connType == "Welded" || connType == "Bended")
            {
                bname = bname.Replace("90ELBOW", aci.ToString() + "ELBOW").Replace("45ELBOW", aci.ToString() + "ELBOW");
                steel = true;
            }
            else
            {
                // Example: aci 52 gives differences 37, 22, 7, 8, 23 and 38, so 45 wins and
                // blockname45 is used. Aci 135 is closest to 90 and keeps blockname90.
                int diff15 = Math.Abs(aci - 15);
                int diff30 = Math.Abs(aci - 30);
                int diff45 = Math.Abs(aci - 45);
                int diff60 = Math.Abs(aci - 60);
                int diff75 = Math.Abs(aci - 75);
                int diff90 = Math.Abs(aci - 90);

                var minimum = (new int[] { diff15, diff30, diff45, diff60, diff75, diff90 }).Min();

                if (minimum == diff15)
                {
                    is45 = true;
                    bname = blockname90.Replace("90ELBOW", "15ELBOW");
                }
                else if (minimum == diff30)
                {
                    is45 = true;
                    bname = blockname90.Replace("90ELBOW", "30ELBOW");
                }
                else if (minimum == diff45)
                {
                    is45 = true;
                    bname = blockname45;
                }
                else if (minimum == diff60)
                {
                    is45 = true;
                    bname = blockname90.Replace("90ELBOW", "60ELBOW");
                }
                else if (minimum == diff75)
                {
                    is45 = true;
                    bname = blockname90.Replace("90ELBOW", "75ELBOW");
                }
                else
                {
                    bname = blockname90;
                }
            }

            return (bname, is45, steel);
        }

        /// <summary>
        /// Stamps each generated object with the pipe data and the curve's id, name and layer. It
        /// then writes the connection type, NPType PIPE, standard and pressure onto the curve
        /// itself.
        /// </summary>
        private static void setAttrsForGuids(List<Guid> guids, Guid id, csPipe pipe, double radius, string pipeObjName, int layerIndex)
        {
            foreach (var guid in guids)
            {
                var rhinoObj = new ObjRef(guid).Object();
                rhinoObj.Attributes.SetUserString("NPCurveGuid", Convert.ToString(id));
                rhinoObj.Attributes.SetUserString("NPDimension", pipe.dimension);
                rhinoObj.Attributes.SetUserString("NPMaterial", pipe.material);
                // NPOuterDiameter is twice the radius used for the geometry, so it includes
                // insulation: radius 39.15 gives "78.3", written with invariant culture.
                rhinoObj.Attributes.SetUserString("NPOuterDiameter", (radius * 2).ToString(CultureInfo.InvariantCulture));
                rhinoObj.Attributes.SetUserString("NPConnType", pipe.connType);
                rhinoObj.Attributes.SetUserString("NPElbowType", new ObjRef(id).Object().Attributes.GetUserString("NPElbowType"));

                // Breps are tagged as PIPE and drawn at display order 1; elbow instances keep the
                // NPType set in setElbowObjAttrs.
                if (rhinoObj as InstanceObject == null)
                {
                    rhinoObj.Attributes.SetUserString("NPType", "PIPE");
                    rhinoObj.Attributes.DisplayOrder = 1;
                }                

                rhinoObj.Attributes.Name = pipeObjName;
                rhinoObj.Attributes.LayerIndex = layerIndex;
                rhinoObj.CommitChanges();
            }

            var curve = new ObjRef(id).Object();
            curve.Attributes.SetUserString("NPConnType", pipe.connType);
            curve.Attributes.SetUserString("NPType", "PIPE");
            curve.Attributes.SetUserString("NPStandard", pipe.standard);
            curve.Attributes.SetUserString("NPPressureNominale", pipe.PressureNominale);
            curve.CommitChanges();
        }

        /// <summary>
        /// Returns whether a short straight has been found so far. A piece shorter than twice the
        /// extension length from csElbowHandler.getExtLineLength is flagged only on inner corners,
        /// and a piece under 0.1 returns false. A longer piece is flagged on any corner when the
        /// fillet starts farther from the next vertex than pt_start does. Each flag adds a red
        /// Short Segment text dot at the middle of the piece unless addWarningCurveToDoc is false.
        /// </summary>
        internal static bool doShortSegControl(Line line3, int elbowType, double rad, Polyline pline, bool hasShortSeg, Curve fillet, Point3d pt_start, Point3d nextPt, int i, bool addWarningCurveToDoc = true)
        {
            var doc = RhinoDoc.ActiveDoc;
            if (line3.Length < csElbowHandler.getExtLineLength(elbowType, rad) * 2)
            {
                if (line3.Length < 0.1)
                    return false;

                // Index 0 is excluded, so the piece from the pipe start is never flagged by length
                // alone.
                if (i != 0 && i != pline.SegmentCount - 1)
                {
                    hasShortSeg = true;
                    if(addWarningCurveToDoc)
                    {
                        doc.Objects.AddTextDot("Short Segment", line3.ToNurbsCurve().PointAtNormalizedLength(0.5), new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Red });
                    }                    
                }
            }
            else if (nextPt.DistanceTo(fillet.PointAtStart) > nextPt.DistanceTo(pt_start))
            {
                hasShortSeg = true;
                if (addWarningCurveToDoc)
                {
                    doc.Objects.AddTextDot("Short Segment", line3.ToNurbsCurve().PointAtNormalizedLength(0.5), new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Red });
                }
            }
            return hasShortSeg;
        }

        /// <summary>
        /// Places one elbow for a fillet. With a block name, the definition is found, or built
        /// through generateBlock, and an instance is added, mapped from the rotated world XY plane
        /// to elbow.Plane. An existing definition gets the plane from csElbowHandler.setElbowPlane.
        /// With an empty name, a flat-capped pipe brep is swept along the fillet instead.
        /// </summary>
        private static void generateElbow(csElbow elbow, ref List<Guid> guids, ref List<Guid> fillets, Guid guid)
        {
            var doc = RhinoDoc.ActiveDoc;

            if (elbow.Name != "")
            {
                InstanceDefinition instanceDef = doc.InstanceDefinitions.Find(elbow.Name);
                if (instanceDef == null)
                    instanceDef = generateBlock(ref elbow);
                else
                    csElbowHandler.setElbowPlane(ref elbow);

                fillets.Add(guid);

                // getRotatedXYPlane turns the block's own XY frame before the mapping and also
                // returns the degree text for NPType.
                var (rotxyplane, degree) = getRotatedXYPlane(elbow.AngleBetweenSegments, elbow.Is45, elbow.IsSteel);
                Transform xform = Transform.PlaneToPlane(rotxyplane, elbow.Plane);
                Guid bl = doc.Objects.AddInstanceObject(instanceDef.Index, xform);
                setElbowObjAttrs(bl, elbow, degree);
                guids.Add(bl);
            }
            else
            {
                // Swept with CalculatedTurnRadius, which is half the outer diameter without
                // insulation.
                var pipeBreps = Brep.CreatePipe(elbow.MainFillet, elbow.CalculatedTurnRadius, false, PipeCapMode.Flat, false, 0.1, doc.ModelAngleToleranceRadians);
                foreach (var pipeBrep in pipeBreps)
                {
                    Guid plf = doc.Objects.AddBrep(pipeBrep);
                    guids.Add(plf);
                }
            }
        }

        /// <summary>
        /// Builds the elbow definition through csElbowHandler.buildElbowBlock, which takes the
        /// elbow by ref, then looks the definition up by elbow.Name. The definition must therefore
        /// be added under that name, or null comes back.
        /// </summary>
        private static InstanceDefinition generateBlock(ref csElbow elbow)
        {
            Plane plane = csElbowHandler.buildElbowBlock(ref elbow);
            var doc = RhinoDoc.ActiveDoc;
            return doc.InstanceDefinitions.Find(elbow.Name);
        }

        /// <summary>
        /// Tags an elbow instance with the pipe data, an NPType such as "45' Elbow" and the
        /// connection type derived from the record's elbow type code. It also puts the instance on
        /// the pipe's layer, with display and plot colors taken from that layer.
        /// </summary>
        private static void setElbowObjAttrs(Guid bl, csElbow elbow, string degree)
        {
            var rhinoObj = new ObjRef(bl).Object();
            rhinoObj.Attributes.SetUserString("isNPBlock", "true");
            rhinoObj.Attributes.SetUserString("NPDimension", elbow.PipeDimension);
            rhinoObj.Attributes.SetUserString("NPMaterial", elbow.PipeMaterial);
            rhinoObj.Attributes.SetUserString("NPPressureNominale", elbow.PressureNominale);
            rhinoObj.Attributes.SetUserString("NPStandard", elbow.Standard);
            rhinoObj.Attributes.SetUserString("NPDiaThk", elbow.DiaThk);

            // Names ending in 15, 30, 60 or 75ELBOW override the degree from getRotatedXYPlane,
            // which gives only 45, 90 or the exact steel angle.
            if (elbow.Name.EndsWith("15ELBOW"))
                degree = "15";
            if (elbow.Name.EndsWith("30ELBOW"))
                degree = "30";
            if (elbow.Name.EndsWith("60ELBOW"))
                degree = "60";
            if (elbow.Name.EndsWith("75ELBOW"))
                degree = "75";

            rhinoObj.Attributes.SetUserString("NPType", degree + "' Elbow");

            rhinoObj.Attributes.SetUserString("NPConnType", getConnType(elbow.TypeCode));
            rhinoObj.Attributes.SetUserString("NPElbowType", elbow.Type);
            rhinoObj.Attributes.LayerIndex = elbow.LayerIndex;
            rhinoObj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
            rhinoObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromLayer;
            rhinoObj.CommitChanges();
        }

        /// <summary>
        /// Maps the record's elbow type code to a connection name; codes outside 1 to 4 give "Not
        /// Defined".
        /// </summary>
        private static string getConnType(int elbowType)
        {
            switch (elbowType)
            {
                case 1:
                    return "Welded";
                case 2:
                    return "Fusion Welded";
                case 3:
                    return "Pressed";
                case 4:
                    return "Bended";
                default:
                    return "Not Defined";
            }
        }

        /// <summary>
        /// Loads the pipe record for a layer name into the cache and returns whether it succeeded.
        /// When both outer diameter and wall thickness parse from the name, an exact numeric match
        /// is tried first, then a thickness text match; otherwise only the text match runs. BENDED
        /// names, the relaxed fallback and insulation follow the same rules as in GetDimMatOfPipe.
        /// </summary>
        internal static bool getPipeToCache(string layerName)
        {
            using (var db = new pipingEntities())
            {
                try
                {
                    // CommandTimeout is in seconds, so a query may run for up to two minutes.
                    db.Database.CommandTimeout = 120;

                    if (db.Database.Connection.State == ConnectionState.Closed)
                    {
                        csMethods.Delay();
                        db.Database.Connection.Open();
                    }

                    var (dimension, material, outerDiameter, wallThickness) = getSearchElementsFromLayername(layerName);
                    Pipe pipe;
                    if (!String.IsNullOrWhiteSpace(outerDiameter) && !String.IsNullOrWhiteSpace(wallThickness))
                    {
                        try
                        {
                            // A value that doesn't parse throws into the catch below, which uses
                            // the thickness text match instead.
                            var dbOuterDiameter = double.Parse(outerDiameter, CultureInfo.InvariantCulture);
                            var dbWallThk = double.Parse(wallThickness, CultureInfo.InvariantCulture);
                            pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                                r.OuterDiameter == dbOuterDiameter && r.Thickness == dbWallThk).OrderByDescending(x => x.ID).FirstOrDefault();
                            // The numeric match needs equal OuterDiameter and Thickness values,
                            // newest ID first; without one, the text match runs.
                            if (pipe == null)
                                pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                                (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))).OrderByDescending(x => x.ID).FirstOrDefault();
                        }
                        catch
                        {
                            pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                                (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))).OrderByDescending(x => x.ID).FirstOrDefault();
                        }
                    }
                    else
                        // look for default pipe in pipes
                        pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                            (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))
                            ).OrderByDescending(x => x.ID).FirstOrDefault();

                    // As in GetDimMatOfPipe, this replaces the result even when it finds nothing.
                    if (layerName.Contains("BENDED"))
                        pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension && r.LayerName.Contains(material) &&
                            (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))) &&
                            r.ConnTypeID == 10).OrderByDescending(x => x.ID).FirstOrDefault();

                    if (pipe == null)
                    {
                        pipe = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.Dimension.Name == dimension &&
                            r.LayerName.Contains(material)).OrderByDescending(x => x.ID).FirstOrDefault();

                        if (pipe == null)
                        {
                            // The user sees the layer name that failed, and nothing is cached.
                            csLogger.msgBox("Failed to find pipe with layer " + layerName + " in database!");
                            return false;
                        }
                    }


                    double insThckness = 0;

                    if (layerName.Contains("-Hot"))
                        insThckness = 9;
                    else if (layerName.Contains("-Chilled"))
                        insThckness = 19;
                    else if (layerName.Contains("-INS13"))
                        insThckness = 13;
                    else if (layerName.Contains("-INS"))
                        insThckness = Double.Parse(layerName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First(), System.Globalization.CultureInfo.InvariantCulture);

                    // Stored under the name passed in, which RebuildPipe and chamferPlyln give as
                    // the leaf layer name.
                    csCacheHandler.pipeCache.Add(layerName, new csPipe()
                    {
                        dimension = pipe.Dimension.Name,
                        material = pipe.HousingMaterial.Name,
                        outerDiameter = pipe.OuterDiameter,
                        insThckness = insThckness,
                        rad90 = pipe.Bend90Rad.Value,
                        rad45 = pipe.Bend45Rad.Value,
                        elbowType = pipe.ElbowType.Value,
                        connType = pipe.ConnectionType.Name,
                        standard = pipe.Standard,
                        PressureNominale = (pipe.PressureNominaleID == null) ? "PressureNotDefined" : pipe.PressureNominale.Name,
                        DiaThk = String.Format("{0}x{1}", pipe.OuterDiameter, pipe.Thickness)
                    });

                    return true;
                }
                catch (Exception)
                {
                    // Any exception from the queries or the cache add ends here with this message
                    // and a false result.
                    csLogger.log("CONNECTION TIMEOUT REACHED! PLEASE TRY AGAIN");
                    return false;
                }
            }
        }

        /// <summary>
        /// Removes middle points where three consecutive points stay within 0.1 of a line parallel
        /// to a world axis. It writes the result back to the curve and returns it. The first point
        /// is kept, and so is the last of two or more.
        /// </summary>
        private static Polyline SegInterPtControl(Guid id, Polyline pline)
        {
            var doc = RhinoDoc.ActiveDoc;
            var obj = doc.Objects.FindId(id);
            var plineCount = pline.Count;

            var segInterPts = new List<Point3d>();
            segInterPts.Add(pline[0]);
            // Each point is tested against its original neighbours, not the kept ones, so a long
            // straight run loses every inner point.
            for (int i = 1; i < plineCount; i++)
            {
                if (i - 1 >= plineCount)
                {
                    segInterPts.Add(pline[i]);
                    break;
                }
                else if (i + 1 >= plineCount)
                {
                    segInterPts.Add(pline[i]);
                    break;
                }

                var pt1 = pline[i - 1];
                var pt2 = pline[i];
                var pt3 = pline[i + 1];
                // Skips the middle point when all three points differ in only one axis, within 0.1
                // on the other two. For example, (0,0,0), (5,0,0), (10,0,0) drops (5,0,0).
                // Diagonal collinear points are kept.
                if (Math.Abs(pt1.X - pt3.X) < 0.1 && Math.Abs(pt1.Y - pt3.Y) < 0.1 && Math.Abs(pt1.X - pt2.X) < 0.1 && Math.Abs(pt1.Y - pt2.Y) < 0.1)
                    continue;
                if (Math.Abs(pt1.X - pt3.X) < 0.1 && Math.Abs(pt1.Z - pt3.Z) < 0.1 && Math.Abs(pt1.X - pt2.X) < 0.1 && Math.Abs(pt1.Z - pt2.Z) < 0.1)
                    continue;
                if (Math.Abs(pt1.Y - pt3.Y) < 0.1 && Math.Abs(pt1.Z - pt3.Z) < 0.1 && Math.Abs(pt1.Y - pt2.Y) < 0.1 && Math.Abs(pt1.Z - pt2.Z) < 0.1)
                    continue;
                segInterPts.Add(pline[i]);
            }
            // The curve in the document is replaced before chamfering or realigning, because
            // getSegments in those steps reads the curve by id.
            doc.Objects.Replace(id, new Polyline(segInterPts));
            return new Polyline(segInterPts);
        }

        /// <summary>
        /// Chamfers the polyline only when the curve's full layer path contains the name of one of
        /// this company's chamfer systems; otherwise it returns the polyline unchanged. The system
        /// list is read from the database once and then served from the cache until ClearCache.
        /// </summary>
        internal static Polyline doChamferControl(Guid id, Polyline pline)
        {
            csLogger.log("Chamfer system control");
            if (!csCacheHandler.chamfersRead)
            {
                csLogger.log("Getting chamfer system list from database");
                // open db
                using (var db = new pipingEntities())
                {
                    csCacheHandler.chamfersRead = true;
                    csCacheHandler.chamferLayers = db.ChamferSystem.Where(r => r.CompanyID == csDbConfig.companyCodeID).Select(r => r.PipeSystem.Name).ToList();
                }
            }
            else
                csLogger.log("Getting chamfer system list from cache");

            var doc = RhinoDoc.ActiveDoc;
            var obj = doc.Objects.FindId(id);

            // A substring test on the full path, so any level of the layer tree can carry the
            // system name.
            var fullpath = doc.Layers[obj.Attributes.LayerIndex].FullPath;
            bool toBeChamfered = false;
            foreach (var chamferLayerName in csCacheHandler.chamferLayers)
                if (fullpath.Contains(chamferLayerName))
                    toBeChamfered = true;

            Polyline plyln;
            if (toBeChamfered)
                plyln = chamferPlyln(id, pline);
            else
                plyln = pline;

            return plyln;
        }

        /// <summary>
        /// Realigns the curve's segments to the 45° grid from the last to the first (FixEndToEnd) and writes the
        /// result back to the document. A three-segment curve whose end segments don't meet (or meet with both
        /// corners off the grid) and whose result is still off the grid falls back to its previous polyline.
        /// </summary>
        private static Polyline do45Control(Guid id, Polyline pline, Polyline prePline)
        {
            // The segments come from the curve in the document, which SegInterPtControl has
            // already replaced, not from the pline argument.
            var segments = getSegments(id);
            var alignedSegments = new List<Curve>();
            Curve changeNextSegWith = null;
            // changeNextSegWith starts null, so the last segment is taken as it is.
            FixEndToEnd(segments, ref alignedSegments, ref changeNextSegWith);
            // The aligned segments come from the last to the first; joined from the first, the curve keeps its direction.
            alignedSegments.Reverse();
            // Only the first joined curve is converted back to a polyline.
            Curve.JoinCurves(alignedSegments, 0.1)[0].TryGetPolyline(out Polyline resPline);
            if (!EndSegsIntersects(segments) && Is3Seg45ConnFailedPline(resPline))
                resPline = prePline ?? pline;
            // The chosen polyline is written back to the curve, so the document matches the
            // geometry built from it.
            RhinoDoc.ActiveDoc.Objects.Replace(id, resPline);
            return resPline;
        }

        /// <summary>
        /// Cuts right-angle corners of the curve with Cmd90to45.editPipe, repeating passes until
        /// one changes nothing. Corners more than 1° off the 0°/90°/180° grid are left alone, and
        /// so are corners with a segment shorter than R + 1. Each cut uses a circle of radius z
        /// sized from the elbow data and R, and the curve editPipe returns is the one read on the
        /// next pass.
        /// </summary>
        private static Polyline chamferPlyln(Guid id, Polyline pline)
        {
            var doc = RhinoDoc.ActiveDoc;
            var obj = doc.Objects.FindId(id);
            if (obj == null)
                return pline;

            // find all segments
            var segments = getSegments(id);
            // A single segment has no corner to cut.
            if (segments.Count() < 2) return pline;

            var mainCurv = new ObjRef(id).Curve();

            // R serves as the length margin (segments need at least R + 1) and as a term in z.
            var R = 10;

            var goodPolyLine = new List<Curve>();

            int shortSegFailCounter = 0;
            // The loop ends only after a pass in which no corner was edited.
            while (true)
            {
                // Segments are read again from mainCurv on each pass, since editPipe replaces
                // mainCurv.
                segments = mainCurv.DuplicateSegments();
                bool lastRound = true;

                for (int i = 0; i < segments.Length - 1; i++)
                {
                    var recentSegment = segments[i];
                    var angle = Vector3d.VectorAngle(new Line(recentSegment.PointAtStart, recentSegment.PointAtEnd).Direction,
                                                        new Line(segments[i + 1].PointAtStart, segments[i + 1].PointAtEnd).Direction);

                    // A remainder modulo 90° between 1° and 89° means the corner is off the
                    // right-angle grid and is skipped. Only corners within 1° of 0°, 90° or 180°
                    // go on.
                    if ((Math.PI / 180) < angle % (Math.PI / 2) && angle % (Math.PI / 2) < (89 * Math.PI / 180))
                        continue;

                    // shortSegFailCounter counts the corners skipped for short segments.
                    if (!segLengthsAreValid(recentSegment, segments[i + 1], R))
                    {
                        shortSegFailCounter++;
                        continue;
                    }


                    // The corner point is the first intersection of the two segments within 0.1.
                    var pt_bff = Intersection.CurveCurve(recentSegment, segments[i + 1], 0.1, 0.1)[0].PointA;

                    var segments_of_bff = new Dictionary<Curve, double>();
                    foreach (var segment in segments)
                    {
                        segment.ClosestPoint(pt_bff, out double segmentClosestParam);
                        double dist = segment.PointAt(segmentClosestParam).DistanceTo(pt_bff);
                        segments_of_bff.Add(segment, dist);
                    }

                    // c1 and c2 are the two segments of the whole curve nearest the corner point.
                    var c1 = segments_of_bff.OrderBy(r => r.Value).First().Key;
                    var c2 = segments_of_bff.OrderBy(r => r.Value).ElementAt(1).Key;

                    var ptsOfBff = Intersection.CurveCurve(c1, c2, 0.1, 0.1)[0].PointA;

                    var layerName = RhinoDoc.ActiveDoc.Layers[new ObjRef(id).Object().Attributes.LayerIndex].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);
                    var layerNameStr = layerName.Last();

                    double outerDiameter, turnRad;
                    int elbowType;
                    // Cable trays and channels take their size from the second underscore part of
                    // the leaf layer: "..._200x60" gives the smaller number, 60, used as both size
                    // and turn radius, with elbow type 1.
                    if (layerNameStr.Contains("CHANNEL") || layerNameStr.Contains("CABLETRAY"))
                    {
                        var seperateLayerName = layerNameStr.Split("_".ToArray())[1].Split("x".ToArray());
                        elbowType = 1;
                        outerDiameter = seperateLayerName.Select(r => Convert.ToDouble(r)).OrderBy(r => r).FirstOrDefault();
                        turnRad = outerDiameter;
                    }
                    else
                    {
                        // A pipe layer that isn't cached and can't be loaded leaves this corner
                        // unchanged.
                        if (!csCacheHandler.pipeCache.ContainsKey(layerNameStr) && !getPipeToCache(layerNameStr))
                            continue;

                        var pipeRec = csCacheHandler.pipeCache[layerNameStr];
                        // Here outerDiameter holds the radius with insulation, for example 60.3 /
                        // 2 + 9 = 39.15, and that is what getExtLineLength receives.
                        outerDiameter = pipeRec.outerDiameter / 2 + pipeRec.insThckness;
                        turnRad = pipeRec.rad90;
                        elbowType = pipeRec.elbowType;
                    }

                    // z adds two extension lengths, two under-arc lengths from
                    // Cmd90to45.getUnderArcLen and R, then divides by √2. With an extension of 20
                    // and an under-arc of 5: (40 + 10 + 10) / 1.414 ≈ 42.4.
                    double z = ((csElbowHandler.getExtLineLength(elbowType, outerDiameter) * 2) + (2 * Cmd90to45.getUnderArcLen(turnRad, 0.1)) + R) / Math.Sqrt(2);

                    // The circle lies in the plane through the corner that is spanned by the two
                    // segments' start tangents.
                    var arc = new Circle(new Plane(ptsOfBff, c1.TangentAtStart,
                        c2.TangentAtStart), z);

                    mainCurv = Cmd90to45.editPipe(segments_of_bff, c1, c2, arc, 0.1, ptsOfBff, Guid.Empty, layerNameStr);
                    lastRound = false;
                }
                if (lastRound == true)
                {
                    break;
                }
            }


            // The curve from editPipe is read as a PolylineCurve, and its points are copied into a
            // new Polyline.
            var plcurve = mainCurv as PolylineCurve;
            var pointCoordinateList = new Polyline();
            for (int i = 0; i < plcurve.PointCount; i++)
            {
                pointCoordinateList.Add(plcurve.Point(i));
            }
            return pointCoordinateList;
        }

        ///<summary>
        ///  Aligns to segments if passes all control
        /// </summary>
        /// <param name="segments">Array of segments</param>
        /// <param name="i">Loop index</param>
        /// <param name="alignedSegments">output #1: Segments already aligned</param>
        /// <param name="changeNextSegWith">output #2: After alignment, next segment will be replaced with aligned line</param>
        /// <returns></returns>
        private static (Curve, List<Curve>, int) segmentChamferProcess(Curve[] segments, int i, List<Curve> alignedSegments, Curve changeNextSegWith, int R, int shortSegFailCounter)
        {
            // Needs i of at least 1, since segment i is compared with segment i-1. Off-grid
            // corners and short segments keep the segment as it is. Otherwise getCornerSegments
            // cuts the corner: the trimmed earlier segment is returned to stand in on the next
            // call, and the cut segment and the corner line are appended.
            var recentSegment = segments[i];
            if (changeNextSegWith != null)
                recentSegment = changeNextSegWith;

            changeNextSegWith = null;

            var angle = Vector3d.VectorAngle(new Line(recentSegment.PointAtStart, recentSegment.PointAtEnd).Direction,
                                                new Line(segments[i - 1].PointAtStart, segments[i - 1].PointAtEnd).Direction);

            // Same 1° to 89° test as in chamferPlyln.
            if ((Math.PI / 180) < angle % (Math.PI / 2) && angle % (Math.PI / 2) < (89 * Math.PI / 180))
            {
                alignedSegments.Add(recentSegment);
                return (changeNextSegWith, alignedSegments, shortSegFailCounter);
            }


            if (!segLengthsAreValid(recentSegment, segments[i - 1], R))
            {
                shortSegFailCounter++;
                alignedSegments.Add(recentSegment);
                return (changeNextSegWith, alignedSegments, shortSegFailCounter);
            }

            var (modifiedSegment, cutSegment, newSegment) = getCornerSegments(recentSegment, segments[i - 1], R);

            changeNextSegWith = modifiedSegment;
            alignedSegments.Add(cutSegment);
            alignedSegments.Add(newSegment);

            return (changeNextSegWith, alignedSegments, shortSegFailCounter);
        }

        /// <summary>
        /// Returns the segments of the curve given by obj or by id. A PolylineCurve or PolyCurve is
        /// split into its segments. Any other curve, or one that yields no segments, comes back as
        /// a one-element array holding the whole curve. When obj is passed, its own id replaces id.
        /// </summary>
        internal static Curve[] getSegments(Guid id, RhinoObject obj = null)
        {
            PolylineCurve mainCurve;
            PolyCurve plyCurve;
            if (obj != null)
            {
                mainCurve = obj.Geometry as PolylineCurve;
                plyCurve = obj.Geometry as PolyCurve;
                id = obj.Id;
            }
            else
            {
                mainCurve = new NRhinoCommon.DocObjects.ObjRef(id).Object().Geometry as PolylineCurve;
                plyCurve = new NRhinoCommon.DocObjects.ObjRef(id).Object().Geometry as PolyCurve;
            }

            Curve[] segments = null;
            if (mainCurve != null) segments = mainCurve.DuplicateSegments();
            else if (plyCurve != null) segments = plyCurve.DuplicateSegments();
            if (segments == null)
                segments = new Curve[] { new NRhinoCommon.DocObjects.ObjRef(id).Object().Geometry as Curve };
            if (segments.Count() == 0)
                segments = new Curve[] { new NRhinoCommon.DocObjects.ObjRef(id).Object().Geometry as Curve };
            return segments;
        }

        ///<summary>
        /// Creates line at corner
        ///</summary>
        ///<param name="recentSegment">Segment at last iteration</param>
        ///<param name="nextSegment">Segment at next iteration (in this case, reverse order is returned)</param>
        ///<returns> 
        /// Modified segment (White)(shorter by R)
        /// <br> New Line <br/>
        /// This two segment must be correlated
        /// </returns>
        private static (Curve, Curve, Curve) getCornerSegments(Curve recentSegment, Curve nextSegment, int R)
        {
            // Example with R 10, a recentSegment 100 long and a nextSegment 50 long: pt1 lies 10
            // along recentSegment, which keeps its part from pt1 on. pt2 lies 40 along
            // nextSegment, which keeps its part up to pt2. The new line joins pt1 and pt2. Both
            // segments must be longer than R, which segLengthsAreValid ensures.
            var lenx = recentSegment.GetLength();
            var leny = nextSegment.GetLength();

            var pt1 = recentSegment.PointAtLength(R);
            recentSegment.ClosestPoint(pt1, out double recentParam);
            var segment1 = recentSegment.Split(recentParam)[1];

            var pt2 = nextSegment.PointAtLength(leny - R);

            nextSegment.ClosestPoint(pt2, out double nextParam);
            nextSegment = nextSegment.Split(nextParam)[0];

            Curve lineSegment = new Line(pt1, pt2).ToNurbsCurve();

            return (nextSegment, segment1, lineSegment);
        }

        /// <summary>
        /// Both segments must be at least R + 1 long, which is 11 for R 10.
        /// </summary>
        private static bool segLengthsAreValid(Curve recentSegment, Curve nextSegment, int R)
        {
            /** Segment length control **/
            if (recentSegment.GetLength() < R + 1)
                return false;
            if (nextSegment.GetLength() < R + 1)
                return false;

            return true;
        }

        ///<summary>Returns rotated XY plane</summary>
        ///<param name="acir">Angle that rotate by</param>
        ///<param name="is45">Is 45 degree connection unchecked</param>
        ///<param name="isSteel">Is connection type welded or bended</param>
        ///<returns> 
        /// rotxyplane (Rotated XY Plane)
        /// degree (Is 90 degree halved?)
        ///</returns>
        private static (Plane, string) getRotatedXYPlane(double acir, bool is45, bool isSteel)
        {
            // Steel elbows are placed unrotated and named by the exact angle in whole degrees.
            // Snapped elbows other than 90° also stay unrotated, because acir is set to 45° and
            // the turn is -45° + 45° = 0. A 90° elbow rotates about Z by 90° less the corner
            // angle, so an 85° corner gives 5°.
            Plane rotxyplane = Plane.WorldXY;
            string degree = "90";

            if (isSteel)
            {
                double a = acir * (180 / Math.PI);
                degree = Convert.ToInt32(a).ToString();
            }
            else
            {
                if (is45)
                {
                    acir = 45 * (Math.PI / 180);
                    rotxyplane.Rotate(-acir + (45 * (Math.PI / 180)), rotxyplane.Normal);
                    degree = "45";
                }
                else rotxyplane.Rotate(-acir + (90 * (Math.PI / 180)), rotxyplane.Normal);
            }

            return (rotxyplane, degree);
        }

        ///<summary>Cleans polyline and replaces curve with given cached polyline</summary>
        /// <param name="prePline">Cached Polyline</param>
        /// <param name="id">Guid of the curve</param>
        private static void undoMovement(Polyline prePline, Guid id, string layerName, int layerIndex)
        {
            // Both branches clean the pipe geometry through csEventHandler.cleanPipe and throw.
            // With a cached polyline, the curve is also put back to it after cleaning.
            var doc = RhinoDoc.ActiveDoc;
            if (prePline == null)
            {
                csEventHandler.cleanPipe(id.ToString(), doc);
                csLogger.log("POLYLINE HAS TOO SHORT SEGMENTS!");
                throw new Exception();
            }

            csLogger.log("POLYLINE HAS TOO SHORT SEGMENTS! UNDOING MOVEMENT");
            csEventHandler.cleanPipe(id.ToString(), doc);
            doc.Objects.Replace(id, prePline);
            throw new Exception();
        }

        /// <summary>
        /// Applies only to three-segment curves; any other count returns true. The first and last
        /// segments are stretched 100000 past both ends along their start tangent and intersected.
        /// No intersection returns false. So does one where both end segments meet the middle
        /// segment more than 1° away from every multiple of 45°.
        /// </summary>
        private static bool EndSegsIntersects(Curve[] segments)
        {
            if (segments.Count() != 3)
                return true;

            var seg1 = new Line(new Point3d(segments[0].PointAtStart + (Point3d)(segments[0].TangentAtStart * 100000)), new Point3d(segments[0].PointAtEnd - (Point3d)(segments[0].TangentAtStart * 100000))).ToNurbsCurve();
            var seg2 = new Line(new Point3d(segments[2].PointAtStart + (Point3d)(segments[2].TangentAtStart * 100000)), new Point3d(segments[2].PointAtEnd - (Point3d)(segments[2].TangentAtStart * 100000))).ToNurbsCurve();

            var eip = Intersection.CurveCurve(seg1, seg2, 0.1, 0.1);
            if (eip == null)
                return false;
            if (eip.Count == 0)
                return false;

            var angle1 = Vector3d.VectorAngle(seg1.TangentAtEnd, segments[1].TangentAtEnd);
            var angle2 = Vector3d.VectorAngle(seg2.TangentAtEnd, segments[1].TangentAtEnd);

            // Only the remainder modulo 45° is tested, so a reversed direction gives the same
            // answer.
            if ((Math.PI / 180) < Math.Abs(angle1) % (Math.PI / 4) && Math.Abs(angle1) % (Math.PI / 4) < (44 * Math.PI / 180)
                && (Math.PI / 180) < Math.Abs(angle2) % (Math.PI / 4) && Math.Abs(angle2) % (Math.PI / 4) < (44 * Math.PI / 180))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks a four-point polyline, that is three segments, for a corner more than 1° off
        /// every multiple of 45°. Null or any other point count returns false. The corners at
        /// vertex 2 and then vertex 1 are tested.
        /// </summary>
        internal static bool Is3Seg45ConnFailedPline(Polyline resPline)
        {
            if (resPline == null)
                return false;
            if (resPline.Count() != 4)
                return false;

            int index = resPline.Count() - 1;
            while (index > 1)
            {
                var seg = new Line(resPline[index], resPline[index - 1]);
                var angle = Vector3d.VectorAngle(seg.Direction, new Line(resPline[index - 1], resPline[index - 2]).Direction);

                if ((Math.PI / 180) < Math.Abs(angle) % (Math.PI / 4) && Math.Abs(angle) % (Math.PI / 4) < (44 * Math.PI / 180))
                    return true;

                index--;
            }
            return false;
        }

        /// <summary>
        /// Walks the segments from the last to the first, pairing each with the one before it. A
        /// corner on the 45° grid keeps its segment. An off-grid corner is realigned by
        /// getAlignedSegment, which returns a replacement for the earlier segment, used as the
        /// current segment on the next step, and the realigned current segment. The first segment,
        /// or its replacement, is appended last, so alignedSegments comes out in reverse order.
        /// </summary>
        internal static void FixEndToEnd(Curve[] segments, ref List<Curve> alignedSegments, ref Curve changeNextSegWith)
        {
            int j = segments.Count() - 1;
            while (j > 0)
            {
                var recentSegment = segments[j];
                if (changeNextSegWith != null)
                    recentSegment = changeNextSegWith;

                changeNextSegWith = null;

                var angle = Vector3d.VectorAngle(new Line(recentSegment.PointAtStart, recentSegment.PointAtEnd).Direction,
                                                    new Line(segments[j - 1].PointAtStart, segments[j - 1].PointAtEnd).Direction);

                // Segments already on the 45° grid, within 1°, are kept. Others are realigned
                // towards the nearest turn of 45°, 90° and 135°. getAlignedSegment measures the
                // angle between the two legs at the corner, which is 180° less the turn.
                if (!((Math.PI / 180) < Math.Abs(angle) % (Math.PI / 4) && Math.Abs(angle) % (Math.PI / 4) < (44 * Math.PI / 180)))
                {
                    alignedSegments.Add(recentSegment);
                }
                else
                {
                    // Example: a 50° angle between the segment directions snaps to 45° in
                    // angleCloserTo, so goalAngle is 135° between the legs.
                    double goalAngle = Math.PI - angleCloserTo(Math.Abs(angle));
                    csLogger.log("Goal angle is " + goalAngle.ToString());

                    // toPt is the corner shared with the earlier segment, and fromPt is that
                    // segment's far end.
                    var (fromPt, toPt) = getNewSegmentInitials(recentSegment, segments[j - 1]);
                    var (moveDir, compareDir) = findMoveDirection(angle, goalAngle, fromPt, toPt, recentSegment);
                    var (segmentfromptbff, segmentfromptcff) = getAlignedSegment(fromPt, toPt, moveDir, goalAngle, angle, recentSegment, compareDir, null);

                    changeNextSegWith = segmentfromptbff;

                    if (!alignedSegments.Contains(segmentfromptcff))
                        alignedSegments.Add(segmentfromptcff);
                }
                
                j--;
            }

            if (changeNextSegWith != null)
            {
                if (!alignedSegments.Contains(changeNextSegWith))
                    alignedSegments.Add(changeNextSegWith);
            }
            else
            {
                if (!alignedSegments.Contains(segments[0]))
                    alignedSegments.Add(segments[0]);
            }
        }

        ///<summary>Checks does user want to preserve 45 degrees</summary>
        /// <param name="id">Guid of the object</param>
        internal static bool controlPreserveStates(Guid id)
        {
            // Reads the user settings to decide whether a moved curve is kept on the 45° grid.
            // Trays and channels follow preserve45OnTrays, Welded and Bended pipes
            // preserve45OnWldPipes, and other pipes preserveNotWldPipes. A tray with that setting
            // off goes on to the connection type tests.
            var objAttrs = new ObjRef(id).Object().Attributes;

            var connType = objAttrs.GetUserString("NPConnType");
            var type = objAttrs.GetUserString("NPType");

            if ((type == "CHANNEL" || type == "CABLETRAY") && Properties.Settings.Default.preserve45OnTrays)
                return true;

            // The connection type falls back to the ConnType key; a curve with neither key returns
            // false.
            if (connType == null)
                connType = objAttrs.GetUserString("ConnType");
            if (connType == null)
                return false;

            if (connType == "Welded" || connType == "Bended")
            {
                if (Properties.Settings.Default.preserve45OnWldPipes)
                    return true;
                else
                    return false;
            }
            else
            {
                if (Properties.Settings.Default.preserveNotWldPipes)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Moves the corner between the earlier segment, fromPt to toPt, and recentSegment so the
        /// angle there becomes goalAngle. The earlier segment is turned about fromPt by the missing
        /// angle, and the new corner is where it meets the line of recentSegment. Returns the new
        /// earlier segment (fromPt to the new corner) and the new recent segment (its far end to
        /// the new corner). When previousSeg is given and off the grid, the turn is made about the
        /// far end of recentSegment instead.
        /// </summary>
        internal static (Curve, Curve) getAlignedSegment(Point3d fromPt, Point3d toPt, Vector3d moveDir, double goalAngle, double angle, Curve recentSegment, Vector3d compareDir, Curve previousSeg = null)
        {
            var tol = 0.1;
            double extraAngle = goalAngle - angle;

            // ptbff is the end of recentSegment away from the corner.
            var ptbff = new Point3d();
            if (recentSegment.PointAtEnd.DistanceTo(toPt) < tol)
                ptbff = recentSegment.PointAtStart;
            else
                ptbff = recentSegment.PointAtEnd;

            var ptcff = new Point3d(toPt);
            ptcff.Transform(Transform.Translation(moveDir / moveDir.Length));

            var toptcff = new Line(fromPt, toPt);
            var toptcff2 = new Line(fromPt, toPt);

            var line = new Line(ptbff, toPt);

            // The angle is measured again from the points, in the plane through fromPt, ptbff and
            // toPt, and folded into 0 to π. extraAngle is then the goal less the actual corner
            // angle: legs at 130° with a goal of 135° give 5°.
            angle = Vector3d.VectorAngle(-line.Direction, -toptcff.Direction, new Plane(fromPt, ptbff, toPt));
            angle = angle > Math.PI ? 2 * Math.PI - angle : angle;
            extraAngle = goalAngle - angle;

            // Collinear points give an invalid plane; the segment's midpoint is then used instead
            // of ptbff to define it.
            var pln = new Plane(fromPt, ptbff, toPt);
            if (!pln.IsValid)
            {
                pln = new Plane(fromPt, toPt, recentSegment.PointAtNormalizedLength(0.5));
            }

            // pln2 has the opposite normal, so tran2 turns the other way.
            var pln2 = new Plane(pln);
            pln2.Flip();

            var tran = Transform.Rotation(extraAngle, pln.Normal, fromPt);
            var tran2 = Transform.Rotation(extraAngle, pln2.Normal, fromPt);

            bool toptcffbool = toptcff.Transform(tran);
            bool toptcffbool2 = toptcff2.Transform(tran2);

            Point3d bt, bt2;
            if (fromPt.DistanceTo(toptcff.From) < tol)
            {
                bt2 = toptcff.From;
                bt = toptcff.To;
            }
            else
            {
                bt2 = toptcff.To;
                bt = toptcff.From;
            }

            // The first rotation is accepted when the angle it makes with recentSegment's line is
            // close enough to the goal. Otherwise the opposite rotation is used without a second
            // check.
            angle = Vector3d.VectorAngle(-line.Direction, bt2 - bt, new Plane(fromPt, ptbff, toPt));
            angle = angle > Math.PI ? 2 * Math.PI - angle : angle;
            if (Math.Abs(angle - goalAngle) < 0.01745) // ise +/- 1 dereceden az
            {
                Rhino.Geometry.Intersect.Intersection.LineLine(line, toptcff, out double a, out _);
                ptcff = line.PointAt(a);
            }
            else
            {
                Rhino.Geometry.Intersect.Intersection.LineLine(line, toptcff2, out double a, out _);
                ptcff = line.PointAt(a);
            }

            // FixEndToEnd passes null, so this branch isn't taken there.
            if (previousSeg != null)
            {
                double ang = Vector3d.VectorAngle(previousSeg.TangentAtEnd, new Line(ptbff, toPt).Direction);
                if ((Math.PI / 180) < Math.Abs(ang) % (Math.PI / 4) && Math.Abs(ang) % (Math.PI / 4) < (44 * Math.PI / 180))
                {
                    ptcff = new Point3d(toPt);
                    ptcff.Transform(Transform.Translation(moveDir / moveDir.Length));

                    var ptbfflinear = new Line(fromPt, toPt);

                    var toptcfflinear = new Line(ptbff, toPt);
                    var toptcfflinear2 = new Line(ptbff, toPt);

                    pln = new Plane(ptbff, toPt, ptcff);
                    if (!pln.IsValid)
                    {
                        pln = new Plane(fromPt, toPt, recentSegment.PointAtNormalizedLength(0.5));
                    }

                    pln2 = new Plane(pln);
                    pln2.Flip();

                    tran = Transform.Rotation(extraAngle, pln.Normal, ptbff);
                    tran2 = Transform.Rotation(extraAngle, pln2.Normal, ptbff);

                    toptcffbool = toptcfflinear.Transform(tran);
                    toptcffbool2 = toptcfflinear2.Transform(tran2);

                    angle = Vector3d.VectorAngle(toptcfflinear.Direction, ptbfflinear.Direction);
                    if (Math.Abs(angle - goalAngle) < 0.01745 || Math.Abs(angle - (Math.PI - goalAngle)) < 0.01745)
                    {
                        Rhino.Geometry.Intersect.Intersection.LineLine(toptcfflinear, ptbfflinear, out double a, out _);
                        ptcff = toptcfflinear.PointAt(a);
                    }
                    else
                    {
                        Rhino.Geometry.Intersect.Intersection.LineLine(toptcfflinear2, ptbfflinear, out double a, out _);
                        ptcff = toptcfflinear2.PointAt(a);
                    }
                }
            }

            // Both results are NURBS lines meeting at the new corner ptcff.
            var segmentfromptbff = new Line(fromPt, ptcff).ToNurbsCurve();
            var segmentfromptcff = new Line(ptbff, ptcff).ToNurbsCurve();
            return (segmentfromptbff, segmentfromptcff);
        }

        /// <summary>
        /// Returns the direction in which to move the corner, and the chord of curve as compareDir.
        /// moveDir is the chord itself when it runs along a world axis, with two components under
        /// 0.1 model units; otherwise it is the direction from fromPt to toPt. A one-unit step of
        /// toPt along moveDir is tested: if it takes the angle at the corner further from 135°,
        /// moveDir is returned, otherwise its negation.
        /// </summary>
        internal static (Vector3d, Vector3d) findMoveDirection(double angle, double goalAngle, Point3d fromPt, Point3d toPt, Curve curve)
        {
            double dirdiff = 0.1;

            Vector3d moveDir = new Vector3d();
            Vector3d compareDir = new Vector3d();

            Vector3d lineDir = new Line(curve.PointAtStart, curve.PointAtEnd).Direction;
            compareDir = lineDir;

            var vectorFrompttoPt = new Line(fromPt, toPt).Direction;


            if ((Math.Abs(lineDir.X) < dirdiff && Math.Abs(lineDir.Y) < dirdiff) ||
                (Math.Abs(lineDir.Y) < dirdiff && Math.Abs(lineDir.Z) < dirdiff) ||
                (Math.Abs(lineDir.X) < dirdiff && Math.Abs(lineDir.Z) < dirdiff))
            {
                moveDir = lineDir;
            }
            else
            {
                moveDir = vectorFrompttoPt;
            }

            var ptfromcurvetoptTranslated = new Point3d(toPt);
            var ptfromcurvetoptTranslated2 = new Point3d(toPt);
            var fromcurvetoptPtTest = new Point3d();
            if (curve.PointAtEnd.DistanceTo(toPt) < dirdiff)
                fromcurvetoptPtTest = curve.PointAtStart;
            else
                fromcurvetoptPtTest = curve.PointAtEnd;
            ptfromcurvetoptTranslated.Transform(Transform.Translation(moveDir / moveDir.Length));
            ptfromcurvetoptTranslated2.Transform(Transform.Translation(-moveDir / moveDir.Length));


            var angledontrotate = Vector3d.VectorAngle(new Line(fromPt, ptfromcurvetoptTranslated).Direction, -new Line(fromcurvetoptPtTest, ptfromcurvetoptTranslated).Direction);
            var angledontrotate2 = Vector3d.VectorAngle(new Line(fromPt, ptfromcurvetoptTranslated2).Direction, -new Line(fromcurvetoptPtTest, ptfromcurvetoptTranslated2).Direction);

            // randomPt is the end of curve farther from toPt; the angle at the corner is measured
            // between fromPt and this point.
            var randomPt = curve.PointAtStart.DistanceTo(toPt) > curve.PointAtEnd.DistanceTo(toPt) ? curve.PointAtStart : curve.PointAtEnd;
            var reqAngleTN = Vector3d.VectorAngle(fromPt - toPt, randomPt - toPt) * 180 / Math.PI;
            var reqAngleTN2 = Vector3d.VectorAngle(fromPt - ptfromcurvetoptTranslated, randomPt - ptfromcurvetoptTranslated) * 180 / Math.PI;
            var durum1 = false;
            if (Math.Abs(reqAngleTN2 - 135) > Math.Abs(reqAngleTN - 135)) durum1 = true;
            if (durum1)
                return (moveDir, compareDir);
            else
                return (-moveDir, compareDir);
        }

        /// <summary>
        /// Orders curve2's ends so that the second point is where it meets curve1: when curve2
        /// starts at the intersection, (end, start) is returned. The curves must intersect within
        /// 0.1, because the first intersection event is read.
        /// </summary>
        internal static (Point3d, Point3d) getNewSegmentInitials(Curve curve1, Curve curve2)
        {
            var tol = 0.1;
            var crvisect = Intersection.CurveCurve(curve2, curve1, tol, tol);
            if (curve2.PointAtStart.DistanceTo(crvisect[0].PointA) < tol)
                return (curve2.PointAtEnd, curve2.PointAtStart);
            else
                return (curve2.PointAtStart, curve2.PointAtEnd);
        }

        /// Returns closest angle to "Angle" (45 or 90) and returns it
        internal static double angleCloserTo(double angle)
        {
            // Examples: 70° and 110° are within 22.5° of 90° and give 90°. 115° is 20° from 135°
            // and 70° from 45°, so it gives 135°, and 10° gives 45°.
            if (Math.Abs(Math.PI / 2 - angle) < Math.PI / 8)
                return Math.PI / 2;
            else
            {
                if (Math.Abs(3 * Math.PI / 4 - angle) < Math.Abs(Math.PI / 4 - angle))
                    return 3 * Math.PI / 4;
                else
                    return Math.PI / 4;
            }
        }

        /// <summary>
        /// Looks for pipe curves touching either end of this pipe and places a reducer with
        /// CmdAddReducer.PlaceReducer, larger nominal size first. A curve counts as a pipe when it
        /// has NPDimension or CAP. When either dimension starts with ID, the method returns at once
        /// and skips every later curve.
        /// </summary>
        private static void checkReducePts(Polyline pline, int layerIndex, Guid id)
        {
            var doc = RhinoDoc.ActiveDoc;
            var tolerance = 0.1;

            var objects = doc.Objects.FindByObjectType(ObjectType.Curve);
            var pipeFirstPt = pline[0];
            var pipeLastPt = pline[pline.Count - 1];


            foreach (var rhinoObj in objects)
            {
                var dimension = rhinoObj.Attributes.GetUserString("NPDimension");
                if (dimension == null)
                    dimension = rhinoObj.Attributes.GetUserString("CAP");
                if (dimension == null)
                    // it must not be a pipe
                    continue;

                // dont compare itself
                if (rhinoObj.Id == id)
                    continue;

                var curve = rhinoObj.Geometry as Curve;
                // Only end points are compared, within 0.1.
                if (curve.PointAtStart.DistanceTo(pipeFirstPt) < tolerance ||
                    curve.PointAtEnd.DistanceTo(pipeFirstPt) < tolerance ||
                    curve.PointAtStart.DistanceTo(pipeLastPt) < tolerance ||
                    curve.PointAtEnd.DistanceTo(pipeLastPt) < tolerance)
                {
                    // segment pipe lines intersect

                    var dimension1 = rhinoObj.Attributes.GetUserString("NPDimension");
                    if (dimension1 == null)
                        dimension1 = rhinoObj.Attributes.GetUserString("CAP");
                    var dimension2 = new ObjRef(id).Object().Attributes.GetUserString("NPDimension");
                    if (dimension2 == null)
                        dimension2 = new ObjRef(id).Object().Attributes.GetUserString("CAP");

                    double dn1 = -1, dn2 = -1;
                    if (dimension1.StartsWith("ID") || dimension2.StartsWith("ID"))
                        return;

                    // Strips size markers and separators before parsing. "DN100" becomes 100, and
                    // "1/2\"" becomes 0.5. Stripping "D" also removes the D of "DN", so both forms
                    // give the same digits.
                    if (dimension2.Contains("DN") || dimension2.Contains("D") || dimension2.Contains("Ø") || dimension2.Contains("\""))
                        dn2 = parseNominalSize(dimension2);
                    if (dimension1.Contains("DN") || dimension1.Contains("D") || dimension1.Contains("Ø") || dimension1.Contains("\""))
                        dn1 = parseNominalSize(dimension1);

                    // Example: DN100 against DN80 gives 100 > 80, so the touching curve is passed
                    // first. Equal sizes, or a dimension without any marker (left at -1), take the
                    // other branch with this pipe first.
                    if (dn1 > dn2)
                        CmdAddReducer.PlaceReducer(new ObjRef(rhinoObj.Id), new ObjRef(id), doc);
                    else
                        CmdAddReducer.PlaceReducer(new ObjRef(id), new ObjRef(rhinoObj.Id), doc);
                }
            }
        }

        /// <summary>
        /// Fractions go through ParseImperialInchString. Other values lose any hyphens and are
        /// parsed with invariant culture, so "Ø20" gives 20.
        /// </summary>
        private static double parseNominalSize(string dimension)
        {
            var size = dimension.Replace("DN", "").Replace("D", "").Replace("Ø", "").Replace("\"", "");
            return size.Contains("/") ? size.ParseImperialInchString() : Convert.ToDouble(size.Replace("-", ""), CultureInfo.InvariantCulture);
        }

        ///<param name="pts">Startpoint and Endpoint of fillets</param>
        ///<param name="pline">Polyline</param>
        ///<param name="layerName">Also, it is not fixed. This method should be placed after building all fillets</param>
        ///<param name="id">Guid of curve</param>
        private static void checkTee(List<Point3d> pts, Polyline pline, string layerName, int layerIndex, Guid id) 
        {
            // Places a tee or yee wherever an end of this pipe lies on another curve away from
            // that curve's ends, checking every other curve in the document against both ends.
            var doc = RhinoDoc.ActiveDoc;
            double tolerance = 0.1;

            var objects = doc.Objects.FindByObjectType(ObjectType.Curve);
            foreach (var rhinoObj in objects)
            {
                foreach (var pt in pts)
                {
                    if (rhinoObj.Id == id) // dont compare itself
                        continue;

                    Curve curve = rhinoObj.Geometry as Curve;
                    curve.ClosestPoint(pt, out double cpToPtParam);

                    // Convert.ToInt32 rounds the distances to whole units before they are compared
                    // with 0.1. The end must therefore lie within about half a unit of the curve,
                    // and the closest point must be more than about half a unit from both curve
                    // ends.
                    if (Convert.ToInt32(pt.DistanceTo(curve.PointAt(cpToPtParam))) >= tolerance ||
                        Convert.ToInt32(curve.PointAt(cpToPtParam).DistanceTo(curve.PointAtEnd)) <= tolerance ||
                        Convert.ToInt32(curve.PointAt(cpToPtParam).DistanceTo(curve.PointAtStart)) <= tolerance)
                    {
                        // continue if its a scratch line
                        continue;
                    }

                    // The other curve's layer label is its second-to-last path level, like this
                    // pipe's label, which arrives as layerName.
                    int l_index = rhinoObj.Attributes.LayerIndex;
                    var l_name_arr = doc.Layers[l_index].FullPath.Split(new string[] { "::" }, StringSplitOptions.None);
                    var l_name = l_name_arr.Count() < 2 ? l_name_arr[0] : l_name_arr[l_name_arr.Count() - 2];

                    // "Continue" marks a run on a Default layer; such curves get no fitting.
                    var dimStr = getTeeDimensionStr(l_name, layerName);
                    if (dimStr == "Continue")
                        continue;
                    
                    string teeBlockName;
                    // The tee name is the second underscore part of the run's label, then _TEE_,
                    // then the size text: label "DN80_Steel" and size DN80 give "Steel_TEE_DN80".
                    // A label without an underscore throws here and gives "TEE_DN80".
                    try
                    {
                        teeBlockName = l_name.Split("_".ToCharArray())[1] + "_TEE_" + dimStr;
                    }
                    catch (Exception)
                    {
                        teeBlockName = "TEE_" + dimStr;
                    }

                    // endpt points from this end into the pipe along its end segment.
                    Point3d pt_brn = pt; //Point in the middle of pipe
                    Vector3d endpt =new Vector3d();
                    if (pt == pline[0])
                        endpt = pline[1] - pt;
                    else if (pt == pline[pline.SegmentCount])
                        endpt = pline[pline.SegmentCount-1] - pt;

                    // The run direction is sampled 0.05 in parameter either side of the closest
                    // point, not 0.05 in length.
                    var lineDir = curve.PointAt(cpToPtParam + 0.05) - curve.PointAt(cpToPtParam - 0.05);
                    // The fitting plane has its X axis along the branch and lies in the plane of
                    // branch and run.
                    var plane = new Plane(pt_brn, endpt, lineDir);

                    // Rounded angle between branch and run: 88 to 92 places a tee, 43 to 47 or 133
                    // to 137 a yee, anything else nothing.
                    double ang = Math.Round(180 * Vector3d.VectorAngle(endpt, lineDir) / Math.PI);

                    // The document definition name adds both layers' leaf names to the tee name,
                    // so the same tee between different layers gets separate definitions.
                    var teWithDims = teeBlockName + "_" + doc.Layers[l_index].Name + "_" + doc.Layers[layerIndex].Name;
                    var xform = Transform.PlaneToPlane(Plane.WorldXY, plane);
                    if (88 <= ang && ang <= 92)
                        addTEEBlock(teeBlockName, teWithDims, xform, doc, id, rhinoObj, dimStr, layerIndex);
                    else if ((43 <= ang && ang <= 47) || (133 <= ang && ang <= 137))
                        addYEEBlock(teeBlockName, doc, pt, endpt, curve, id, rhinoObj, layerIndex, dimStr);
                }
            }
        }

        /// <summary>
        /// Builds the size text from the part before the first underscore of each label. The same
        /// prefix gives it once, such as DN80. A Default run gives "Continue". Otherwise the text
        /// is run, branch, run: a DN80 run with a DN50 branch gives "DN80-DN50-DN80".
        /// </summary>
        private static string getTeeDimensionStr(string crvLayerName, string layerName)
        {
            string dimStr;
            if (crvLayerName.Split("_".ToCharArray())[0] == layerName.Split("_".ToCharArray())[0])
                dimStr = crvLayerName.Split("_".ToCharArray())[0];
            else
            {
                if (crvLayerName == "Default")
                    dimStr = "Continue";
                else
                    dimStr = crvLayerName.Split("_".ToCharArray())[0] + "-" + layerName.Split("_".ToCharArray())[0] + "-" + crvLayerName.Split("_".ToCharArray())[0];
            }

            return dimStr;
        }

        ///<param name="mainPipeTeeDir">Vector of Reference Pipe</param>
        private static void addYEEBlock(string teeBlockName, RhinoDoc doc, Point3d pt, Vector3d mainPipeTeeDir, Curve curve, Guid id, RhinoObject curveObj, int layerIndex, string dimStr)
        {
            // Every TEE in the name becomes YE, so "Steel_TEE_DN80" becomes "Steel_YE_DN80".
            var yeeBlockName = teeBlockName.Replace("TEE", "YE");
            csLogger.log("Adding YEE block: " + yeeBlockName);

            var block = doc.InstanceDefinitions.Find(yeeBlockName);
            var definitionName = yeeBlockName;

            string pressureNominale;
            string standard;

            // open db
            // look for existing case
            using (var db = new pipingEntities())
            {
                // Database blocks are matched by exact name among records whose ShowTo is 1 or the
                // company's code, newest ID first.
                var dbBlock = db.Block.Where(r => r.Name == yeeBlockName && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderByDescending(r => r.ID).FirstOrDefault();

                double insThckness = 0;
                if (dbBlock == null)
                {
                    // An insulated name with no record of its own falls back to the record without
                    // the -INS part. The insulation thickness is kept so the geometry can be
                    // scaled.
                    if (yeeBlockName.Contains("-INS"))
                    {
                        var wallThickness = yeeBlockName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First();
                        insThckness = Double.Parse(wallThickness, System.Globalization.CultureInfo.InvariantCulture);
                        var noInsulationYeeBlockName = yeeBlockName.Replace("-INS" + wallThickness, "");
                        dbBlock = db.Block.Where(r => r.Name == noInsulationYeeBlockName && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderByDescending(r => r.ID).FirstOrDefault();
                        if (dbBlock == null)
                        {
                            csLogger.log("FAILED TO FIND '" + noInsulationYeeBlockName + "' IN DATABASE!");
                            return;
                        }
                        yeeBlockName = noInsulationYeeBlockName;
                    }
                    else
                    {
                        csLogger.log("FAILED TO FIND '" + yeeBlockName + "' IN DATABASE!");
                        return;
                    }
                }
                // Missing pressure or standard references are recorded as PressureNotDefined and
                // StandardNotDefined.
                pressureNominale = (dbBlock.PressureNominaleID == null) ? "PressureNotDefined" : dbBlock.PressureNominale.Name;
                standard = (dbBlock.StandardID == null) ? "StandardNotDefined" : dbBlock.Standard.Name;

                // A definition already in the document under the searched name is reused as it is,
                // without reading the block data.
                if (block == null)
                {
                    // The block's Data bytes deserialize into a geometry array and one
                    // ObjectAttributes. That single attributes object is moved to the main layer
                    // and used for every geometry.
                    var (geometryList, rhinoAttributes) = (csMethods.DeserializeFromBytes(dbBlock.Data) as (GeometryBase[], ObjectAttributes)?).Value;
                    List<ObjectAttributes> lst = new List<ObjectAttributes>();
                    rhinoAttributes.LayerIndex = csLayerHandler.GetMainLayerIndex();
                    rhinoAttributes.ColorSource = ObjectColorSource.ColorFromParent;
                    foreach (var geometry in geometryList)
                        lst.Add(rhinoAttributes);

                    if (insThckness != 0)
                    {
                        // scales up for insulation
                        var bbox = BoundingBox.Empty;
                        foreach (var geometry in geometryList)
                        {
                            bbox.Union(geometry.GetBoundingBox(true));
                            lst.Add(rhinoAttributes);
                        }

                        // Scaling is uniform about the world origin, which is the definition's
                        // base point, so the Z height h grows by twice the insulation: h 100 with
                        // insulation 9 gives (100 + 18) / 100 = 1.18.
                        var lSize = bbox.Max.Z - bbox.Min.Z;
                        var sc = (lSize + 2 * insThckness) / lSize;

                        foreach (var geometry in geometryList)
                            geometry.Scale(sc);
                    }
                   
                    // The definition is added and looked up under the name searched first, so an
                    // insulated yee keeps its own scaled definition.
                    doc.InstanceDefinitions.Add(definitionName, "", Point3d.Origin, geometryList, lst);

                    block = doc.InstanceDefinitions.Find(definitionName);
                }
            }
            // YEE MOVING TO THE CENTERLINE
            var ptrecord = new Point3d(pt);
            // The point moves one unit into the pipe along its end segment. The run point closest
            // to the moved point sets the plane's X axis from the original end point, and the
            // moved point fixes the Y side.
            Vector3d perpVec = Vector3d.Divide(mainPipeTeeDir, mainPipeTeeDir.Length);
            Transform perpMove = Transform.Translation(perpVec);
            pt.Transform(perpMove);

            curve.ClosestPoint(pt, out double cpToPtParam);
            Point3d p = curve.PointAt(cpToPtParam);
            var pln = new Plane(ptrecord, p, pt);

            var xform = Transform.PlaneToPlane(Plane.WorldXY, pln);

            // Without a definition, nothing is placed.
            if (block == null) return;
            Guid iid = doc.Objects.AddInstanceObject(block.Index, xform);
            setAttrsToYEEBlock(doc, iid, id, curveObj, layerIndex, dimStr, standard, pressureNominale);

        }
 
        /// <summary>
        /// Tags a placed yee with this pipe's id, the run curve's id, the size text and the run's
        /// material (NPMaterial, else MAT). It also writes the standard, the pressure and this
        /// pipe's layer. A missing instance is skipped.
        /// </summary>
        private static void setAttrsToYEEBlock(RhinoDoc doc, Guid bl, Guid id, RhinoObject curveObj, int layerIndex, string dimStr, string standard, string pressureNominale)
        {
            // set attribute to block
            var rhinoObj = doc.Objects.FindId(bl);
            if (rhinoObj == null) return;

            rhinoObj.Attributes.SetUserString("NPCurveGuid", Convert.ToString(id));
            rhinoObj.Attributes.SetUserString("NPLinkedCurveGuid", Convert.ToString(curveObj.Id));
            rhinoObj.Attributes.LayerIndex = layerIndex;
            rhinoObj.Attributes.SetUserString("isNPBlock", "true");
            rhinoObj.Attributes.SetUserString("NPDimension", dimStr);

            var material = curveObj.Attributes.GetUserString("NPMaterial");
            if (material == null) material = curveObj.Attributes.GetUserString("MAT");
            rhinoObj.Attributes.SetUserString("NPMaterial", material);

            rhinoObj.Attributes.SetUserString("NPType", "YE");
            rhinoObj.Attributes.SetUserString("NPPressureNominale", pressureNominale);
            rhinoObj.Attributes.SetUserString("NPStandard", standard);
            rhinoObj.CommitChanges();
        }

        /// <summary>
        /// Places a tee at the given transform. The database block is searched under teeBlockName,
        /// with the same -INS fallback and height scaling as addYEEBlock, but the document
        /// definition is stored and reused under teWithDims. Data that fails to deserialize or
        /// holds no geometry is logged, and nothing is placed.
        /// </summary>
        private static void addTEEBlock(string teeBlockName, string teWithDims, Transform xform, RhinoDoc doc, Guid id, RhinoObject curveObj, string dimStr, int layerIndex)
        {
            csLogger.log("Adding TEE block: " + teeBlockName);
            var block = doc.InstanceDefinitions.Find(teWithDims);

            string pressureNominale, standard;
            // open db
            using (var db = new pipingEntities())
            {
                // look for existing case
                var dbBlock = db.Block.Where(r => r.Name == teeBlockName && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderByDescending(r => r.ID).FirstOrDefault();

                double insThckness = 0;
                if (dbBlock == null)
                {
                    if (teeBlockName.Contains("-INS"))
                    {
                        var wallThickness = teeBlockName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First();
                        insThckness = Double.Parse(wallThickness, System.Globalization.CultureInfo.InvariantCulture);
                        var noInsulationTeeBlockName = teeBlockName.Replace("-INS" + wallThickness, "");
                        dbBlock = db.Block.Where(r => r.Name == noInsulationTeeBlockName && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderByDescending(r => r.ID).FirstOrDefault();
                        if (dbBlock == null)
                        {
                            csLogger.log("FAILED TO FIND '" + noInsulationTeeBlockName + "' IN DATABASE!");
                            return;
                        }
                        teeBlockName = noInsulationTeeBlockName;
                    }
                    else
                    {
                        csLogger.log("FAILED TO FIND '" + teeBlockName + "' IN DATABASE!");
                        return;
                    }
                }
                pressureNominale = (dbBlock.PressureNominaleID == null) ? "PressureNotDefined" : dbBlock.PressureNominale.Name;
                standard = (dbBlock.StandardID == null) ? "StandardNotDefined" : dbBlock.Standard.Name;

                if (block == null)
                {
                    (GeometryBase[] geometryList, ObjectAttributes rhinoAttributes)? deserializedObj = null;
                    try
                    {
                        deserializedObj = csMethods.DeserializeFromBytes(dbBlock.Data) as (GeometryBase[], ObjectAttributes)?;
                    }
                    catch
                    {
                        csLogger.log("Failed to retrieve TEE block! Please check '" + dbBlock.Name + "'");
                        return;
                    }

                    var (geometryList, rhinoAttributes) = deserializedObj.Value;
                    List<ObjectAttributes> lst = new List<ObjectAttributes>();
                    rhinoAttributes.LayerIndex = csLayerHandler.GetMainLayerIndex();
                    rhinoAttributes.ColorSource = ObjectColorSource.ColorFromParent;
                    if(geometryList.Count()==0)
                    {
                        csLogger.log(teeBlockName + " BLOCK IS CORRUPTED!");
                        return;
                    }

                    // Same height scaling as the yee: the Z extent grows by twice the insulation
                    // thickness.
                    if (insThckness != 0)
                    {
                        var bbox = BoundingBox.Empty;
                        foreach (var geometry in geometryList)
                        {
                            bbox.Union(geometry.GetBoundingBox(true));
                            lst.Add(rhinoAttributes);
                        }

                        var lSize = bbox.Max.Z - bbox.Min.Z;
                        var sc = (lSize + 2 * insThckness) / lSize;

                        foreach (var geometry in geometryList)
                            geometry.Scale(sc);
                    }

                    doc.InstanceDefinitions.Add(teWithDims, "", Point3d.Origin, geometryList, lst);

                    block = doc.InstanceDefinitions.Find(teWithDims);
                }

            }

            // The instance is tagged as in setAttrsToYEEBlock, with NPType TEE.
            var iid = doc.Objects.AddInstanceObject(block.Index, xform);
            var rhinoObj = doc.Objects.Find(iid);

            if (rhinoObj != null)
            {
                rhinoObj.Attributes.SetUserString("NPCurveGuid", Convert.ToString(id));
                rhinoObj.Attributes.SetUserString("NPLinkedCurveGuid", Convert.ToString(curveObj.Id));
                rhinoObj.Attributes.SetUserString("isNPBlock", "true");
                rhinoObj.Attributes.SetUserString("NPDimension", dimStr);

                var material = curveObj.Attributes.GetUserString("NPMaterial");
                if (material == null) material = curveObj.Attributes.GetUserString("MAT");
                rhinoObj.Attributes.SetUserString("NPMaterial", material);

                rhinoObj.Attributes.SetUserString("NPType", "TEE");
                rhinoObj.Attributes.SetUserString("NPPressureNominale", pressureNominale);
                rhinoObj.Attributes.SetUserString("NPStandard", standard);
                rhinoObj.Attributes.LayerIndex = layerIndex;
                rhinoObj.CommitChanges();
            }
        }
    }
}
