/*
 * Rhino command whose RunCommand always refuses with a no-access message and returns Failure. The
 * class also holds two private helpers that write selected block references into the database, one
 * into the Valve table and one into the Block table. Each helper stores the definition name and
 * the serialized object, and commits after every single row.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;

namespace GarvaVan
{
    public class CmdSerializeBlocks : Command
    {
        private static CmdSerializeBlocks _instance;
        public CmdSerializeBlocks()
        {
            _instance = this;
        }

        public static CmdSerializeBlocks Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npSerializeBlocks"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // No check is made here; every user gets the refusal.
            csLogger.msgBox("You don't have access to this command!");
            return Result.Failure;
        }

        /// <summary>
        /// Expects each element to be an InstanceObject; any other object makes the as-cast null
        /// and the name lookup throws a NullReferenceException.
        /// </summary>
        private void serializeToValveTable(RhinoObject[] blockObjs) {
            using (pipingEntities ctx = new pipingEntities())
            {
                foreach (var blockObj in blockObjs)
                {
                    var v = blockObj as InstanceObject;
                    Valve t = ctx.Valve.Add(
                        new Valve()
                        {
                            Name = v.InstanceDefinition.Name,
                            Data = csMethods.Serialize(blockObj)
                        });
                    // SaveChanges runs once per valve, so rows already written stay saved if a
                    // later object fails.
                    ctx.SaveChanges();
                    csLogger.log($"Valve {v.InstanceDefinition.Name} saved to database");
                }
                csLogger.log("All valves saved to Valve table");
            }
        }

        /// <summary>
        /// Same steps as serializeToValveTable but writes into the Block table; each object is
        /// stored under its definition name, so two references to one definition make two rows.
        /// </summary>
        private void serializeToBlockTable(RhinoObject[] blockObjs)
        {
            using (pipingEntities ctx = new pipingEntities())
            {
                foreach (var blockObj in blockObjs)
                {
                    var v = blockObj as InstanceObject;
                    ctx.Block.Add(
                        new Block()
                        {
                            Name = v.InstanceDefinition.Name,
                            Data = csMethods.Serialize(blockObj)
                        });
                    // Committing per row keeps earlier blocks saved when a later one throws.
                    ctx.SaveChanges();
                    csLogger.log($"Block {v.InstanceDefinition.Name} saved to database");
                }
                csLogger.log("All blocks saved to Block table");
            }
        }
    }
}
