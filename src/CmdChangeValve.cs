/*
 * Swaps the selected valve blocks for a valve chosen in FormAddValve, keeping each valve's
 * position and rotation on its pipe. All selected valves must share one pipe dimension, and that
 * dimension is passed to the dialog. After a valve is chosen, each selected valve is reinserted
 * from its stored pipe id, curve parameter and angle. It is given its stored and new descriptive
 * user strings, and the old block is then deleted.
 */
using GarvaVan.Logic;
using GarvaVan.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System.Collections.Generic;
using System.Globalization;

namespace GarvaVan
{
    public class CmdChangeValve : Command
    {
        static CmdChangeValve _instance;
        public CmdChangeValve()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdChangeValve command.</summary>
        public static CmdChangeValve Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npChangeValve"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result rc = RhinoGet.GetMultipleObjects("Select valve(s)", false, ObjectType.InstanceReference, out ObjRef[] objRef);
            if (rc != Result.Success) return rc;

            string valveDim = "";
            foreach (ObjRef item in objRef)
            {
                RhinoObject curObj = item.Object();
                string ValveDimension = curObj.Attributes.GetUserString("NPDimension");
                // When NPDimension is missing, the dimension is read from CAP.
                if (ValveDimension == null)
                    ValveDimension = curObj.Attributes.GetUserString("CAP");

                // The first valve sets the reference dimension, and any later mismatch stops the
                // command before anything changes.
                if (valveDim == "")
                    valveDim = ValveDimension;
                if (valveDim != ValveDimension)
                {
                    csLogger.msgBox("Please select valves with same pipe dimension!");
                    return Result.Failure;
                }

            }

            // The dialog takes a routing pipe list; here it gets one unit line along world X,
            // because placement comes from each valve's own pipe below.
            Dictionary<Curve, string> routingPipes = new Dictionary<Curve, string>()
            { { new Line(Point3d.Origin, new Point3d(1,0,0)).ToNurbsCurve(), "" } };

            FormAddValve pipevalve = new FormAddValve(valveDim, routingPipes, -1, true);
            pipevalve.BringToFront();
            // Cleared before the dialog, so a null afterwards means no valve was chosen in this
            // run.
            FormAddValve.changedValveObj = null;
            pipevalve.ShowDialog();
            if (FormAddValve.changedValveObj == null)
                return Result.Cancel;

            foreach (ObjRef item in objRef)
            {
                RhinoObject curObj = item.Object();
                string curveParam = curObj.Attributes.GetUserString("SegPointParam");
                string normalPl = curObj.Attributes.GetUserString("NPPlaneNormal");
                string onPipeGuid = curObj.Attributes.GetUserString("onPipe");
                string refAng = curObj.Attributes.GetUserString("Angle");
                string refAngAx = curObj.Attributes.GetUserString("AngleRefAxis");
                string refAngWithYAx = curObj.Attributes.GetUserString("AngleWithYAx");

                #region Transform block

                int curLayerIndex = curObj.Attributes.LayerIndex;
                Curve onPipe = doc.Objects.FindId(new System.Guid(onPipeGuid)).Geometry as Curve;
                // SegPointParam is the curve parameter on the pipe, stored in invariant culture;
                // the perpendicular frame at that parameter becomes the insertion plane.
                double plPoint = System.Convert.ToDouble(curveParam, CultureInfo.InvariantCulture);
                Plane pl;
                onPipe.PerpendicularFrameAt(plPoint, out pl);
                // The valve is first mapped from world XY onto that frame, then rotated by the
                // stored Angle about the pipe tangent through the frame origin; Transform.Rotation
                // takes radians, so Angle is applied as radians.
                System.Guid guid = Rhino.RhinoDoc.ActiveDoc.Objects.AddInstanceObject(FormAddValve.valveInstanceId,
                                            Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, pl));
                // Transforming with deleteOriginal set to true replaces the inserted object, so
                // its new id is kept.
                guid = doc.Objects.Transform(guid,
                    Rhino.Geometry.Transform.Rotation(refAng.ToNum(), onPipe.TangentAt(plPoint), pl.Origin), true);
                RhinoObject transfObj = new ObjRef(guid).Object();
                transfObj.Attributes.LayerIndex = curLayerIndex;

                transfObj.Attributes.SetUserString("isNPBlock", "true");
                transfObj.Attributes.SetUserString("onPipe", onPipeGuid);
                transfObj.Attributes.SetUserString("SegPointParam", plPoint.ToString(CultureInfo.InvariantCulture));
                // An existing normal is carried over; otherwise the pipe tangent at the parameter
                // is stored.
                transfObj.Attributes.SetUserString("NPPlaneNormal", string.IsNullOrWhiteSpace(normalPl) ? onPipe.TangentAt(plPoint).ToString() : normalPl);
                transfObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(onPipe, plPoint).ToString());
                transfObj.Attributes.SetUserString("Angle", refAng);
                // Records the frame's X axis, taken before the angle rotation, as the reference
                // axis for the angle.
                transfObj.Attributes.SetUserString("AngleRefAxis", pl.XAxis.ToString());

                Plane p = Plane.WorldXY;
                p.Transform(((InstanceObject)transfObj).InstanceXform);
                transfObj.Attributes.SetUserString("AngleWithYAx", refAngWithYAx);
                transfObj.Attributes.SetUserString("NPDimension", valveDim);

                transfObj.Attributes.SetUserString("NPMaterial", FormAddValve.changedValveObj.BodyMaterialName);
                transfObj.Attributes.SetUserString("NPType", FormAddValve.changedValveObj.ValveTypeName + " Valve, " + FormAddValve.changedValveObj.BrandName + ", " + FormAddValve.changedValveObj.Model);
                transfObj.Attributes.SetUserString("NPModel", FormAddValve.changedValveObj.Model);
                transfObj.Attributes.SetUserString("NPValveType", FormAddValve.changedValveObj.ValveTypeName);
                transfObj.Attributes.SetUserString("NPConnType", FormAddValve.changedValveObj.ConnTypeName);
                transfObj.Attributes.SetUserString("NPBrand", FormAddValve.changedValveObj.BrandName);
                transfObj.Attributes.SetUserString("NPStandard", FormAddValve.changedValveObj.StandardName);
                transfObj.Attributes.SetUserString("NPPressureNominale", FormAddValve.changedValveObj.PressureNominaleName);

                // Attribute edits reach the document only once they are committed.
                bool updated = transfObj.CommitChanges();

                #endregion
                // The old valve is deleted after its replacement has been committed.
                doc.Objects.Delete(curObj, true, true);
                RhinoDoc.ActiveDoc.Views.Redraw();
            }

            return Result.Success;
        }
    }
}
