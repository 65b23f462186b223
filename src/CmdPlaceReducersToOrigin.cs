/*
 * Rhino command that loads every stored reducer block from the database, defines each one in the
 * document and places one instance of each at the world origin. Only users whose company code is 0
 * may run it. Each Block row holds bytes that deserialize into a geometry array and one attribute
 * set, from which an instance definition with base point at the origin is built.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Linq;

namespace GarvaVan
{
    public class CmdPlaceReducersToOrigin : Command
    {
        private static CmdPlaceReducersToOrigin _instance;
        public CmdPlaceReducersToOrigin()
        {
            _instance = this;
        }

        public static CmdPlaceReducersToOrigin Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npPlaceReducersToOrigin"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Any company code other than 0 refuses the command before any database access.
            if(csDbConfig.companyCodeID != 0) { 
                csLogger.msgBox("You don't have access to this command!");
                return Result.Failure;
            }

            using (pipingEntities ctx = new pipingEntities())
            {
                // Selects rows whose name contains the substring REDU; the match is case-sensitive
                // because it is a plain Contains on the name.
                var blocks = ctx.Block.Where(b => b.Name.Contains("REDU")).ToList();

                foreach (var block in blocks)
                {
                    // If the bytes do not deserialize into this exact tuple type, the as-cast
                    // yields null and data.Value throws InvalidOperationException.
                    var data = csMethods.DeserializeFromBytes(block.Data) as (GeometryBase[] geom, Rhino.DocObjects.ObjectAttributes attr)?;

                    int index = doc.InstanceDefinitions.Add(block.Name, string.Empty, Point3d.Origin, data.Value.geom, new Rhino.DocObjects.ObjectAttributes[] { data.Value.attr });
                    // if block doc.InstanceDefinitions.Add(name) returns -1 => block exists add() function fails
                    // so find a block using doc.InstanceDefinitions.Find(name).index instead of add() returned -1
                    if (index == -1)
                        index = doc.InstanceDefinitions.Find(block.Name).Index;

                    // PlaneToPlane from WorldXY to WorldXY is the identity transform, so each
                    // instance sits at the origin without rotation; running the command again adds
                    // another instance of each reducer.
                    doc.Objects.AddInstanceObject(
                        index,
                        Transform.PlaneToPlane(
                            Plane.WorldXY,
                            Plane.WorldXY));
                }
            }
            // Redrawing once after the loop refreshes the views for all inserted instances
            // together.
            doc.Views.Redraw();

            return Result.Success;
        }
    }
}
