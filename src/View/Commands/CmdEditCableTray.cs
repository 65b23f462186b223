/*
 * Rebuilds existing cable trays with a new layer and material chosen in FormCableTraySelection.
 * Each selected curve or brep is first mapped back to its centre curve, and then the form is
 * shown. If the form reports that Add was clicked, the old geometry is removed and every tray is
 * rebuilt with the form's static layer index, layer name and material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace GarvaVan.View.Commands
{
    public class CmdEditCableTray : Command
    {
        /// <summary>
        /// Holds the most recently constructed command object for the Instance property.
        /// </summary>
        static CmdEditCableTray _instance;
        public CmdEditCableTray()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdEditCableTray command.</summary>
        public static CmdEditCableTray Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npEditCableTray"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // select objects
            Result rc = RhinoGet.GetMultipleObjects("Select cable tray(s)",
                false,
                ObjectType.Curve | ObjectType.Brep, out ObjRef[] objRefs);
            if (rc != Result.Success)
                return rc;

            var ol = new List<ObjRef>();
            foreach (ObjRef objRef in objRefs)
            {
                try
                {
                    // get the guid of the curve
                    string s = objRef.Object().Attributes.GetUserString("NPCurveGuid");
                    // Objects without NPCurveGuid fall back to the PLK user string to find their
                    // centre curve.
                    if (s == null)
                        s = objRef.Object().Attributes.GetUserString("PLK");
                    // If neither string is present, new Guid(null) throws, and the catch keeps the
                    // selected object itself.
                    ol.Add(new ObjRef(new Guid(s)));
                }
                catch (Exception)
                {
                    ol.Add(objRef);
                }
            }
            objRefs = ol.ToArray();

            // The form reads the selection, and after it closes, its choices are read back through
            // static fields.
            FormCableTraySelection form = new FormCableTraySelection(-2, objRefs);
            form.BringToFront();
            form.ShowDialog();

            // Closing the form without Add leaves the document unchanged.
            if (!FormCableTraySelection.addClicked)
                return Result.Failure;

            // delete selected pipes
            CmdEditPipe.CleanPrePipes(objRefs);

            // build cable tray
            BuildCableTrays(objRefs);

            return Result.Success;
        }

        /// <summary>
        /// Builds the cable trays.
        /// </summary>
        /// <param name="objRefs">list of obj's</param>
        private void BuildCableTrays(ObjRef[] objRefs)
        {            
            // Reads the form's last choices; all trays in this run get the same layer and
            // material.
            int li = FormCableTraySelection.layerIndex;            
            string ln = FormCableTraySelection.layerName;
            string mat = FormCableTraySelection.material;
            foreach (ObjRef ob in objRefs)
            {
                CmdMakeCableTray.makeTray(ob, li, ln, mat, false, 0, false);
            }



        }
    }
}
