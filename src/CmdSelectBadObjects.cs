/*
 * Rhino command "npSelectBadObjects" that selects non-curve objects on layers whose full path
 * contains PIPING MODEL and that carry none of the user strings NPCurveGuid, PLK, onPipe or
 * HosePLK. An option prompt first toggles two saved settings that decide whether flange and valve
 * blocks join the result. Every non-block object that passes these filters is selected. Block
 * instances are selected only when their definition name matches the elbow, tee, _YE_ or _REDU_
 * patterns, or the flange and valve patterns when those are enabled.
 */
using GarvaVan.DataAccessLayer;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public class CmdSelectBadObjects : Command
    {
        static CmdSelectBadObjects _instance;
        public CmdSelectBadObjects()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdSelectBadObjects command.</summary>
        public static CmdSelectBadObjects Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npSelectBadObjects"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Change Properties.Settings.Default values
            while (true)
            {
                GetOption gos = new GetOption();
                gos.SetCommandPrompt("Press Enter to Continue..");
                // Each option shows its current True or False value. Picking an option flips that
                // flag and saves the settings at once, then the prompt repeats; Enter or any other
                // result ends the loop.
                gos.AddOption("IncludeFlanges", Properties.Settings.Default.badObjIncFlanges.ToString());
                gos.AddOption("IncludeValves", Properties.Settings.Default.badObjIncValves.ToString());
                GetResult getResult = gos.Get();
                if (getResult == GetResult.Option)
                {
                    // OptionIndex is 1-based in AddOption order, so 1 is IncludeFlanges and 2 is
                    // IncludeValves.
                    switch (gos.OptionIndex())
                    {
                        case 1: Properties.Settings.Default.badObjIncFlanges = !Properties.Settings.Default.badObjIncFlanges; Properties.Settings.Default.Save(); break;
                        case 2: Properties.Settings.Default.badObjIncValves = !Properties.Settings.Default.badObjIncValves; Properties.Settings.Default.Save(); break;
                    }
                }
                else break;
            }


            // get all objects in doc
            var rhObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject);

            // skip curves and objects bound to pipes
            var allViewableWoDims = rhObjs.Where(r => r.ObjectType != ObjectType.Curve).
                                       Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("PIPING MODEL")).
                                       Where(r => r.Attributes.GetUserString("NPCurveGuid") == null & r.Attributes.GetUserString("PLK") == null & r.Attributes.GetUserString("onPipe") == null & r.Attributes.GetUserString("HosePLK") == null).ToArray();


            // get simple parts except flanges & valves
            var badObjs = allViewableWoDims.Where(r => !((int)r.ObjectType == 4096)).ToArray();


            // Get Elbows
            badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && ((InstanceObject)r).InstanceDefinition.Name.Contains(@"ELBOW"))).ToArray();
            // Get Tees
            badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && ((InstanceObject)r).InstanceDefinition.Name.Contains(@"TEE"))).ToArray();
            // Get Whips
            badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && ((InstanceObject)r).InstanceDefinition.Name.Contains(@"_YE_"))).ToArray();
            // Get Reducers
            badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && ((InstanceObject)r).InstanceDefinition.Name.Contains(@"_REDU_"))).ToArray();
            // Flanges are recognised by the name prefix IFL_, DFL_ or FL_; the | operator
            // evaluates all three tests.
            if (Properties.Settings.Default.badObjIncFlanges)
            {
                // Get Flanges
                badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && (((InstanceObject)r).InstanceDefinition.Name.StartsWith(@"IFL_") | ((InstanceObject)r).InstanceDefinition.Name.StartsWith(@"DFL_") | ((InstanceObject)r).InstanceDefinition.Name.StartsWith(@"FL_")))).ToArray();
            }
            if (Properties.Settings.Default.badObjIncValves)
            {
                // Get Valves
                badObjs = badObjs.Union(allViewableWoDims.Where(r => ((int)r.ObjectType == 4096) && ((InstanceObject)r).InstanceDefinition.Name.Contains(@"VALVE"))).ToArray();
            }



            doc.Objects.UnselectAll();
            foreach (var item in badObjs)
            {
                // The objects gathered by the type, layer, user-string and name filters are the
                // only ones left selected, because the earlier selection was cleared.
                item.Select(true, true);
            }

            doc.Views.Redraw();

            return Result.Success;
        }
    }
}
