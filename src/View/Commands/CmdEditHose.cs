/*
 * Lets the user re-specify one or more hoses. Picked extrusions are mapped through their "HosePLK"
 * user string to distinct hose object ids. Each hose is cleaned with csEventHandler.cleanHose, and
 * its numbers are parsed into a csHose kept per cleaned object before its user strings are wiped.
 * After the modal FormSelectHose closes, CmdMakeHose.makeHose rebuilds the hoses. Depending on
 * FormSelectHose.selectClicked, each hose gets its own kept values, or all hoses get the values
 * chosen in the form.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GarvaVan.View.Commands
{
    public class CmdEditHose : Command
    {
        public static CmdEditHose Instance { get; private set; }
        public override string EnglishName => "npEditHose";

        public CmdEditHose()
        {
            Instance = this;
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Only extrusions can be picked; a cancelled or failed pick returns that result
            // unchanged.
            var selection = RhinoGet.GetMultipleObjects("Select hose(s)", false, ObjectType.Extrusion, out var objRef);
            if (selection != Result.Success) return selection;

            //objRef filtering and checking
            var hoseIds = objRef.Select(r => r.Object().Attributes.GetUserString("HosePLK")).Where(r => !string.IsNullOrWhiteSpace(r)).Distinct().ToList();
            // Picks without a non-blank "HosePLK" string are dropped and pieces sharing one value
            // count once, so zero ids means no hose was picked.
            if (hoseIds.Count == 0)
            {
                csLogger.msgBox("Please select hose objects!");
                return Result.Failure;
            }
            var hoses = hoseIds.Select(r => new ObjRef(new System.Guid(r))).ToList();

            //Result value passing
            var exHose = hoses[0].Object();
            // The type is read from the first hose before the loop below strips every user string.
            var hoseTypeValue = exHose.Attributes.GetUserString("NPHoseType");

            Dictionary<System.Guid, csHose> diameterDict = new Dictionary<System.Guid, csHose>();
            foreach (var guid in hoseIds)
            {
                var objClean = csEventHandler.cleanHose(guid, doc);

                //Reading hose attributes
                var hoseType = objClean.Attributes.GetUserString("NPHoseType");
                var diameter = objClean.Attributes.GetUserString("NPOuterDiameter");
                var bendRad = objClean.Attributes.GetUserString("NPBendRadius");
                var weight = objClean.Attributes.GetUserString("NPWeightKgm");

                // Parsing uses the invariant culture, so "48.3" gives 48.3 even where the system
                // uses a decimal comma.
                double parsedDia, bendingRadius, weightKgM;
                try
                {
                    parsedDia = double.Parse(diameter, CultureInfo.InvariantCulture);
                    bendingRadius = double.Parse(bendRad, CultureInfo.InvariantCulture);
                    // A weight of "Unknown" becomes "-1", so it parses to a Weight of -1.0 instead
                    // of throwing.
                    weight = weight == "Unknown" ? "-1" : weight;
                    weightKgM = double.Parse(weight, CultureInfo.InvariantCulture);
                }
                catch
                {
                    // A hose that fails to parse stays out of diameterDict and keeps its user
                    // strings, so the per-hose branch below does not rebuild it.
                    continue;
                }

                //Filling the dictionary
                diameterDict.Add(objClean.Id, new csHose()
                {
                    Dimension = objClean.Attributes.GetUserString("NPDimension"),
                    ExternalDiameter = parsedDia,
                    TypeName = hoseType,
                    BendingRadius = bendingRadius,
                    Weight = weightKgM,
                });

                //Deleting user strings is at the end, because attributes are needed during cleaning hose!
                objClean.Attributes.DeleteAllUserStrings();
                objClean.CommitChanges();
            }

            // The first hose's type is stored in the formHoseType setting and saved before the
            // form opens.
            Properties.Settings.Default.formHoseType = hoseTypeValue;
            Properties.Settings.Default.Save();

            // The form gets the first hose's full layer path; ShowDialog blocks until it closes,
            // and only then are its static fields read.
            FormSelectHose fSelectHose = new FormSelectHose(doc.Layers[hoses[0].Object().Attributes.LayerIndex].FullPath);
            fSelectHose.BringToFront();
            fSelectHose.ShowDialog();

            //Making new hoses
            if (!FormSelectHose.selectClicked)
            {
                // Each parsed hose is rebuilt on its own layer with its kept values, one makeHose
                // call per hose.
                foreach (var dia in diameterDict)
                {
                    var edgeHose = new ObjRef(dia.Key).Object();
                    var layerIndex = edgeHose.Attributes.LayerIndex;
                    CmdMakeHose.makeHose(new[] { edgeHose }, layerIndex, dia.Value.ExternalDiameter, doc, dia.Value.TypeName, dia.Value.Dimension, dia.Value.BendingRadius, dia.Value.Weight);
                }
            }
            else
            {
                // Every hose in hoses, parsed or not, is rebuilt in one makeHose call with the
                // form's layer, type, diameter, cap, bend radius and weight.
                var layerIndex = FormSelectHose.layerIndex;
                var hoseType = FormSelectHose.hoseType;
                var cap = FormSelectHose.cap;
                var bendRad = FormSelectHose.bendRad;
                var weight = FormSelectHose.weightKgM;
                CmdMakeHose.makeHose(hoses.Select(r => r.Object()).ToArray(), layerIndex, FormSelectHose.extDia, doc, hoseType, cap, bendRad, weight);
            }

            return Result.Success;
        }
    }
}
