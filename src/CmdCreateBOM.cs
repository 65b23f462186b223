/*
 * Builds a bill of materials from the active Rhino document and opens it in a form. RunCommand
 * first runs the warning checks and loads the purchase-code table. It then calls GetPipeMeters for
 * curve, insulation and hose lengths and GetPipeBlocks for counted fittings and penetration
 * blocks, either once or once per open piping system. Both methods add rows to one shared
 * dictionary: a row whose key already exists gets more count or length instead of a new entry.
 * Purchase codes are looked up by separately built pcKey strings. Block instances that cannot be
 * classified are gathered in badObjs and selected for the user at the end.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Logic.Extensions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GarvaVan
{
    public class CmdCreateBOM : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        private static CmdCreateBOM _instance;
        /// <summary>
        /// Maps a purchase-code key (pcKey) to its code. RunCommand replaces it from the repository
        /// on each run before any row is built.
        /// </summary>
        private Dictionary<string, string> purchaseCodes = new Dictionary<string, string>();
        /// <summary>
        /// Cache of connection type per layer name, filled by getConnTypeFromDB and not cleared
        /// here, so entries persist across runs of this command object.
        /// </summary>
        private Dictionary<string, string> pipeConnTypes = new Dictionary<string, string>();

        public CmdCreateBOM()
        {
            _instance = this;
        }

        public static CmdCreateBOM Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npCreateBOM"; }
        }

        /// <summary>
        /// Order matters: the dimension check can throw and end the command before any row is
        /// collected, and the purchase codes must be loaded before GetPipeMeters and GetPipeBlocks
        /// resolve codes for new rows.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // If the BOM form is already open, the command ends without rebuilding the table.
            csFormHandler.CheckOpenForm("FormBOM", out var isOpenedBefore);
            if (isOpenedBefore) return Result.Success;
            // Only informs the user; objects on hidden layers are skipped later by the visibility
            // checks in the collectors.
            warnForClosedLayers(doc);
            warnForNotDefinedDimensionObjs(doc);
            purchaseCodes = repoPurchaseCode.GetDictionary();
            // Starts badObjs with every block instance that lacks the NP flag and is not under a
            // "Penetrations" layer; neither collector counts these, so they are reported at the
            // end. GetPipeBlocks appends flagged blocks that have no type.
            List<RhinoObject> badObjs = doc.Objects.FindByObjectType(ObjectType.InstanceReference)
                .Where(r => r.Attributes.GetUserString("isNPBlock") != "true")
                .Where(r => !doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("Penetrations"))
                .ToList();
            Dictionary<string, BOMInstance> bomData = new Dictionary<string, BOMInstance>();
            if (Properties.Settings.Default.CategorizeBOMwrtSystems)
            {
                // The same bomData dictionary is carried through every pass, so rows from earlier
                // systems stay in it.
                var openPipingSystems = csLayerHandler.GetExistingOpenSystemLayers(doc);
                try
                {
                // Showing only the current system layer makes the IsVisible checks in the
                // collectors return just that system's objects.
                foreach (var mainLayer in openPipingSystems)
                {
                    var layers = openPipingSystems.Where(r => r.LayerIndex != mainLayer.LayerIndex).ToList();
                    foreach (var layer in layers) layer.IsVisible = false;
                    mainLayer.IsVisible = true;
                    // Adds a header row keyed by the system layer name; Dictionary.Add throws if a
                    // row with that key already exists.
                    bomData.Add(mainLayer.Name, new BOMInstance { type = mainLayer.Name, system = mainLayer.Name });
                    bomData = GetPipeMeters(bomData, mainLayer.Name);
                    bomData = GetPipeBlocks(bomData, ref badObjs, mainLayer.Name);
                    // Rows created in this pass have no system yet and get the current layer name;
                    // rows from earlier passes keep the system they were given.
                    foreach (var d in bomData) d.Value.system = string.IsNullOrWhiteSpace(d.Value.system) ? mainLayer.Name : d.Value.system;
                    // When only the header row carries this system name, the pass found nothing.
                    // For example, system "A" with no visible objects leaves one row, and the
                    // header is removed.
                    var tyMainLayer = bomData.Where(r => r.Value.system == mainLayer.Name).ToList();
                    if (tyMainLayer.Count == 1)
                    {
                        bomData.Remove(mainLayer.Name);
                    }
                }
                }
                finally
                {
                // Makes every system layer visible again, even when a step above throws.
                foreach (var l in openPipingSystems) l.IsVisible = true;
                }
            }
            else
            {
                // Single pass with an empty system name, so the system part of every key is empty.
                bomData = GetPipeMeters(bomData);
                bomData = GetPipeBlocks(bomData, ref badObjs);
            }
            // Selects the skipped blocks so the user can see which ones were left out of the
            // table.
            if (badObjs.Count > 0)
            {
                doc.Objects.UnselectAll();
                foreach (var o in badObjs) doc.Objects.Select(o.Id);
                doc.Views.Redraw();
                csLogger.msgBox("Selected blocks are not added to the BOM table!");
            }
            // The form receives the finished dictionary and is shown non-modally on top of other
            // windows.
            var form = new FormBOM(bomData);
            form.BringToFront();
            form.TopMost = true;
            form.Show();
            return Result.Success;
        }

        /// <summary>
        /// Finds curves and visible NP block instances whose NPDimension or CAP is "Not Defined".
        /// Curves are matched whether hidden or not; blocks only when not hidden. If any are found,
        /// it selects them, shows a message and throws, which stops RunCommand before the BOM is
        /// built.
        /// </summary>
        private void warnForNotDefinedDimensionObjs(RhinoDoc doc)
        {
            var dimObjs = doc.Objects.FindByObjectType(ObjectType.Curve)
                .Where(r => r.Attributes.GetUserString("NPDimension") == "Not Defined" | r.Attributes.GetUserString("CAP") == "Not Defined")
                .ToArray();
            var bogObjs = doc.Objects.FindByUserString("isNPBlock", "true", true)
                .Where(r => r.Attributes.Mode != ObjectMode.Hidden)
                .Where(r => r is InstanceObject)
                .Where(r => r.Attributes.GetUserString("NPDimension") == "Not Defined" | r.Attributes.GetUserString("CAP") == "Not Defined")
                .ToArray();
            if (dimObjs.Count() == 0 && bogObjs.Count() == 0) return;
            doc.Objects.UnselectAll();
            foreach (var d in dimObjs) doc.Objects.Select(d.Id);
            foreach (var g in bogObjs) doc.Objects.Select(g.Id);
            doc.Views.Redraw();
            csLogger.msgBox("Selected object(s) have 'Not Defined' dimension value! Please fix or hide them to get BOM table!");
            // The exception is not caught in this class, so the command ends here.
            throw new Exception();
        }

        private void warnForClosedLayers(RhinoDoc doc)
        {
            // Only a message; the command continues.
            if (doc.Layers.Where(r => !r.IsVisible).Count() > 0) csLogger.msgBox("There are some closed layers!");
        }

        /// <summary>
        /// Counts block instances into bomData. NP-flagged blocks are classified from their user
        /// strings, names and layer, and penetration blocks are keyed by block name alone. Returns
        /// the same dictionary it was given.
        /// </summary>
        private Dictionary<string, BOMInstance> GetPipeBlocks(Dictionary<string, BOMInstance> bomData, ref List<RhinoObject> badObjs, string systemName = "")
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Block type names other than TEE and YE; used below to decide whether the block name
            // is appended to the displayed type.
            var blockTypes = repoBlockType.GetRecords().Where(r => !new string[] { "TEE", "YE" }.Contains(r.Name)).Select(r => r.Name).ToList();
            //PIPE BLOKLARI
            var npBlocks = doc.Objects.FindByUserString("isNPBlock", "true", true)
                .Where(r => r is InstanceObject).ToArray();
            foreach (var npBlock in npBlocks)
            {
                // These two visibility checks are what limit a pass to one system in per-system
                // mode.
                if (npBlock.Attributes.Mode == ObjectMode.Hidden) continue;
                if (!doc.Layers[npBlock.Attributes.LayerIndex].IsVisible) continue;
                var blockName = (npBlock as InstanceObject).InstanceDefinition.Name;
                if (blockName == null) continue;
                var material = npBlock.Attributes.GetUserString("NPMaterial");
                // Each attribute is read from its NP-prefixed name first and from the short name
                // (MAT, TYPE, CAP, ConnType) when that is absent.
                if (material == null) material = npBlock.Attributes.GetUserString("MAT");
                var type = npBlock.Attributes.GetUserString("NPType");
                if (type == null) type = npBlock.Attributes.GetUserString("TYPE");
                // A block with no type cannot be keyed, so it goes to badObjs and is not counted.
                if (type == null)
                {
                    badObjs.Add(npBlock);
                    continue;
                }
                var dim = npBlock.Attributes.GetUserString("NPDimension");
                if (dim == null) dim = npBlock.Attributes.GetUserString("CAP");
                var connType = npBlock.Attributes.GetUserString("NPConnType");
                var elbowType = npBlock.Attributes.GetUserString("NPElbowType");
                var standard = npBlock.Attributes.GetUserString("NPStandard");
                var pressureNominale = npBlock.Attributes.GetUserString("NPPressureNominale");
                var brand = npBlock.Attributes.GetUserString("NPBrand");
                var valveModel = npBlock.Attributes.GetUserString("NPModel");
                var valveType = npBlock.Attributes.GetUserString("NPValveType");
                if (connType == null) connType = npBlock.Attributes.GetUserString("ConnType");
                // Blocks typed PIPE get their real fitting type from the block definition name.
                if (type == "PIPE") type = fixType(npBlock);
                // Elbows and tees without a usable connection type take it from the pipe record
                // for their layer; this may throw and end the command.
                if ((type.Contains("Elbow") || type == "TEE") && (connType == "Not Defined" || connType == null)) connType = getConnTypeFromDB(npBlock);
                string diaThk = "";
                if (type.Contains("Elbow") || type == "TEE" || type == "Sleeve")
                {
                    try
                    {
                        // Takes the third underscore-separated part of the layer name, for example
                        // "SYS_SUB_60x3_R" gives "60x3". When there are fewer than three parts,
                        // the exception is swallowed and diaThk stays "".
                        diaThk = doc.Layers[npBlock.Attributes.LayerIndex].Name.Split("_".ToArray())[2];
                    }
                    catch { }
                }
                // Reducers carry their diameter and thickness in the NPDiaThk attribute instead of
                // the layer name.
                if (type.Contains("Reducer")) diaThk = npBlock.Attributes.GetUserString("NPDiaThk");
                (type, blockName) = controlWeldedPipeElbowCategorization(type, blockName, connType);
                // When the setting is on, channel and cable tray elbows are kept only near 90
                // degrees. For example, "CABLETRAY_88ELBOW" has degree 88, which is within 85 to
                // 95, so it is renamed to 90ELBOW; a 60-degree elbow is skipped. Cable tray blocks
                // named 90ELBOW_V are also skipped after the rename.
                if (Properties.Settings.Default.only90HTrayElbowsAtBOM) if ((type.Contains("CHANNEL") || type.Contains("CABLETRAY")) && type.Contains("ELBOW"))
                        {
                            int elbowDegree = Convert.ToInt32(type.Split('_').Where(r => r.Contains("ELBOW")).First().Replace("ELBOW", ""));
                            if (elbowDegree < 85 | elbowDegree > 95) continue;
                            type = type.Replace(elbowDegree.ToString() + "ELBOW", "90ELBOW");
                            blockName = blockName.Replace(elbowDegree.ToString() + "ELBOW", "90ELBOW");
                            if (blockName.Contains("90ELBOW_V") && type.Contains("CABLETRAY")) continue;
                        }
                fixIsolatedBlockNames(ref blockName, ref dim, ref type);
                // Keys are built from the type before the display suffixes below are added, so the
                // key and purchase-code key use the base type.
                var (key, pcKey) = GetBlockKeys(blockName, material, type, dim, connType, diaThk, standard, pressureNominale, brand, valveModel, valveType, systemName);
                // Adds display suffixes such as "90' Elbow, Welded" plus a non-standard elbow
                // type; this changes only the row's type text.
                if (type.Contains("Elbow") || type == "TEE") type = type + ", " + connType;
                if (type.Contains("Elbow") && (!string.IsNullOrWhiteSpace(elbowType) && elbowType != "Standard")) type = type + ", " + elbowType;
                if (Properties.Settings.Default.addFittingNamesToBOM && blockTypes.Contains(type)) type = type + ", " + blockName;
                //EÐER BÜKÜLMÜÞ FITTING ISE BUKULU SAYISINDAN EKLEME
                if (connType == "Bended" && type.Contains("Elbow")) { continue; }
                // The first block with a key creates the row with count 1 and resolves its
                // purchase code once; later blocks with the same key only increase the count.
                if (bomData.ContainsKey(key)) bomData[key].count += 1; else bomData.Add(key, new BOMInstance
                {
                    name = blockName,
                    count = 1,
                    material = material,
                    type = type,
                    dimension = dim == null ? "" : dim,
                    diaThk = diaThk,
                    standard = standard,
                    pressure = pressureNominale,
                    purchaseCode = GetPurchaseCode(pcKey)
                });
            }
            //PENETRATION BLOKLARI
            var pipesAndBlocks = doc.Objects.FindByObjectType(ObjectType.InstanceReference)
                .Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("Penetrations")).ToArray();
            // Takes every block instance on a layer whose full path contains "Penetrations",
            // whether NP-flagged or not.
            foreach (var pb in pipesAndBlocks)
            {
                if (pb.Attributes.Mode == ObjectMode.Hidden) continue;
                if (!doc.Layers[pb.Attributes.LayerIndex].IsVisible) continue;
                var blockName = (pb as InstanceObject).InstanceDefinition.Name;
                if (blockName == null) continue;
                string diaThk = "";
                // Thickness is the text after "_THK", or else after "-T". For example, "SLV_THK10"
                // gives "10" and "SLV-T8" gives "8".
                if (blockName.Contains("_THK")) diaThk = blockName.Split(new string[] { "_THK" }, StringSplitOptions.None)[1];
                else if (blockName.Contains("-T")) diaThk = blockName.Split(new string[] { "-T" }, StringSplitOptions.None)[1];
                var material = pb.Attributes.GetUserString("NPMaterial");
                var type = blockName;
                var key = blockName;
                if (bomData.ContainsKey(key)) bomData[key].count += 1; else bomData.Add(key, new BOMInstance
                {
                    name = blockName,
                    count = 1,
                    material = material,
                    type = type,
                    dimension = "",
                    diaThk = diaThk
                });
            }
            return bomData;
        }

        /// <summary>
        /// Returns the grouping key and the purchase-code key. The grouping key joins the block
        /// name with the fields enabled in settings, with no separators; the connection type is
        /// always included and null parts add nothing.
        /// </summary>
        private (string key, string pcKey) GetBlockKeys(
            string blockName, string mat, string type, string dim, string connType, string diaThk, string standard, string pressureNominale, string brand, string valveModel, string valveType, string systemName
            )
        {
            string key = blockName;
            if (Properties.Settings.Default.addBOMColumnMaterial) key += mat;
            if (Properties.Settings.Default.addBOMColumnType) key += type;
            if (Properties.Settings.Default.addBOMColumnDimension) key += dim;
            key += connType;
            if (Properties.Settings.Default.addBOMColumnDiaThk) key += diaThk;
            if (Properties.Settings.Default.addBOMColumnStandard) key += standard;
            if (Properties.Settings.Default.addBOMColumnPressure) key += pressureNominale;
            if (Properties.Settings.Default.CategorizeBOMwrtSystems) key += systemName;
            string pcKey;
            try
            {
                // These placeholders go only into pcKey; the grouping key above was already built
                // with the raw values.
                if (string.IsNullOrWhiteSpace(standard)) standard = "StandardNotDefined";
                if (string.IsNullOrWhiteSpace(pressureNominale)) pressureNominale = "PressureNotDefined";
                // Order matters: "Inner Flange" must be tested before "Flange" because it also
                // contains that text. For example, a "90' Elbow" with dim "DN50", Welded, material
                // "ST", no pressure, standard "S" and diaThk "60x3" gives
                // "PIPE-Elbow90'_DN50_Welded_ST_PressureNotDefined_S_Thk3".
                if (type.Contains("Valve")) pcKey = "Valve" + "_" + blockName + "_" + valveModel + "_" + valveType + "_" + connType + "_" + mat + "_" + brand + "_" + dim + "_" + standard + "_" + pressureNominale;
                else if (type.Contains("Inner Flange")) pcKey = "InnerFlange" + "_" + dim + "_" + mat + "_" + standard + "_" + pressureNominale;
                else if (type.Contains("Flange")) pcKey = "Flange" + "_" + dim + "_" + mat + "_" + standard + "_" + pressureNominale + "_" + connType;
                else if (type.Contains("45' Elbow")) pcKey = "PIPE-Elbow45'" + "_" + dim + "_" + connType + "_" + mat + "_" + pressureNominale + "_" + standard + "_Thk" + diaThk.Split('x')[1];
                else if (type.Contains("90' Elbow")) pcKey = "PIPE-Elbow90'" + "_" + dim + "_" + connType + "_" + mat + "_" + pressureNominale + "_" + standard + "_Thk" + diaThk.Split('x')[1];
                else if (type.Contains("90ELBOW")) pcKey = type.Split('_')[0] + "-Elbow90'" + "_" + dim.Split('x')[0] + "_" + dim.Split('x')[1] + "_" + mat;
                else if (type.Contains("45ELBOW")) pcKey = type.Split('_')[0] + "-Elbow45'" + "_" + dim.Split('x')[0] + "_" + dim.Split('x')[1] + "_" + mat;
                else if (type.Contains("Reducer")) pcKey = type + "_" + string.Join("_", blockName.Split('_').Take(3)) + "_" + mat + "_DimensionNotDefined_" + standard + "_" + pressureNominale;
                else pcKey = type + "_" + blockName + "_" + mat + "_" + dim + "_" + standard + "_" + pressureNominale;
            }
            catch
            {
                // Any split that fails, such as a diaThk or dim without an 'x', leaves an empty
                // pcKey, which yields an empty purchase code.
                pcKey = "";
            }
            return (key, pcKey);
        }

        /// <summary>
        /// Returns "" when the key has no code in the table loaded by RunCommand.
        /// </summary>
        private string GetPurchaseCode(string objectName)
        {
            if (!purchaseCodes.ContainsKey(objectName)) return "";
            return purchaseCodes[objectName];
        }

        /// <summary>
        /// Removes insulation markers from the block name and type so insulated and bare fittings
        /// of the same size fall into the same row. For example, "ELB-INS25_DN50" becomes
        /// "ELB_DN50".
        /// </summary>
        private void fixIsolatedBlockNames(ref string blockName, ref string dim, ref string type)
        {
            blockName = blockName
                .Replace("-Hot_", "_")
                .Replace("-Chilled_", "_")
                .Replace("-INS13_", "_");
            if (blockName.Contains("-INS"))
            {
                // Takes the text after the last "-INS" up to the next underscore, then removes
                // "-INS" plus that text.
                string blkHyp = blockName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last();
                string delStr = blkHyp.Split('_')[0];
                blockName = blockName.Replace("-INS" + delStr, "");
            }
            try
            {
                // Removes the first underscore part that contains "ISOLATED", together with its
                // underscore, from both strings. If the block name has no such part, First throws
                // and neither string changes; if only the type lacks it, just the block name
                // changes.
                string delStr = blockName.Split('_').Where(r => r.Contains("ISOLATED")).First() + "_";
                blockName = blockName.Replace(delStr, "");
                delStr = type.Split('_').Where(r => r.Contains("ISOLATED")).First() + "_";
                type = type.Replace(delStr, "");
            }
            catch { }
            try
            {
                // Same removal for a part containing "INS", done after the ISOLATED pass.
                string delStr = blockName.Split('_').Where(r => r.Contains("INS")).First() + "_";
                blockName = blockName.Replace(delStr, "");
                delStr = type.Split('_').Where(r => r.Contains("INS")).First() + "_";
                type = type.Replace(delStr, "");
            }
            catch { }
            try
            {
                // A null dim makes Replace throw; the catch leaves it null.
                dim = dim
                .Replace("-Hot_", "_")
                .Replace("-Chilled_", "_");
            }
            catch { }
        }

        /// <summary>
        /// When the setting is on, welded elbows are put into 45 or 90 degree groups. The angle is
        /// the text before the first apostrophe: "30' Elbow" becomes "45' Elbow" and "60' Elbow"
        /// becomes "90' Elbow", and "30ELBOW" in the block name becomes "45ELBOW" to match.
        /// </summary>
        private (string type, string blockName) controlWeldedPipeElbowCategorization(string type, string blockName, string connType)
        {
            if (!Properties.Settings.Default.categorizeWldElbowsAtBOM) return (type, blockName);
            if (connType != "Welded") return (type, blockName);
            if (!type.Contains("Elbow")) return (type, blockName);
            string typePhase = type.Split("'".ToArray())[0];
            string standart = "0";
            // Convert.ToInt32 throws if the text before the apostrophe is not a whole number.
            int angle = Convert.ToInt32(typePhase);
            if (angle <= 45) standart = "45";
            else standart = "90";
            return (type.Replace(typePhase, standart), blockName.Replace(typePhase + "ELBOW", standart + "ELBOW"));
        }

        /// <summary>
        /// Looks up the connection type of the pipe that owns the block's layer, caching it by
        /// layer name so later blocks on that layer skip the database. If no pipe record exists, it
        /// selects the block, shows a message and throws, which ends the command.
        /// </summary>
        private string getConnTypeFromDB(RhinoObject npBlock)
        {
            string plName = RhinoDoc.ActiveDoc.Layers[npBlock.Attributes.LayerIndex].FullPath;
            string layerName = RhinoDoc.ActiveDoc.Layers[npBlock.Attributes.LayerIndex].Name;
            if (pipeConnTypes.ContainsKey(layerName)) return pipeConnTypes[layerName];
            var (sysKey, subSysKey, majorKey, minorKey) = CmdMakePipe.getSearchElementsFromLayername(layerName);
            csPipe pipe = csPipeHandler.GetObject(sysKey, subSysKey, majorKey, minorKey, layerName);
            if (pipe == null)
            {
                try
                {
                    RhinoDoc.ActiveDoc.Objects.UnselectAll();
                    RhinoDoc.ActiveDoc.Objects.Select(npBlock.Id);
                    RhinoDoc.ActiveDoc.Views.Redraw();
                }
                catch { }
                csLogger.msgBox("Please rebuild old version pipes! [" + sysKey + " - " + subSysKey + "]");
                throw new Exception();
            }
            pipeConnTypes.Add(layerName, pipe.connType);
            return pipeConnTypes[layerName];
        }

        /// <summary>
        /// Derives a fitting type from the block definition name, tested in this order. When
        /// nothing matches, it expects an underscore part containing ELBOW; for example,
        /// "P_30ELBOW_DN50" gives "30' Elbow".
        /// </summary>
        private string fixType(RhinoObject npBlock)
        {
            string name = (npBlock as InstanceObject).InstanceDefinition.Name;
            if (name.Contains("90ELBOW")) return "90' Elbow";
            else if (name.Contains("45ELBOW")) return "45' Elbow";
            else if (name.Contains("TEE")) return "TEE";
            else if (name.Contains("YEE")) return "YEE";
            return name.Split("_".ToArray()).Where(r => r.Contains("ELBOW")).FirstOrDefault().Replace("ELBOW", "' Elbow");
        }

        /// <summary>
        /// Adds three kinds of length rows to bomData: pipe and channel curves, insulation on those
        /// curves, and hoses. Each length with an existing key is added to that row's length.
        /// </summary>
        private Dictionary<string, BOMInstance> GetPipeMeters(Dictionary<string, BOMInstance> bomData, string systemName = "")
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] crvObjs = doc.Objects.FindByObjectType(ObjectType.Curve);
            //PIPE CIZGILERI
            foreach (RhinoObject crvObj in crvObjs)
            {
                if (crvObj.Attributes.Mode == ObjectMode.Hidden) continue;
                if (!doc.Layers[crvObj.Attributes.LayerIndex].IsVisible) continue;
                var plkStr = crvObj.Attributes.GetUserString("NPCurveGuid");
                if (plkStr == null) plkStr = crvObj.Attributes.GetUserString("PLK");
                // Without NPCurveGuid or PLK, the curve's own id is used, so GetPipeLength looks
                // for segments linked to that id.
                if (plkStr == null) plkStr = crvObj.Id.ToString();
                if (crvObj.Attributes.GetUserString("NPType") == "Hose") continue; //EÐER HORTUM ISE
                var cap = crvObj.Attributes.GetUserString("NPDimension");
                if (cap == null) cap = crvObj.Attributes.GetUserString("CAP");
                if (cap == null) continue;  //EÐER DIA TANIMI YOKSA
                // Writes the curve's id into NPCurveGuid and commits it to the document, so the
                // attribute is present on later runs.
                if (string.IsNullOrWhiteSpace(crvObj.Attributes.GetUserString("NPCurveGuid")))
                {
                    crvObj.Attributes.SetUserString("NPCurveGuid", crvObj.Id.ToString());
                    crvObj.CommitChanges();
                }
                var material = crvObj.Attributes.GetUserString("NPMaterial");
                if (material == null) material = crvObj.Attributes.GetUserString("MAT");
                var pressureNominale = crvObj.Attributes.GetUserString("NPPressureNominale");
                var standard = crvObj.Attributes.GetUserString("NPStandard");
                var connType = crvObj.Attributes.GetUserString("NPConnType");
                var crv = crvObj.Geometry as Curve;
                // Uses the summed segment lengths when segments exist, otherwise the curve length.
                var crvLength = GetPipeLength(crv, plkStr, doc);
                var type = getTypeOfCrv(crvObj, cap);
                var diaThk = getDiaThk(type, crvObj, doc);
                var (key, pcKey) = GetLineKeys(type, material, cap, diaThk, pressureNominale, standard, connType, systemName);
                if (bomData.ContainsKey(key)) bomData[key].length += crvLength;
                else bomData.Add(key, new BOMInstance
                {
                    name = key,
                    length = crvLength,
                    type = type,
                    material = material,
                    dimension = cap,
                    diaThk = diaThk,
                    pressure = pressureNominale,
                    standard = standard,
                    purchaseCode = GetPurchaseCode(pcKey)
                });
            }
            //INSULATION CIZGILERI
            foreach (RhinoObject crvObj in crvObjs)
            {
                if (crvObj.Attributes.Mode == ObjectMode.Hidden) continue;
                if (!doc.Layers[crvObj.Attributes.LayerIndex].IsVisible) continue;
                var plkStr = crvObj.Attributes.GetUserString("NPCurveGuid");
                if (plkStr == null) plkStr = crvObj.Attributes.GetUserString("PLK");
                // Only curves with a curve link attribute get insulation rows.
                if (plkStr == null) continue;  //EÐER PLK TANIMI YOKSA
                var cap = crvObj.Attributes.GetUserString("NPDimension");
                if (cap == null) cap = crvObj.Attributes.GetUserString("CAP");
                if (cap == null) continue;  //EÐER DIA TANIMI YOKSA
                var material = crvObj.Attributes.GetUserString("NPMaterial");
                if (material == null) material = crvObj.Attributes.GetUserString("MAT");
                var type = crvObj.Attributes.GetUserString("NPType");
                if (type == null) type = crvObj.Attributes.GetUserString("TYPE");
                var crv = crvObj.Geometry as Curve;
                var crvLength = crv.GetLength();
                if (type == null) type = "PIPE";
                if (type != "PIPE")
                {
                    // Non-pipe curves are insulated only when NPChannelIsolation is a nonzero
                    // whole number. For example, "25" with type "Foam" gives "INS25 Foam
                    // Insulation"; blank, "0" or unparsable values are skipped.
                    var channelIsolationNo = crvObj.Attributes.GetUserString("NPChannelIsolation");
                    var channelIsolationType = crvObj.Attributes.GetUserString("NPChannelIsolationType");
                    if (string.IsNullOrWhiteSpace(channelIsolationNo)) continue;
                    try
                    {
                        if (Convert.ToInt32(channelIsolationNo, System.Globalization.CultureInfo.InvariantCulture) == 0) continue;
                    }
                    catch
                    {
                        continue;
                    }
                    type = "INS" + channelIsolationNo + " " + channelIsolationType + " Insulation";
                }
                else
                {
                    // Pipe insulation comes from the layer name. For example, "W-INS19_DN50" gives
                    // "INS19 Insulation" and "W_INS13" gives "INS13 Insulation"; a layer with no
                    // marker has no insulation and is skipped.
                    var layerName = RhinoDoc.ActiveDoc.Layers[crvObj.Attributes.LayerIndex].Name;
                    if (layerName.Contains("-Hot")) type = "Hot Insulation";
                    else if (layerName.Contains("-Chilled")) type = "Chilled Insulation";
                    else if (layerName.Contains("-INS")) type = "INS" + layerName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_').First() + " Insulation";
                    else if (layerName.Contains("_INS")) type = "INS" + layerName.Split(new string[] { "_INS" }, StringSplitOptions.RemoveEmptyEntries).Last() + " Insulation";
                    else continue;
                }
                // Insulation rows are keyed by type and dimension, plus the system name in
                // per-system mode so each system keeps its own rows.
                var key = type + "__" + cap + (Properties.Settings.Default.CategorizeBOMwrtSystems ? "__" + systemName : "");
                if (bomData.ContainsKey(key)) bomData[key].length += crvLength;
                else bomData.Add(key, new BOMInstance
                {
                    name = key,
                    length = crvLength,
                    type = type,
                    material = "ArmaFlex",
                    dimension = cap,
                    diaThk = ""
                });
            }
            //HOSE BLOKLARI
            RhinoObject[] crvObjs2 = doc.Objects.FindByObjectType(ObjectType.Brep)
                .Where(r => r.Attributes.GetUserString("NPType") == "Hose").ToArray();
            // Hose surfaces carry in HosePLK the id of their centre curve. The length, dimension
            // and visibility are read from that curve, not from the surface.
            foreach (RhinoObject srfObj in crvObjs2)
            {
                var hoseSrfGuid = srfObj.Attributes.GetUserString("HosePLK");
                if (string.IsNullOrWhiteSpace(hoseSrfGuid))
                {
                    // A missing or unresolved link marks the surface red with a warning name and
                    // leaves it out of the table.
                    WarnHighlight(srfObj, "RE-MAKE THIS HOSE!");
                    continue;
                }
                var hoseCrvObj = new ObjRef(new Guid(hoseSrfGuid)).Object();
                if (hoseCrvObj == null)
                {
                    WarnHighlight(srfObj, "RE-MAKE THIS HOSE!");
                    continue;
                }
                if (hoseCrvObj.Attributes.Mode == ObjectMode.Hidden) continue;
                if (!doc.Layers[hoseCrvObj.Attributes.LayerIndex].IsVisible) continue;
                var plkStr = hoseCrvObj.Attributes.GetUserString("HosePLK");
                if (plkStr == null) continue;  //EÐER PLK TANIMI YOKSA
                var cap = hoseCrvObj.Attributes.GetUserString("NPDimension");
                if (cap == null) cap = hoseCrvObj.Attributes.GetUserString("CAP");
                if (cap == null) continue;  //EÐER DIA TANIMI YOKSA
                var material = "-";
                // Hose rows are keyed by the curve's layer name, so all hoses on one layer add
                // into one row.
                var key = RhinoDoc.ActiveDoc.Layers[hoseCrvObj.Attributes.LayerIndex].Name;
                var crv = hoseCrvObj.Geometry as Curve;
                var len = crv.GetLength();
                if (bomData.ContainsKey(key)) bomData[key].length += len;
                else bomData.Add(key, new BOMInstance
                {
                    name = key,
                    length = len,
                    type = key,
                    material = material,
                    dimension = cap,
                    diaThk = ""
                });
            }
            return bomData;
        }

        /// <summary>
        /// Sums NPSegmentLength over breps that share the curve's NPCurveGuid. For example,
        /// segments "1200" and "800" give 2000. When there are no such breps, it returns the
        /// curve's own length.
        /// </summary>
        private double GetPipeLength(Curve curve, string plkStr, RhinoDoc doc)
        {
            var segmentCrvPipes = doc.Objects.FindByUserString("NPCurveGuid", plkStr, false)
                .Where(r => r.ObjectType == ObjectType.Brep & !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPSegmentLength")))
                .ToList();
            if (segmentCrvPipes.Count == 0) return curve.GetLength();
            return segmentCrvPipes.Select(r => r.Attributes.GetUserString("NPSegmentLength").ToNum()).Sum();
        }

        /// <summary>
        /// Changes the object's color and name in the document so the user can find it.
        /// </summary>
        private void WarnHighlight(RhinoObject hoseSrfObj, string warning)
        {
            hoseSrfObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            hoseSrfObj.Attributes.ObjectColor = Color.Red;
            hoseSrfObj.Attributes.Name = warning;
            hoseSrfObj.CommitChanges();
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// The grouping key joins the enabled fields with "_" in a different order from
        /// GetBlockKeys; the connection type is always included.
        /// </summary>
        private (string key, string pcKey) GetLineKeys(string type, string mat, string dim, string diaThk, string pressure, string standard, string connType, string systemName)
        {
            string key = "";
            if (Properties.Settings.Default.addBOMColumnType) key = key + "_" + type;
            if (Properties.Settings.Default.addBOMColumnMaterial) key = key + "_" + mat;
            if (Properties.Settings.Default.addBOMColumnDimension) key = key + "_" + dim;
            key = key + "_" + connType;
            if (Properties.Settings.Default.addBOMColumnDiaThk) key = key + "_" + diaThk;
            if (Properties.Settings.Default.addBOMColumnPressure) key = key + "_" + pressure;
            if (Properties.Settings.Default.addBOMColumnStandard) key = key + "_" + standard;
            if (Properties.Settings.Default.CategorizeBOMwrtSystems) key = key + "_" + systemName;
            string pcKey = "";
            try
            {
                if (string.IsNullOrWhiteSpace(standard)) standard = "StandardNotDefined";
                if (string.IsNullOrWhiteSpace(pressure)) pressure = "PressureNotDefined";
                type = type.ToUpper();
                pcKey = type + "_" + dim + "_" + connType + "_" + mat + "_" + pressure + "_" + standard + "_Thk" + diaThk.Split('x').Last();
                // Pipe thickness is the text after the last 'x' in diaThk, for example "60x3"
                // gives "Thk3". Other line types use both parts of the dimension, for example
                // "Channel" with "100x50" and "GALV" gives "CHANNEL_100_50_GALV".
                if (type == "PIPE") pcKey = type + "_" + dim + "_" + connType + "_" + mat + "_" + pressure + "_" + standard + "_Thk" + diaThk.Split('x').Last();
                else if (type == "HOSE") pcKey = type + "_" + dim;
                else pcKey = type + "_" + dim.Split('x')[0] + "_" + dim.Split('x')[1] + "_" + mat;
            }
            catch
            {
                // A dimension without an 'x' or a null value lands here and gives an empty pcKey.
                return (key, "");
            }
            return (key, pcKey);
        }

        /// <summary>
        /// Defaults to PIPE when no type attribute exists; a Channel whose dimension contains "Ø"
        /// is counted as pipe.
        /// </summary>
        private string getTypeOfCrv(RhinoObject crvObj, string cap)
        {
            string type = crvObj.Attributes.GetUserString("NPType");
            if (type == null) type = crvObj.Attributes.GetUserString("TYPE");
            if (type == null) type = "PIPE";
            if (type == "Channel" && cap.Contains("Ø")) type = "PIPE";
            return type;
        }

        /// <summary>
        /// For PIPE it returns the last underscore part of the layer name; for Channel, the third
        /// part only if it contains "x". Otherwise, or when the layer name has too few parts, it
        /// returns "".
        /// </summary>
        private string getDiaThk(string type, RhinoObject crvObj, RhinoDoc doc)
        {
            string diaThk = "";
            try
            {
                string[] arry = doc.Layers[crvObj.Attributes.LayerIndex].Name.Split("_".ToArray());
                if (type == "PIPE") diaThk = arry.Last();
                if (type == "Channel")
                {
                    var third = arry[2];
                    if (third.Contains("x")) diaThk = third;
                }
            }
            catch { }
            return diaThk;
        }

        /// <summary>
        /// One BOM row. Blocks fill count and lines fill length; system is set only in per-system
        /// mode.
        /// </summary>
        public class BOMInstance
        {
            public BOMInstance()
            {

            }

            public string name { get; set; }
            public int count { get; set; }
            public double length { get; set; }
            public string type { get; set; }
            public string dimension { get; set; }
            public string standard { get; set; }
            public string system { get; set; }
            public string pressure { get; set; }
            public string diaThk { get; set; }
            public string material { get; set; }
            public string purchaseCode { get; set; }
        }
    }
}
