/*
 * Computes the weight, total length and centre of gravity of selected pipe walls, pipe fluid
 * contents, or channel and cable-tray walls, and reports them per system and in total. RunCommand
 * keeps prompting for objects; its options cycle and save the calculation mode in application
 * settings. It then turns the selection into pipeline curve objects and hose curves and passes
 * them to one of three calculators. Each calculator groups curves by system (second segment of the
 * layer path) and by leaf layer name, gets a weight per metre from numbers in the layer name and a
 * density, and weights each group's bounding-box centre by its mass. Results go to the log, to a
 * text dot and to a weight form; the pipe calculator also adds hoses and, if enabled,
 * user-weighted unknown blocks. The density table is static and shared across runs, while
 * unknown-weight hoses are gathered per run for selection afterwards.
 */
namespace GarvaVan
{
    using DataAccessLayer;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using GarvaVan.View.Forms;
    using Rhino;
    using Rhino.Commands;
    using Rhino.DocObjects;
    using Rhino.Geometry;
    using Rhino.Input;
    using Rhino.Input.Custom;

    /// <summary>
    /// Rhino command whose only per-run state is the list of unknown-weight hoses; the density
    /// table is static and outlives runs.
    /// </summary>
    public class CmdCalculatePipeWeightCenter : Command
    {
        /// <summary>
        /// Set in the constructor, so Instance returns the most recently constructed command
        /// object, and null before any has been built.
        /// </summary>
        private static CmdCalculatePipeWeightCenter _instance;
        /// <summary>
        /// Hose objects whose NPWeightKgm is "Unknown"; appendHoseWeightForSystem fills it and
        /// RunCommand selects them once the calculation is done.
        /// </summary>
        private List<RhinoObject> WeightUnknownHoseObjs = new List<RhinoObject>();

        public CmdCalculatePipeWeightCenter()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdCalculatePipeWeightCenter command.</summary>
        public static CmdCalculatePipeWeightCenter Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "npCalculatePipeWeightCenter";

        /// <summary>
        /// Densities in kg/m³, keyed by the material names stored in the NPMaterial or MAT user
        /// strings. A name not in this table is looked up through repoMaterial and added, so the
        /// table grows for the life of the process and is shared by every caller of
        /// GetMaterialDensity and HasDensityValue.
        /// </summary>
        internal static Dictionary<string, double> materialDensitiesKgM3 = new()
        {
            { "CuNiFe", 8900.00 },
            { "Aluminium", 2710.00},
            { "Stainless Steel", 8000.00},
            { "Steel", 7850.00},
            { "Galvanized Steel", 7850.00},
            { "HDPE", 950.00},
            { "PPR", 909.00},
            { "C_PVC", 1560.00},
            { "U_PVC", 1560.00 },
            { "GRP", 1800.00 },
        };

        /// <summary>
        /// Prompts until objects are picked and returns Failure on any other prompt result; an
        /// option click changes a saved setting and prompts again. The chosen mode then selects the
        /// calculator, and any hoses of unknown weight are selected and reported afterwards.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Replaced at the start of each run so hoses from an earlier run are not selected
            // again.
            WeightUnknownHoseObjs = new();
            ObjRef[] pipeRefs;
            // Select pipe(s).
            while (true)
            {
                // A new GetObject on each pass, so the option labels show the settings as just
                // changed. WallThickness appears only in ChannelsCabletrays mode and
                // AppendUnknownBlocks only in Pipe mode.
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select pipe(s)");
                go.AcceptNothing(false);
                go.GeometryFilter = ObjectType.AnyObject;
                go.AddOption("CalculationType", Properties.Settings.Default.pipeWeightCalcType);
                if (Properties.Settings.Default.pipeWeightCalcType == "ChannelsCabletrays")
                    go.AddOption("WallThickness", Properties.Settings.Default.pipeWeightWallThk.ToString(CultureInfo.InvariantCulture));
                if (Properties.Settings.Default.pipeWeightCalcType == "Pipe")
                    go.AddOption("AppendUnknownBlocks", Properties.Settings.Default.pipeWeightAppendUnknownBlocks);
                // At least one object with no upper limit (0); pressing Enter with nothing picked
                // is not accepted.
                var res = go.GetMultiple(1, 0);

                if (res == GetResult.Object)
                {
                    pipeRefs = go.Objects();
                    break;
                }
                else if (res == GetResult.Option)
                {
                    switch (go.Option().EnglishName)
                    {
                        // Cycles Pipe → Fluid → ChannelsCabletrays → Pipe, and any other stored
                        // value also becomes Pipe. Saving keeps the mode between sessions.
                        case "CalculationType":
                            if (Properties.Settings.Default.pipeWeightCalcType == "Pipe")
                                Properties.Settings.Default.pipeWeightCalcType = "Fluid";
                            else if (Properties.Settings.Default.pipeWeightCalcType == "Fluid")
                                Properties.Settings.Default.pipeWeightCalcType = "ChannelsCabletrays";
                            else
                                Properties.Settings.Default.pipeWeightCalcType = "Pipe";
                            Properties.Settings.Default.Save();
                            break;
                        case "WallThickness":
                            double d = Properties.Settings.Default.pipeWeightWallThk;
                            // The current thickness is the default. The return value is not
                            // checked, so whatever d holds afterwards is saved; the tray
                            // calculation reads it as millimetres.
                            RhinoGet.GetNumber("Wall Thickness", true, ref d);
                            Properties.Settings.Default.pipeWeightWallThk = d;
                            Properties.Settings.Default.Save();
                            break;
                        case "AppendUnknownBlocks":
                            // Only "No" becomes "Yes"; "Yes" or any other stored value becomes
                            // "No".
                            if (Properties.Settings.Default.pipeWeightAppendUnknownBlocks == "No")
                                Properties.Settings.Default.pipeWeightAppendUnknownBlocks = "Yes";
                            else
                                Properties.Settings.Default.pipeWeightAppendUnknownBlocks = "No";
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else
                    return Result.Failure;
            }

            // Get pipe-line reference list from pipe object references 
            // (object which has "HosePLK" && Curve && ("NPCurveGuid" || "PLK"))
            var pipeGuidRefs = pipeRefs
                .Where(r => r.Object().Attributes.GetUserString("HosePLK") != null)
                .Where(r => r.Curve() != null)
                .Select(r => r.Object())
                .ToList();

            // Runs after pipeGuidRefs has been built from the unfiltered array, so hose curves are
            // kept even if they carry neither NPCurveGuid nor PLK. The non-short-circuit |
            // evaluates both lookups but gives the same result as ||.
            pipeRefs = pipeRefs
                .Where(r => r.Object().Attributes.GetUserString("NPCurveGuid") != null | r.Object().Attributes.GetUserString("PLK") != null)
                .ToArray();

            // Fails only when neither pipe parts nor hoses were found; a selection of hoses alone
            // still goes on to the calculation.
            if (pipeRefs.Count() == 0 && pipeGuidRefs.Count() == 0)
            {
                csLogger.log("PLEASE SELECT PIPE OBJECT(S)!");
                return Result.Failure;
            }

            // Hoses are passed only to the Pipe calculation; Fluid and ChannelsCabletrays modes
            // ignore them.
            var pipeLineObjs = getPipeLineRefs(pipeRefs);
            if (Properties.Settings.Default.pipeWeightCalcType == "Pipe")
                calcWeightCenter(pipeLineObjs, pipeGuidRefs);
            else if (Properties.Settings.Default.pipeWeightCalcType == "ChannelsCabletrays")
                calcChannelsCabletrays(pipeLineObjs);
            else
                calcFluids(pipeLineObjs);
            // Redraw makes the text dot added by the calculator visible.
            doc.Views.Redraw();
            if (WeightUnknownHoseObjs.Count > 0)
            {
                // Replaces the user's selection with the unknown-weight hoses, so they are
                // highlighted when the message box appears.
                doc.Objects.UnselectAll();
                foreach (var item in WeightUnknownHoseObjs) doc.Objects.Select(item.Id, true, true);
                doc.Views.Redraw();
                csLogger.msgBox("Selected hose(s) weights are unknown!");
            }
            return Result.Success;
        }

        /// <summary>
        /// Tray walls: the leaf layer name carries the section as its second '_' segment, such as
        /// Tray_100x50 (width x side height, mm). The wall thickness comes from settings and the
        /// density from the material of the group's first object.
        /// </summary>
        private void calcChannelsCabletrays(List<RhinoObject> trayObjs)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Splits the layer path on each ':' character and drops empty entries, so
            // 'Deck::Cable::Tray_100x50' gives system 'Cable'. Objects on layers less than two
            // levels deep give no system and are never grouped.
            List<string> systems = trayObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Count() >= 2)
                                                            .Select(r => r[1]).Distinct().ToList();
            // Leaf names only; the same name under two systems is grouped separately by the system
            // filter inside the loop.
            List<string> layerNames = trayObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].Name).Distinct().ToList();

            var pairs = new Dictionary<string, (double, double, double, double, double)>(); //Weight,Length,LCG,TCG,VCG

            // Moments are summed here as model coordinate × kg; they become metres only when
            // divided by weight and by 1000 at the end.
            double totalLengthM = 0, totalWeightKg = 0, totalLcgM = 0, totalTcgM = 0, totalVcgM = 0;

            foreach (var system in systems)
            {
                double totalLengthM_bySys = 0, totalWeightKg_bySys = 0, totalLcgM_bySys = 0, totalTcgM_bySys = 0, totalVcgM_bySys = 0;

                foreach (var layerName in layerNames)
                {
                    List<RhinoObject> trayObjectsByLayer;

                    try
                    {
                        // An object belongs to a group when its layer name matches exactly and the
                        // system is the second segment of its full layer path.
                        trayObjectsByLayer = trayObjs.Where(r => { return (doc.Layers[r.Attributes.LayerIndex].Name == layerName) && (doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1) == system); }).ToList();

                        // Every leaf name is tried for every system, so combinations with no
                        // objects are skipped here.
                        if (trayObjectsByLayer.Count == 0) continue;

                        List<Curve> trayCrvsOnLayer = trayObjectsByLayer.Select(r => r.Geometry as Curve).ToList();
                        // Curve lengths are in model units and are treated as millimetres by the
                        // /1000 steps below.
                        double totalLengthOfLayerMM = trayCrvsOnLayer.Select(r => r.GetLength()).Sum();

                        // Calculate weight 
                        var hw = layerName.Split('_')[1].Split('x');
                        // Commas become points, so '62,5' parses as 62.5 under the invariant
                        // culture; a name with no '_' or a non-number throws into the catch below.
                        double trayWidthMM = double.Parse(hw.First().Replace(",", "."), CultureInfo.InvariantCulture);
                        double traySideHeightMM = double.Parse(hw.Last().Replace(",", "."), CultureInfo.InvariantCulture);
                        double trayThkMM = Properties.Settings.Default.pipeWeightWallThk;

                        double trayBottomHeight_inMM = trayWidthMM - 2 * trayThkMM;
                        double traySideWidth_inMM = traySideHeightMM - 2 * trayThkMM;

                        // Hollow-rectangle area: outer width × height minus inner (width−2t) ×
                        // (height−2t). For 100x50 with t = 2 this is 5000 − 96 × 46 = 584 mm², or
                        // 0.000584 m², which at Steel 7850 gives about 4.58 kg/m.
                        double trayCrossSectionArea_light_mm2 = trayWidthMM * traySideHeightMM;
                        double trayCrossSectionArea_in_mm2 = trayBottomHeight_inMM * traySideWidth_inMM;
                        double trayCrossSectionArea_mm2 = trayCrossSectionArea_light_mm2 - trayCrossSectionArea_in_mm2;

                        double trayCrossSectionArea_m2 = trayCrossSectionArea_mm2 / 1000000.00;

                        // Material is read from the first object of the group only; NPMaterial
                        // takes priority and MAT is the fallback.
                        string mat = trayObjectsByLayer.First().Attributes.GetUserString("NPMaterial");
                        if (string.IsNullOrWhiteSpace(mat)) mat = trayObjectsByLayer.First().Attributes.GetUserString("MAT");
                        // Only logs and continues. GetMaterialDensity then throws for a material
                        // with no density, and the catch below ends the command.
                        if (!HasDensityValue(mat))
                        {
                            csLogger.log($"MATERIAL '{mat}' DENSITY IS NOT DEFINED!");
                        }
                        double weightPerMeter_Kg = trayCrossSectionArea_m2 * GetMaterialDensity(mat);
                        // Length in mm / 1000 × kg/m gives the group weight in kg.
                        double weightOfLayerKg = totalLengthOfLayerMM / 1000.00 * weightPerMeter_Kg;

                        totalLengthM += totalLengthOfLayerMM / 1000.00;
                        totalWeightKg += weightOfLayerKg;
                        totalLengthM_bySys += totalLengthOfLayerMM / 1000.00;
                        totalWeightKg_bySys += weightOfLayerKg;

                        // Calculate mass center
                        // Bounding box
                        BoundingBox bbxOnLayer = getBBoxOfCurves(trayCrvsOnLayer);
                        var chX = bbxOnLayer.Center.X * weightOfLayerKg;
                        var chY = bbxOnLayer.Center.Y * weightOfLayerKg;
                        var chZ = bbxOnLayer.Center.Z * weightOfLayerKg;

                        totalLcgM += chX;
                        totalTcgM += chY;
                        totalVcgM += chZ;

                        totalLcgM_bySys += chX;
                        totalTcgM_bySys += chY;
                        totalVcgM_bySys += chZ;
                    }
                    catch
                    {
                        // Any failure in a group, including parsing and density lookup, shows the
                        // layer name and throws a new exception. The command then ends with no
                        // totals, text dot or form.
                        csLogger.msgBox($"LAYER '{layerName}' HAS INVALID FORMAT!");
                        throw new System.Exception();
                    }
                }
                // Per-system centre = summed moments / system weight / 1000, in metres. For
                // example, 10 kg at X 2000 and 30 kg at X 6000 give (20000 + 180000) / 40 / 1000 =
                // 5 m.
                pairs.Add(system, (totalWeightKg_bySys, totalLengthM_bySys, totalLcgM_bySys / totalWeightKg_bySys / 1000.00, totalTcgM_bySys / totalWeightKg_bySys / 1000.00, totalVcgM_bySys / totalWeightKg_bySys / 1000.00));
            }
            // The Total row covers every group of every system and is added after all the system
            // rows.
            pairs.Add("Total", (totalWeightKg, totalLengthM, totalLcgM / totalWeightKg / 1000.00, totalTcgM / totalWeightKg / 1000.00, totalVcgM / totalWeightKg / 1000.00));

            csLogger.log($"Total weight of selected channels & cabletrays: {totalWeightKg} Kg.");
            csLogger.log($"Total length of selected channels & cabletrays: {totalLengthM} m.");
            csLogger.log($"LCG of selected channels & cabletrays: {totalLcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"TCG of selected channels & cabletrays: {totalTcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"VCG of selected channels & cabletrays: {totalVcgM / totalWeightKg / 1000.00} m.");
            // The text dot stays in model units, so the /1000 conversion used for the logged
            // values is left out here.
            doc.Objects.AddTextDot("CoG of channels & cabletrays", new Point3d(totalLcgM / totalWeightKg, totalTcgM / totalWeightKg, totalVcgM / totalWeightKg));
            // Shown modeless, so the command returns while the form stays open.
            FormWeightInfo formPipeWeights = new FormWeightInfo(pairs, "Channels && Cabletrays Weights");
            formPipeWeights.BringToFront();
            formPipeWeights.Show();
        }

        /// <summary>
        /// Fluid contents: the density comes per system from the database rather than per material.
        /// A system without a density is logged, gets no row, and its pipes add neither length nor
        /// weight.
        /// </summary>
        private void calcFluids(List<RhinoObject> pipeLineObjs)
        {
            // One database read per run, done before any layer is processed.
            var fluids = getFluidDensities();
            var doc = RhinoDoc.ActiveDoc;
            // Unlike Pipe mode, every leaf layer name is used, not only those of layers holding
            // NPType PIPE objects.
            List<string> layerNames = pipeLineObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].Name).Distinct().ToList();
            List<string> systems = pipeLineObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Count() >= 2).Select(r => r[1]).Distinct().ToList();

            var pairs = new Dictionary<string, (double, double, double, double, double)>(); //Weight,Length,LCG,TCG,VCG

            double totalLengthM = 0, totalWeightKg = 0, totalLcgM = 0, totalTcgM = 0, totalVcgM = 0;

            foreach (var system in systems)
            {
                double totalLengthM_bySys = 0, totalWeightKg_bySys = 0, totalLcgM_bySys = 0, totalTcgM_bySys = 0, totalVcgM_bySys = 0;

                if (!fluids.ContainsKey(system))
                    csLogger.log($"FLUID DENSITY FOR SYSTEM '{system}' IS NOT DEFINED!");
                else
                {
                    var rho = fluids[system];
                    foreach (var layerName in layerNames)
                    {
                        List<RhinoObject> pipeObjectsByLayer;

                        try
                        {
                            pipeObjectsByLayer = pipeLineObjs.Where(r => (doc.Layers[r.Attributes.LayerIndex].Name == layerName) && (doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1) == system)).ToList();
                            if (pipeObjectsByLayer.Count == 0) continue;

                            List<Curve> pipeCrvsOnLayer = pipeObjectsByLayer.Select(r => r.Geometry as Curve).ToList();
                            double totalLengthOfLayerMM = pipeCrvsOnLayer.Select(r => r.GetLength()).Sum();
                            totalLengthM += totalLengthOfLayerMM / 1000.00;
                            totalLengthM_bySys += totalLengthOfLayerMM / 1000.00;

                            // Calculate fluid weight of the layer
                            double id = double.Parse(layerName.Split('_').Last().Split('x').First().Replace(",", "."), CultureInfo.InvariantCulture);
                            double od = double.Parse(layerName.Split('_').Last().Split('x').Last().Replace(",", "."), CultureInfo.InvariantCulture);
                            double thk = id - 2 * od;
                            double internalArea_mm2 = (Math.PI * (thk / 2) * (thk / 2));
                            double internalArea_m2 = internalArea_mm2 / 1000000.00;
                            double weightPerMeterFluid_Kg = internalArea_m2 * rho; //kg
                            // Layer fluid weight in kg = length in m × kg/m.
                            double weightOfLayerFluidKg = totalLengthOfLayerMM / 1000.00 * weightPerMeterFluid_Kg;
                            totalWeightKg += weightOfLayerFluidKg;
                            totalWeightKg_bySys += weightOfLayerFluidKg;

                            // Calculate weight center
                            // Bounding box
                            BoundingBox bbxOnLayer = getBBoxOfCurves(pipeCrvsOnLayer);
                            // Same bounding-box-centre moment as in the other modes, using the
                            // fluid weight.
                            var geomWtCentPX = bbxOnLayer.Center.X * weightOfLayerFluidKg;
                            var geomWtCentPY = bbxOnLayer.Center.Y * weightOfLayerFluidKg;
                            var geomWtCentPZ = bbxOnLayer.Center.Z * weightOfLayerFluidKg;

                            totalLcgM += geomWtCentPX;
                            totalTcgM += geomWtCentPY;
                            totalVcgM += geomWtCentPZ;

                            totalLcgM_bySys += geomWtCentPX;
                            totalTcgM_bySys += geomWtCentPY;
                            totalVcgM_bySys += geomWtCentPZ;
                        }
                        catch
                        {
                            csLogger.msgBox($"LAYER '{layerName}' HAS INVALID FORMAT!");
                            throw new System.Exception();
                        }
                    }
                    // Reached only for systems with a density, after their layer loop has
                    // finished.
                    pairs.Add(system, (totalWeightKg_bySys, totalLengthM_bySys, totalLcgM_bySys / totalWeightKg_bySys / 1000.00, totalTcgM_bySys / totalWeightKg_bySys / 1000.00, totalVcgM_bySys / totalWeightKg_bySys / 1000.00));
                }
            }
            pairs.Add("Total", (totalWeightKg, totalLengthM, totalLcgM / totalWeightKg / 1000.00, totalTcgM / totalWeightKg / 1000.00, totalVcgM / totalWeightKg / 1000.00));

            csLogger.log($"Total weight of fluids inside selected pipes: {totalWeightKg} Kg.");
            csLogger.log($"Total length of selected pipes: {totalLengthM} m.");
            csLogger.log($"LCG of fluids in selected pipes: {totalLcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"TCG of fluids in selected pipes: {totalTcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"VCG of fluids in selected pipes: {totalVcgM / totalWeightKg / 1000.00} m.");
            doc.Objects.AddTextDot("CoG of Fluids", new Point3d(totalLcgM / totalWeightKg, totalTcgM / totalWeightKg, totalVcgM / totalWeightKg));
            FormWeightInfo formPipeWeights = new FormWeightInfo(pairs, "Fluid Weights");
            formPipeWeights.BringToFront();
            formPipeWeights.Show();
        }

        /// <summary>
        /// Maps system name to FluidDensity for the systems visible under the configured company
        /// code; a new pipingEntities context is opened and disposed on each call.
        /// </summary>
        private Dictionary<string, double> getFluidDensities()
        {
            var fluidDensities = new Dictionary<string, double>();    // by systems

            using (var db = new pipingEntities())
            {
                // Systems with ShowTo 1, or with ShowTo equal to the configured company code, are
                // loaded. A system without FluidDensity is left out, so it is reported as not
                // defined; a repeated system name makes this throw.
                var systems = db.PipeSystem.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                foreach (var sys in systems.Where(r => r.FluidDensity != null)) fluidDensities.Add(sys.Name, sys.FluidDensity.Value);
            }

            return fluidDensities;
        }

        /// <summary>
        /// Each selected part names its pipeline curve by NPCurveGuid, or by PLK when that is
        /// absent. The distinct strings are compared with the string form of every curve object's
        /// Id in the active document, which is Guid's default lowercase hyphenated form. Parts that
        /// point at the same curve yield it once, and a string that matches no curve adds nothing.
        /// </summary>
        private List<RhinoObject> getPipeLineRefs(ObjRef[] pipeRefs)
        {
            var curveGuids = pipeRefs.Select(r => (r.Object().Attributes.GetUserString("NPCurveGuid"), r.Object().Attributes.GetUserString("PLK"))).Select(r => r.Item1 == null ? r.Item2 : r.Item1).Distinct().ToList();
            return RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Curve).Where(r => curveGuids.Contains(r.Id.ToString())).ToList();
        }

        /// <summary>
        /// On a cache miss, asks repoMaterial once and caches the answer. Any exception from that
        /// lookup, or from a null name, is swallowed, so the final indexer throws when no density
        /// was cached.
        /// </summary>
        internal static double GetMaterialDensity(string material)
        {
            try
            {
                if (!materialDensitiesKgM3.ContainsKey(material))
                    materialDensitiesKgM3.Add(material, repoMaterial.GetMaterialDensity(material));
            }
            catch { }
            return materialDensitiesKgM3[material];
        }
        /// <summary>
        /// Uses the same fill-on-miss as GetMaterialDensity but reports whether a density is now
        /// cached, so the GetMaterialDensity call that follows it is a plain lookup.
        /// </summary>
        internal static bool HasDensityValue(string material)
        {
            try
            {
                if (!materialDensitiesKgM3.ContainsKey(material))
                    materialDensitiesKgM3.Add(material, repoMaterial.GetMaterialDensity(material));
            }
            catch { }
            return materialDensitiesKgM3.ContainsKey(material);
        }
        /// <summary>
        /// Pipe walls: groups curves as the tray calculation does, but reads outside diameter and
        /// wall thickness from the last '_' segment of the layer name. It adds optional
        /// unknown-block weights first and, after each system, appends that system's hoses to the
        /// totals.
        /// </summary>
        private void calcWeightCenter(List<RhinoObject> pipeLineObjs, List<RhinoObject> hoseCrvObjs)
        {
            var doc = RhinoDoc.ActiveDoc;
            List<string> systems = pipeLineObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Count() >= 2)
                                                            .Select(r => r[1]).Distinct().ToList();
            // Hose systems take the same depth guard, so a hose on a top-level layer gives no system.
            systems.AddRange(hoseCrvObjs.Select(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Count() >= 2).Select(r => r[1]));
            systems = systems.Distinct().ToList();
            // Only leaf names of layers holding at least one NPType PIPE object are tried. The
            // group filter below then takes every pipeline object on that layer name and system,
            // whatever its type.
            List<string> layerNames = pipeLineObjs.Where(r => r.Attributes.GetUserString("NPType") == "PIPE")
                                                    .Select(r => doc.Layers[r.Attributes.LayerIndex].Name).Distinct().ToList();

            var pairs = new Dictionary<string, (double, double, double, double, double)>(); //Weight,Length,LCG,TCG,VCG

            double totalLengthM = 0, totalWeightKg = 0, totalLcgM = 0, totalTcgM = 0, totalVcgM = 0;

            // Unknown blocks are added before any system. The form's row (its centre in metres) goes
            // into the weight and, as weight × centre in model units, the moment totals; no length is added.
            if (Properties.Settings.Default.pipeWeightAppendUnknownBlocks == "Yes")
            {
                // Opens a modal form for every block instance without NPType and NPMaterial; a
                // null key means the form closed without Calculate.
                var keyVal = GetUnknownBlocksWeight(doc);
                if (keyVal.Key != null)
                {
                    pairs.Add(keyVal.Key, keyVal.Value);
                    totalWeightKg += keyVal.Value.Item1;
                    // The form gives centres in metres, so multiplying by 1000 returns them to
                    // model units. For example, 50 kg at 3.2 m adds 50 × 3.2 × 1000 = 160000 to
                    // the X moment, on the same scale as the pipe moments.
                    totalLcgM += keyVal.Value.Item3 * keyVal.Value.Item1 * 1000.00;
                    totalTcgM += keyVal.Value.Item4 * keyVal.Value.Item1 * 1000.00;
                    totalVcgM += keyVal.Value.Item5 * keyVal.Value.Item1 * 1000.00;
                }
            }
            // Systems that come only from hoses also pass through here; their layer loop finds
            // nothing, so their pipe row has zero weight and length.
            foreach (var system in systems)
            {
                double totalLengthM_bySys = 0, totalWeightKg_bySys = 0, totalLcgM_bySys = 0, totalTcgM_bySys = 0, totalVcgM_bySys = 0;

                foreach (var layerName in layerNames)
                {
                    List<RhinoObject> pipeObjectsByLayer; //objects at the same layer (System-Dn_OdxThk)

                    try
                    {
                        pipeObjectsByLayer = pipeLineObjs.Where(r => { return (doc.Layers[r.Attributes.LayerIndex].Name == layerName) && (doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1) == system); }).ToList();

                        if (pipeObjectsByLayer.Count == 0) continue;

                        List<Curve> pipeCrvsOnLayer = pipeObjectsByLayer.Select(r => r.Geometry as Curve).ToList();
                        double totalLengthOfLayerMM = pipeCrvsOnLayer.Select(r => r.GetLength()).Sum();

                        // Calculate weight 
                        var ododiam = layerName.Split('_').Last().Split('x');
                        // Outside diameter, then wall thickness: 'Bilge-DN40_48,3x2,6' gives od
                        // 48.3, thk 2.6 and bore 48.3 − 5.2 = 43.1.
                        double od = double.Parse(ododiam.First().Replace(",", "."), CultureInfo.InvariantCulture);
                        double thk = double.Parse(ododiam.Last().Replace(",", "."), CultureInfo.InvariantCulture);
                        double diam = od - 2 * thk;

                        double bodyCrossSectionArea_od_mm2 = Math.PI * (od / 2) * (od / 2);
                        double bodyCrossSectionArea_in_mm2 = Math.PI * (diam / 2) * (diam / 2);
                        // Ring area π/4 × (48.3² − 43.1²) = π/4 × 475.28 ≈ 373.3 mm², or 0.0003733
                        // m², which at Steel 7850 gives about 2.93 kg/m.
                        double bodyCrossSectionArea_thk_mm2 = bodyCrossSectionArea_od_mm2 - bodyCrossSectionArea_in_mm2;

                        double bodyCrossSectionArea_thk_m2 = bodyCrossSectionArea_thk_mm2 / 1000000.00;

                        string mat = pipeObjectsByLayer.First().Attributes.GetUserString("NPMaterial");
                        if (string.IsNullOrWhiteSpace(mat)) mat = pipeObjectsByLayer.First().Attributes.GetUserString("MAT");
                        // As in the tray calculation, an undefined density is only logged here and
                        // then throws in GetMaterialDensity.
                        if (!HasDensityValue(mat))
                        {
                            csLogger.log($"MATERIAL '{mat}' DENSITY IS NOT DEFINED!");
                        }
                        double weightPerMeterPipe_Kg = bodyCrossSectionArea_thk_m2 * GetMaterialDensity(mat);
                        double weightOfLayerPipeKg = totalLengthOfLayerMM / 1000.00 * weightPerMeterPipe_Kg;

                        totalLengthM += totalLengthOfLayerMM / 1000.00;
                        totalWeightKg += weightOfLayerPipeKg;
                        totalLengthM_bySys += totalLengthOfLayerMM / 1000.00;
                        totalWeightKg_bySys += weightOfLayerPipeKg;

                        // Calculate mass center
                        // Bounding box
                        BoundingBox bbxOnLayer = getBBoxOfCurves(pipeCrvsOnLayer);
                        var geomWtCentPX = bbxOnLayer.Center.X * weightOfLayerPipeKg;
                        var geomWtCentPY = bbxOnLayer.Center.Y * weightOfLayerPipeKg;
                        var geomWtCentPZ = bbxOnLayer.Center.Z * weightOfLayerPipeKg;

                        totalLcgM += geomWtCentPX;
                        totalTcgM += geomWtCentPY;
                        totalVcgM += geomWtCentPZ;

                        totalLcgM_bySys += geomWtCentPX;
                        totalTcgM_bySys += geomWtCentPY;
                        totalVcgM_bySys += geomWtCentPZ;
                    }
                    catch
                    {
                        // Ends the whole command; rows and totals built so far are not shown.
                        csLogger.msgBox($"LAYER '{layerName}' HAS INVALID FORMAT!");
                        throw new System.Exception();
                    }
                }

                pairs.Add(system, (totalWeightKg_bySys, totalLengthM_bySys, totalLcgM_bySys / totalWeightKg_bySys / 1000.00, totalTcgM_bySys / totalWeightKg_bySys / 1000.00, totalVcgM_bySys / totalWeightKg_bySys / 1000.00));

                // add hose weight of the system to the totals.
                appendHoseWeightForSystem(system, hoseCrvObjs, ref pairs, ref totalWeightKg, ref totalLengthM, ref totalLcgM, ref totalTcgM, ref totalVcgM);
            }

            // The Total row includes unknown blocks and hoses as well as pipes; the block weight
            // adds no length.
            pairs.Add("Total", (totalWeightKg, totalLengthM, totalLcgM / totalWeightKg / 1000.00, totalTcgM / totalWeightKg / 1000.00, totalVcgM / totalWeightKg / 1000.00));

            csLogger.log($"Total weight of selected pipes: {totalWeightKg} Kg.");
            csLogger.log($"Total length of selected pipes: {totalLengthM} m.");
            csLogger.log($"LCG of selected pipes: {totalLcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"TCG of selected pipes: {totalTcgM / totalWeightKg / 1000.00} m.");
            csLogger.log($"VCG of selected pipes: {totalVcgM / totalWeightKg / 1000.00} m.");
            // Model-unit coordinates, like the other text dots.
            doc.Objects.AddTextDot("CoG of Pipes", new Point3d(totalLcgM / totalWeightKg, totalTcgM / totalWeightKg, totalVcgM / totalWeightKg));
            FormWeightInfo formPipeWeights = new FormWeightInfo(pairs, "Pipe Weights");
            formPipeWeights.BringToFront();
            formPipeWeights.Show();
        }
        /// <summary>
        /// Lists every block instance in the document (not only in the selection) that has neither
        /// NPType nor NPMaterial, by definition name. Each row gets a weight and a bounding-box
        /// centre in metres, and the user sets the weights in a modal dialog. The result is read
        /// afterwards from the form's static CalculateClicked and PairTotal.
        /// </summary>
        private KeyValuePair<string, (double, double, double, double, double)> GetUnknownBlocksWeight(RhinoDoc doc)
        {
            List<RhinoObject> unknownBlocks = doc.Objects
                .FindByObjectType(ObjectType.InstanceReference)
                .Where(r => string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPType")) && string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPMaterial")))
                .ToList();
            List<(string, double, double, double, double)> blockNameWeights = new List<(string, double, double, double, double)>();
            foreach (var item in unknownBlocks)
            {
                var cPt = item.Geometry.GetBoundingBox(true).Center;
                // Each row starts with weight 0.0, and its centre is divided by 1000 to give
                // metres, matching the layout of the other rows.
                blockNameWeights.Add((((item as InstanceObject).InstanceDefinition).Name, 0.0, cPt.X / 1000, cPt.Y / 1000, cPt.Z / 1000));
            }
            FormUnknownBlockWeights formUnknownBlockWeights = new FormUnknownBlockWeights(blockNameWeights);
            formUnknownBlockWeights.TopMost = true;
            formUnknownBlockWeights.BringToFront();
            formUnknownBlockWeights.ShowDialog();
            if (FormUnknownBlockWeights.CalculateClicked)
                return FormUnknownBlockWeights.PairTotal;
            else
                return new KeyValuePair<string, (double, double, double, double, double)>(null, (-1, -1, -1, -1, -1));
        }
        /// <summary>
        /// Adds one '{system}-Hose' row and adds each hose's weight, length and moments both to the
        /// system's own sums and, through the ref parameters, to the caller's running totals.
        /// Nothing is added when the system has no hoses.
        /// </summary>
        private void appendHoseWeightForSystem(string system, List<RhinoObject> hoseCrvObjs, ref Dictionary<string, (double, double, double, double, double)> weightsByLayers, ref double totalWeightKg, ref double totalLengthM, ref double totalLcgM, ref double totalTcgM, ref double totalVcgM)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Hoses are matched to a system only by the second segment of their full layer path.
            List<RhinoObject> hoseObjectsBySystem = hoseCrvObjs.Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Split("::".ToArray(), StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1) == system).ToList();//available hoses under the system;
            if (hoseObjectsBySystem.Count == 0) return;
            double totalLengthM_bySys = 0, totalWeightKg_bySys = 0, totalLcgM_bySys = 0, totalTcgM_bySys = 0, totalVcgM_bySys = 0;
            foreach (var ho in hoseObjectsBySystem)
            {
                // NPWeightKgm holds kg per metre as an invariant-culture number, or "Unknown", or
                // nothing; the two non-numeric cases skip the hose, so it adds neither weight nor
                // length.
                var weightKgm = ho.Attributes.GetUserString("NPWeightKgm");
                if (weightKgm == "Unknown")
                {
                    WeightUnknownHoseObjs.Add(ho);
                    continue;
                }
                else if (weightKgm == null)
                {
                    csLogger.log($"Failed to get weight info of hose '{ho.Id}'");
                    continue;
                }
                double weightKgmD = double.Parse(weightKgm, CultureInfo.InvariantCulture);
                // Bend radius must be present and numeric, or Parse throws. This call runs outside
                // any try block, so that exception ends the command.
                double hoseBendR = double.Parse(ho.Attributes.GetUserString("NPBendRadius"), CultureInfo.InvariantCulture);
                // Length and centre come from the curve that CmdMakeHose.bendFromCorners returns
                // for the object, its bend radius and 0.1, not from the stored geometry directly.
                Curve hoseCrv = CmdMakeHose.bendFromCorners(ho, hoseBendR, 0.1);
                BoundingBox hoseBBox = hoseCrv.GetBoundingBox(true);

                double hoseLengthM = hoseCrv.GetLength() / 1000.00;
                // For example, 2.5 m at 1.2 kg/m gives 3 kg, and a centre X of 4000 adds 12000 to
                // the X moment.
                double totWeightKg = hoseLengthM * weightKgmD;

                double lcgM = hoseBBox.Center.X * totWeightKg;
                double tcgM = hoseBBox.Center.Y * totWeightKg;
                double vcgM = hoseBBox.Center.Z * totWeightKg;

                totalLengthM += hoseLengthM;
                totalWeightKg += totWeightKg;
                totalLcgM += lcgM;
                totalTcgM += tcgM;
                totalVcgM += vcgM;

                totalLengthM_bySys += hoseLengthM;
                totalWeightKg_bySys += totWeightKg;
                totalLcgM_bySys += lcgM;
                totalTcgM_bySys += tcgM;
                totalVcgM_bySys += vcgM;
            }
            // If every hose of the system was skipped, this row has zero weight and length.
            weightsByLayers.Add($"{system}-Hose", (totalWeightKg_bySys, totalLengthM_bySys, totalLcgM_bySys / totalWeightKg_bySys / 1000.00, totalTcgM_bySys / totalWeightKg_bySys / 1000.00, totalVcgM_bySys / totalWeightKg_bySys / 1000.00));
        }
        /// <summary>
        /// Unions the tight bounding box of each curve into one box, starting from
        /// BoundingBox.Empty; callers always pass at least one curve.
        /// </summary>
        private BoundingBox getBBoxOfCurves(List<Curve> pipeCrvs)
        {
            BoundingBox totalBBox = BoundingBox.Empty;
            foreach (var pip in pipeCrvs)
            {
                totalBBox.Union(pip.GetBoundingBox(true));
            }
            return totalBBox;
        }
    }
}
