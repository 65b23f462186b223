/*
 * Rhino command "npEditChannel" that lets the user pick curves or breps and maps each pick back to
 * its centreline through a stored id user string. It then asks for channel settings in a modal
 * form, deletes the objects built from each centreline, and rebuilds each one as a channel.
 * BuildChannels reads the settings from static members of FormChannelSelection, so it depends on
 * that dialog having been shown and accepted first.
 */
using GarvaVan.DataAccessLayer;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public class CmdEditChannel : Command
    {
        static CmdEditChannel _instance;
        public CmdEditChannel()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdEditChannel command.</summary>
        public static CmdEditChannel Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npEditChannel"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // selecting pipe(s) to edit
            Result rc;
            ObjRef[] pipeRefs;
            rc = RhinoGet.GetMultipleObjects("Select channel(s)", false, ObjectType.Curve | ObjectType.Brep, out pipeRefs);

            if (rc != Result.Success)
                return rc;

            // in case of 2D selection
            List<ObjRef> modPipeRefs = new List<ObjRef>();
            foreach (var _pipeRef in pipeRefs)
            {
                try
                {
                    // A picked part carries its centreline id under NPCurveGuid or, failing that,
                    // PLK. If neither exists or the value is not a guid, the Guid constructor
                    // throws and the pick itself is kept instead.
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


            // form selection for layer and isolation
            FormChannelSelection fm = new FormChannelSelection(-2, pipeRefs);
            fm.BringToFront();

            fm.ShowDialog();
            // Closing the form without Add returns before anything is deleted or rebuilt.
            if (!FormChannelSelection.addClicked) return Result.Failure;

            // Clean existing pipes
            CmdEditPipe.CleanPrePipes(pipeRefs);

            // Build new channels
            BuildChannels(pipeRefs);


            return Result.Success;
        }

        private void BuildChannels(ObjRef[] objRefs)
        {
            // Every centreline gets the same layer index, layer name, material and isolation taken
            // from the dialog's static fields; isChannel is true, so makeTray builds a channel and
            // not a tray.
            int trayIndex = FormChannelSelection.layerIndex;
            string layerName = FormChannelSelection.layerName;
            string material = FormChannelSelection.material;
            foreach (var pipeRef in objRefs)
            {
                CmdMakeCableTray.makeTray(pipeRef, trayIndex, layerName, material, isChannel: true, FormChannelSelection.isolation, fromFlip: false);
            }
        }
    }
}
