/*
 * Starts adding valves to picked pipe parts. If a valve form is already open it does nothing, and
 * if the pick is cancelled it opens the form that needs no pipe. Otherwise it resolves each picked
 * brep to its centreline curve through the part's NPCurveGuid, PLK or HosePLK user string, tried
 * in that order. It then opens FormAddValve with the size, the curves mapped to their ids, and the
 * layer.
 */
using System.Collections.Generic;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Geometry;
using GarvaVan.Logic.Handlers;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;

namespace GarvaVan
{
    public class CmdAddValve : Command
    {
        static CmdAddValve _instance;
        public CmdAddValve()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddValve command.</summary>
        public static CmdAddValve Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "npAddValve";

        protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
        {
            csFormHandler.CheckOpenForm("FormAddValve", out var frm);
            // When frm comes back true, the command returns Success without prompting.
            if (frm) return Result.Success;

            ObjRef[] pipeRef;

            // Any non-Success result, such as pressing Escape, switches to the valve form that
            // needs no pipe.
            Result resObj = RhinoGet.GetMultipleObjects("Select a pipe(s) to add valve", false, Rhino.DocObjects.ObjectType.Brep, out pipeRef);
            if (resObj != Result.Success)
            {
                addValveNoPipe();
                return Result.Success;
            }

            Dictionary<Curve, string> crvAndIdDict = new Dictionary<Curve, string>();

            //CHECK IF ALL PIPES ARE IN THE SAME LAYER
            int layerIx = pipeRef[0].Object().Attributes.LayerIndex;
            foreach (var refItem in pipeRef)
            {
                string guid = refItem.Object().Attributes.GetUserString("NPCurveGuid");
                if (guid == null) guid = refItem.Object().Attributes.GetUserString("PLK");
                if (guid == null) guid = refItem.Object().Attributes.GetUserString("HosePLK");

                if (guid == null)
                {
                    csLogger.log("PLEASE SELECT PIPE PART!");
                    return Result.Cancel;
                }

                RhinoObject realPipe = refItem.Object();
                // When the picked brep is not itself the curve, the curve is looked up by the
                // stored id. No matching object gives null, and the command cancels.
                if (refItem.ObjectId != new System.Guid(guid))
                {
                    doc.Objects.UnselectAll();
                    realPipe = doc.Objects.FindId(new System.Guid(guid));
                }
                if (realPipe == null)
                {
                    csLogger.log("PLEASE SELECT PIPE PART!");
                    return Result.Cancel;
                }

                Curve crv = realPipe.Geometry as Curve;

                //ObjID INFO SENT TO FormAddValve

                if (realPipe.Attributes.LayerIndex != layerIx)
                {
                    csLogger.msgBox("Selected pipes doesn't match!");
                    return Result.Cancel;
                }
                crvAndIdDict.Add(crv, guid);
            }

            // The size is read only from the first picked object, trying NPDimension and then CAP.
            var pipeDim = pipeRef[0].Object().Attributes.GetUserString("NPDimension");
            if (pipeDim == null) pipeDim = pipeRef[0].Object().Attributes.GetUserString("CAP");
            if (pipeDim == null)
            {
                csLogger.log("PLEASE SELECT PIPE PART!");
                return Result.Cancel;
            }
            // "ID50" becomes "DN50". Replace changes every "ID" in the string, not only the
            // prefix.
            if (pipeDim.StartsWith("ID")) pipeDim = pipeDim.Replace("ID", "DN");
            FormAddValve frmAddValve = new FormAddValve(pipeDim, crvAndIdDict, layerIx, false);
            frmAddValve.TopMost = true;
            // Shown modeless and topmost, so the command returns while the form stays open.
            frmAddValve.Show();

            return Result.Success;
        }

        private void addValveNoPipe()
        {
            csFormHandler.CheckOpenForm("FormAddValveWithoutPipe", out var frm);
            if (frm) return;

            FormAddValveWithoutPipe frmAddValveWithout = new FormAddValveWithoutPipe();
            frmAddValveWithout.BringToFront();
            frmAddValveWithout.Show();
        }
    }
}
