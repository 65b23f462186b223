/*
 * Rhino command "npFlipChannelTray" that flips channels and cable trays. It collects the distinct
 * centreline ids of the picked parts, deletes the parts, selects the centrelines, and rebuilds
 * them with fromFlip set. Each centreline is routed by its NPType user string: CHANNEL goes to
 * CmdMakeChannel and CABLETRAY goes to CmdMakeCableTray.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdFlipChannelTray : Command
    {
        static CmdFlipChannelTray _instance;
        public CmdFlipChannelTray()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdFlipChannelTray command.</summary>
        public static CmdFlipChannelTray Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npFlipChannelTray"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Select channel/plate(s)
            Result rc;
            ObjRef[] channelRefs;
            rc = RhinoGet.GetMultipleObjects("Select channel or tray part(s)", false, ObjectType.Brep | ObjectType.InstanceReference, out channelRefs);

            if (rc != Result.Success) return rc;

            // The ids are read before the parts are deleted. Distinct means that picking three
            // parts of one run still rebuilds that run only once.
            var selChannelGuids = channelRefs.Select(r => r.Object().Attributes.GetUserString("NPCurveGuid")).Distinct().ToArray();

            // Delete objects that will be rebuilt
            foreach (var channelRef in channelRefs)
            {
                doc.Objects.Delete(channelRef, true, true);

                // Also delete block if it is blocktray
                if (channelRef.Object() is InstanceObject)
                {
                    doc.Objects.Delete(channelRef.Object(), true, true);
                }
            }

            // The earlier selection is cleared so that only the centrelines being rebuilt end up
            // selected.
            doc.Objects.UnselectAll();
            foreach (var guid in selChannelGuids.Select(r => new ObjRef(new Guid(r))).ToArray())
                doc.Objects.Select(guid.ObjectId, true, true);

            doc.Views.Redraw();

            // Make flipped new channel object(s)
            CmdMakeChannel.makeChannel(selChannelGuids.Select(r => new ObjRef(new Guid(r))).Where(r => r.Object().Attributes.GetUserString("NPType") == "CHANNEL").ToArray(), fromFlip: true);
            CmdMakeCableTray.makeTrays(selChannelGuids.Select(r => new ObjRef(new Guid(r))).Where(r => r.Object().Attributes.GetUserString("NPType") == "CABLETRAY").ToArray(), fromFlip: true);

            doc.Views.Redraw();

            return Result.Success;
        }
    }
}
