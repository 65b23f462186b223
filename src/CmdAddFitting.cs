/*
 * Starts fitting placement. If a fitting form is already open, the command does nothing. Otherwise
 * the user picks pipe curves, and each pick is resolved to the pipe curve whose id it stores.
 * Every resolved curve must be on the first pick's layer. The curves with their ids, the first
 * pick's dimension and that layer then go to a FormAddFitting that stays open on top. Cancelling
 * the pick opens FormAddFittingNoPipe instead.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static GarvaVan.CmdMakePipe;
namespace GarvaVan
{
    public class CmdAddFitting : Command
    {
        static CmdAddFitting _instance;

        public CmdAddFitting()
        {
            _instance = this;
        }

        public static CmdAddFitting Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npAddFitting"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool boolFormOpened;
            csFormHandler.CheckOpenForm("FormAddFitting", out boolFormOpened);
            if (boolFormOpened)
            {
                return Result.Success;
            }

            // Any result other than Success, such as a cancel, is not treated as an error: it
            // switches to adding a fitting without a pipe, and the command still reports success.
            Result res = RhinoGet.GetMultipleObjects("Select pipe(s) to add fitting", false, ObjectType.Curve, out var objRefs);
            if (res != Result.Success)
            {
                addFittingNoPipe();
                return Result.Success;
            }
            Dictionary<Curve, string> keyValuePairs = new Dictionary<Curve, string>();
            // The layer of the first picked object is the reference that every resolved pipe curve
            // below must match.
            int pipeLayerIndex = objRefs[0].Object().Attributes.LayerIndex;
            foreach (ObjRef tsp in objRefs)
            {
                // Pipe parts carry the id of their pipe curve in NPCurveGuid, or in PLK on older
                // objects. A pick with neither aborts the whole command before any form opens.
                string tempGuid = tsp.Object().Attributes.GetUserString("NPCurveGuid");
                if (tempGuid == null)
                    tempGuid = tsp.Object().Attributes.GetUserString("PLK"); //old version
                if (tempGuid == null)
                {
                    csLogger.log("PLEASE SELECT PIPE PART!");
                    return Result.Failure;
                }
                var objTemp = tsp.Object();
                // When the pick is a part rather than the curve itself, the stored id is used to
                // fetch the curve. new Guid throws if the stored text is not a valid id.
                if (tsp.ObjectId != new Guid(tempGuid))
                {
                    doc.Objects.UnselectAll();
                    objTemp = doc.Objects.FindId(new Guid(tempGuid));
                }
                RhinoObject obj = objTemp;
                var crv = obj.Geometry as Curve;
                if (obj.Attributes.LayerIndex != pipeLayerIndex)
                {
                    csLogger.msgBox("Selected pipes doesn't match!");
                    return Result.Failure;
                }
                // Dictionary.Add throws if the same Curve key is already present.
                keyValuePairs.Add(crv, tempGuid);
            }
            // The dimension is read from the first pick only, with CAP as the older key, and it
            // may stay null when neither key exists.
            string diameter = objRefs[0].Object().Attributes.GetUserString("NPDimension");
            if (diameter == null)
                diameter = objRefs[0].Object().Attributes.GetUserString("CAP"); //old version
            var frmAddFitt = new FormAddFitting(diameter, keyValuePairs, pipeLayerIndex, false);
            frmAddFitt.TopMost = true;
            frmAddFitt.Show();

            return Result.Success;
        }

        /// <summary>
        /// Opens the no-pipe form unless one is already open; the form is shown without blocking
        /// the command.
        /// </summary>
        private void addFittingNoPipe()
        {
            bool boolFormOpened;
            csFormHandler.CheckOpenForm("FormAddFittingNoPipe", out boolFormOpened);
            if (boolFormOpened)
                return;

            FormAddFittingNoPipe frmAddFitt = new FormAddFittingNoPipe();
            frmAddFitt.BringToFront();
            frmAddFitt.Show();
        }



    }
}
