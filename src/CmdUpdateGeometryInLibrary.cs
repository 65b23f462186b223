/*
 * Writes the geometry of a picked block instance back into the piping library database. The
 * instance is first transformed in the document from its placement plane onto the world XY plane.
 * It is then serialized with csMethods.Serialize and stored in the Data field of the Block row, or
 * else the Valve row, whose Name matches the block name and whose AddedBy equals the company code.
 */
using System;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Linq;

namespace GarvaVan
{
    public class CmdUpdateGeometryInLibrary : Command
    {
        #region CmdUpdateGeometryInLibrary Constructor
        private static CmdUpdateGeometryInLibrary _instance;
        public CmdUpdateGeometryInLibrary()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdUpdateGeometryInLibrary command.</summary>
        public static CmdUpdateGeometryInLibrary Instance
        {
            get { return _instance; }
        }

        #endregion

        public override string EnglishName
        {
            get { return "npUpdateGeometryInLibrary"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef blockRef;
            var blockName = "";
            var res = RhinoGet.GetOneObject("Select block", false, ObjectType.InstanceReference, out blockRef);
            if (res != Result.Success) return Result.Failure;
            
            using (var dbpiping = new pipingEntities())
            {
                InstanceDefinition blockDef = ((blockRef.Object() as InstanceObject).InstanceDefinition);
                Transform blockInvTrans = (blockRef.Object() as InstanceObject).InstanceXform;
                Plane blockPlane = Plane.WorldXY;
                // Transforming WorldXY by the instance transform gives the plane the instance was
                // placed on; mapping that plane back to WorldXY moves the instance to the world
                // origin and axes, and it stays there in the document.
                blockPlane.Transform(blockInvTrans);
                bool hasInversion;
                hasInversion = blockInvTrans.TryGetInverse(out Transform revInvTrans);

                RhinoObject sel = blockRef.Object();
                doc.Objects.Transform(sel.Id, Transform.PlaneToPlane(blockPlane, Plane.WorldXY), true);
                blockName = blockDef.Name;
                // Tee and reduction names are cut to their first three underscore-separated parts,
                // so "A_B_TEE_C" is looked up as "A_B_TEE"; other names are used whole.
                var blockNameSplit = blockName.Split('_');
                if (blockNameSplit.Contains("TEE") || blockNameSplit.Contains("REDU") ||
                    blockNameSplit.Contains("Reduction"))
                    blockName = blockNameSplit[0] + "_" + blockNameSplit[1] + "_" + blockNameSplit[2];

                var findBlock = dbpiping.Block.Where(r => 
                                                    r.Name == blockName &
                                                    r.AddedBy == csDbConfig.companyCodeID)
                                            .FirstOrDefault();
                var findValve = dbpiping.Valve.Where(r =>
                                                    r.Name == blockName &
                                                    r.AddedBy == csDbConfig.companyCodeID)
                                            .FirstOrDefault();

                // A matching Block row is updated in preference to a Valve row; the valve message
                // prints the full definition name, not the trimmed one.
                if (findBlock != null)
                {
                    findBlock.Data = csMethods.Serialize(RhinoDoc.ActiveDoc.Objects.FindId(sel.Id));
                    dbpiping.SaveChanges();
                    csLogger.log("Block " + blockName + " updated in the database!");
                }
                else if (findValve != null)
                {
                    findValve.Data = csMethods.Serialize(RhinoDoc.ActiveDoc.Objects.FindId(sel.Id));
                    dbpiping.SaveChanges();
                    csLogger.log("Valve " + blockDef.Name + " updated in the database!");
                }
                else
                {
                    // With no match in either table nothing is saved, though the instance has
                    // already been moved.
                    csLogger.msgBox("Failed to find selected block in the company library!");
                    return Result.Failure;
                }
            }
            return Result.Success;
        }
    }
}
