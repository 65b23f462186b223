/*
 * Rhino command "npEditPipe" that re-specifies existing pipes. Picked curves are mapped to their
 * centrelines, and the first one's layer, system id and connection type prefill a modal layer
 * form. On Add, the objects built from each centreline are deleted, each centreline is moved to
 * the chosen layer with the new system id, and the pipes are rebuilt and then split at components.
 * CleanPrePipes and SetNewLayers are internal static so other commands can reuse them;
 * CmdEditChannel calls CleanPrePipes before it rebuilds channels.
 */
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
using System.Windows.Forms;

namespace GarvaVan
{
    public class CmdEditPipe : Command
    {
        static CmdEditPipe _instance;
        public CmdEditPipe()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdEditPipe command.</summary>
        public static CmdEditPipe Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npEditPipe"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // selecting pipe(s) to edit
            ObjRef[] pipeRefs;
            // Only curves can be picked here; a curve that carries NPCurveGuid or PLK is swapped
            // below for the object that id names, and any other curve is kept as picked.
            Result rc = RhinoGet.GetMultipleObjects("Select pipe(s)", false, ObjectType.Curve, out pipeRefs);

            if (rc != Result.Success)
                return rc;

            List<ObjRef> modPipeRefs = new List<ObjRef>();
            foreach (var _pipeRef in pipeRefs)
            {
                try
                {
                    string _sg = _pipeRef.Object().Attributes.GetUserString("NPCurveGuid");
                    if (_sg == null)
                        _sg = _pipeRef.Object().Attributes.GetUserString("PLK");
                    modPipeRefs.Add(new ObjRef(new Guid(_sg)));
                }
                catch (Exception)
                {
                    modPipeRefs.Add(_pipeRef);
                }
            }
            pipeRefs = modPipeRefs.ToArray();

            // Features of the first selected pipe
            (int _layerIndex, string _sysId, string _connType) = CmdMakePipe.getPipeObjFeatures(pipeRefs[0].Object(), doc);


            // form selection for layer and isolation
            FormPipeLayer fm = new FormPipeLayer(_sysId, _layerIndex, pipeRefs[0].Object(), true);
            fm.BringToFront();
            fm.ShowDialog();
            // Cancelling the form returns before any object is deleted or relayered.
            if (!FormPipeLayer.addClicked) return Result.Failure;


            // Clean existing pipes
            CleanPrePipes(pipeRefs);

            // Change layer to selected layer
            SetNewLayers(FormPipeLayer.layerName, pipeRefs);

            // Build new pipes
            BuildPipes(pipeRefs, doc);


            return Result.Success;
        }


        private void BuildPipes(ObjRef[] pipeRefs, RhinoDoc doc)
        {
            foreach (var pipeRef in pipeRefs)
            {
                // A reference whose object is no longer in the document is skipped rather than
                // rebuilt.
                if (pipeRef.Object() == null)
                    continue;

                CmdMakePipe.BuildPipe(pipeRef);
            }


            // Disable handlers
            CmdMakePipe.disableHandlers();

            // Split segments at components
            foreach (var _pr in pipeRefs)
                csPipeBuildHandler.SplitSegmentsWRTComponents(_pr.ObjectId, doc);

            // Enable handlers
            CmdMakePipe.enableHandlers();
        }

        internal static void SetNewLayers(string selPipeLayer, ObjRef[] pipeRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            foreach (var pipeRef in pipeRefs)
            {
                RhinoObject pipeObj = pipeRef.Object();
                if (pipeObj == null)
                    continue;

                // The layer index comes from the form's static pipeLayerIndex; the selPipeLayer
                // argument is not read by this method.
                int plIndex = FormPipeLayer.pipeLayerIndex;

                pipeObj.Attributes.LayerIndex = plIndex;

                pipeObj.Attributes.SetUserString("NPSystemID", FormPipeLayer.sysId.ToString());

                // CommitChanges applies the edited layer and NPSystemID attributes to the document
                // object.
                pipeObj.CommitChanges();
            }
        }

        // Make sure there are no redundant pipe left
        internal static void CleanPrePipes(ObjRef[] pipeRefs)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            foreach (var pipeRef in pipeRefs)
            {
                RhinoObject pipeObj = pipeRef.Object();
                if (pipeObj == null)
                    continue;

                string _sg = pipeObj.Attributes.GetUserString("NPCurveGuid");
                if (_sg == null)
                    _sg = pipeObj.Attributes.GetUserString("PLK");

                // Matches under PLK and NPCurveGuid are combined; the third argument makes the
                // value match case-sensitive.
                RhinoObject[] foundPipes = doc.Objects.FindByUserString("PLK", _sg, true);
                foundPipes = foundPipes.Union(doc.Objects.FindByUserString("NPCurveGuid", _sg, true)).ToArray();
                foreach (var otherChannel in foundPipes)
                {
                    // The centreline carries its own id under NPCurveGuid, so it matches its own
                    // search; skipping it means only the objects built from it are deleted.
                    if (otherChannel.Id == new Guid(_sg))
                        continue;

                    // With ignoreModes set to true, locked objects are deleted as well.
                    doc.Objects.Delete(otherChannel, true, true);
                }
            }
        }
    }
}
