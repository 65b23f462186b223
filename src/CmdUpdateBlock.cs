/*
 * Rhino command that moves a picked block reference to the world origin and writes the moved
 * object back into the matching Block row of the database. Only users whose company code is 0 may
 * run it. The reference's placement plane is rebuilt from its instance transform, the object is
 * moved from that plane onto WorldXY, and the result is serialized into the row with the same
 * definition name.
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
    public class CmdUpdateBlock : Command
    {
        private static CmdUpdateBlock _instance;
        public CmdUpdateBlock()
        {
            _instance = this;
        }

        public static CmdUpdateBlock Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npUpdateBlock"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Any company code other than 0 refuses the command before any prompt.
            if(csDbConfig.companyCodeID != 0) { 
                csLogger.msgBox("You don't have access to this command!");
                return Result.Failure;
            }

            // Filtering on InstanceReference means only block references can be picked, which the
            // InstanceObject casts below rely on.
            Result r = RhinoGet.GetOneObject("Select block reference", false, ObjectType.InstanceReference, out var objRef);

            if (r != Result.Success) { return Result.Failure; }

            using (pipingEntities ctx = new pipingEntities())
            {
                InstanceDefinition insDefObj = (objRef.Object() as InstanceObject).InstanceDefinition;
                Transform data = (objRef.Object() as InstanceObject).InstanceXform;
                Plane pln = Plane.WorldXY;
                // Plane is a struct, so only this local copy moves; for a reference at (10,5,0)
                // rotated 90 degrees, pln gets origin (10,5,0) and rotated axes.
                pln.Transform(data);

                bool blIns = data.TryGetInverse(out Transform inverted);

                RhinoObject rhiObj = objRef.Object();

                // Mapping pln onto WorldXY undoes the placement, so the reference at (10,5,0) ends
                // at the origin with unrotated axes; it is left there whether or not the database
                // lookup below succeeds.
                doc.Objects.Transform(rhiObj.Id, Transform.PlaneToPlane(pln, Plane.WorldXY), true);

                // Exact name match; the first matching row is updated.
                Block bl = ctx.Block.Where(block => block.Name == insDefObj.Name).FirstOrDefault();

                if (bl == null)
                {
                    csLogger.msgBox("Failed to find selected block in database!");
                    return Result.Failure;
                }
                // The object is read again by its Id so that the serialized data reflects the
                // moved, origin-based state.
                bl.Data = csMethods.Serialize(RhinoDoc.ActiveDoc.Objects.FindId(rhiObj.Id));
                ctx.SaveChanges();

                csLogger.log($"Block {insDefObj.Name} updated in database!");
            }

            return Result.Success;
        }
    }
}
