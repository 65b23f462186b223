/*
 * Toggles an on-screen csEntryDirectionConduit built from equipment connection data, keeping the
 * conduit in connConduit across runs. A run with the conduit enabled switches it off. Any other
 * run gathers equipment block instances, loads their connection records from
 * repoEquipmentConnection, turns them into conduit data with csEquipmentConnectionHandler and
 * enables a new conduit. Both paths end with a view redraw so the change shows at once.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan.View.Commands
{
    public class CmdShowEquipmentConnections : Command
    {
        private static CmdShowEquipmentConnections _instance;
        /// <summary>
        /// Starts as a disabled conduit with no data, so the first run takes the loading path.
        /// </summary>
        private csEntryDirectionConduit connConduit = new csEntryDirectionConduit(null);
        public CmdShowEquipmentConnections()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdShowEquipmentConnections command.</summary>
        public static CmdShowEquipmentConnections Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npShowEquipmentConnections"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            //Closing Control
            if(connConduit.Enabled)
            {
                // The enabled conduit is switched off and replaced with an unenabled one holding
                // no data.
                connConduit.Enabled = false;
                connConduit = new csEntryDirectionConduit(null);
                doc.Views.Redraw();
                return Result.Success;
            }

            //Existing equipments tests
            List<RhinoObject> equipments = getEquipments(doc);
            // Equipment blocks are instance references carrying an "NPEquipmentID" user string;
            // with none, nothing is loaded.
            if (equipments.Count == 0)
            {
                csLogger.msgBox("There is no equipment block in the document!");
                return Result.Failure;
            }

            // A blank LANDbPath setting stops the command before any records are requested.
            if(string.IsNullOrWhiteSpace(Properties.Settings.Default.LANDbPath))
            {
                csLogger.msgBox("Please select a local db path for equipments from settings!");
                return Result.Failure;
            }

            // IDs are converted to int and de-duplicated, so blocks with IDs "5", "5" and "7"
            // request records for 5 and 7.
            List<csEquipmentConnection> connections = repoEquipmentConnection.GetConnectionRecs(equipments.Select(r => Convert.ToInt32(r.Attributes.GetUserString("NPEquipmentID"))).Distinct().ToList());
            List<csEquipmentConnectionConduitData> connDatas = csEquipmentConnectionHandler.getConduitData(equipments, connections);

            connConduit = new csEntryDirectionConduit(connDatas);
            connConduit.Enabled = true;

            doc.Views.Redraw();
            
            return Result.Success;
        }

        private List<RhinoObject> getEquipments(RhinoDoc doc)
        {
            return doc.Objects.FindByObjectType(ObjectType.InstanceReference).Where(r => r.Attributes.GetUserString("NPEquipmentID") != null).ToList();
        }
    }
}
