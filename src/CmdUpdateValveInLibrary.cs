/*
 * Rhino command that picks a valve reference, temporarily moves it to the world origin, and stores
 * its serialized form into the Valve row with the same definition name. Only users whose company
 * code is 0 may run it. The placement plane is rebuilt from the instance transform, the object is
 * moved from that plane onto WorldXY for serialization, and is then moved back so the document
 * stays as it was.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Linq;

namespace GarvaVan
{
    public class CmdUpdateValveInLibrary : Command
    {
        private static CmdUpdateValveInLibrary _instance;
        public CmdUpdateValveInLibrary()
        {
            _instance = this;
        }

        public static CmdUpdateValveInLibrary Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npUpdateValveInLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Any company code other than 0 refuses the command before the user is asked to pick
            // anything.
            if (csDbConfig.companyCodeID != 0)
            {
                csLogger.msgBox("You don't have access to this command!");
                return Result.Failure;
            }

            // Only instance references can be picked, so the InstanceObject casts below get a
            // block reference.
            Result r = RhinoGet.GetOneObject("Select valve reference", false, ObjectType.InstanceReference, out var objRef);

            if (r != Result.Success) { return Result.Failure; }

            using (pipingEntities ctx = new pipingEntities())
            {
                InstanceDefinition insDefObj = (objRef.Object() as InstanceObject).InstanceDefinition;
                Transform data = (objRef.Object() as InstanceObject).InstanceXform;
                Plane pln = Plane.WorldXY;
                // The local plane copy takes the reference's position and rotation; a valve at
                // (2,3,0) gives pln origin (2,3,0).
                pln.Transform(data);

                bool blIns = data.TryGetInverse(out Transform inverted);

                RhinoObject rhiObj = objRef.Object();

                // Moves the valve from its placement onto WorldXY so that the stored geometry is
                // relative to the origin.
                doc.Objects.Transform(rhiObj.Id, Transform.PlaneToPlane(pln, Plane.WorldXY), true);

                // Exact name match against the Valve table; if no row matches, the reference is
                // moved back to its placement before returning.
                Valve bl = ctx.Valve.Where(block => block.Name == insDefObj.Name).FirstOrDefault();
                
                if (bl == null)
                {
                    doc.Objects.Transform(rhiObj.Id, Transform.PlaneToPlane(Plane.WorldXY, pln), true);
                    csLogger.msgBox("Failed to find selected block in database!");
                    return Result.Failure;
                }
                // Serialization runs while the valve is still at the origin; the move back comes
                // afterwards so the stored data keeps the origin pose.
                bl.Data = csMethods.Serialize(RhinoDoc.ActiveDoc.Objects.FindId(rhiObj.Id));
                // PlaneToPlane from WorldXY to pln reverses the earlier move, putting the valve
                // back at (2,3,0) with its original rotation.
                doc.Objects.Transform(rhiObj.Id, Transform.PlaneToPlane(Plane.WorldXY, pln), true);
                // The row is committed only after the document object is back in place.
                ctx.SaveChanges();

                csLogger.log($"Valve {insDefObj.Name} updated in database!");
            }

            return Result.Success;
        }
    }
}
