/*
 * Finds or creates the layers that piping, equipment and legend objects go on, and maps materials,
 * systems and connection types to abbreviations and colors. Layer lookups use FindByFullPath with
 * -2 as the not-found value. Each missing level of a hierarchy is created in turn through
 * csMethods.addChildLayer: top layers in black, and system or equipment layers in the system's
 * color from settings.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Properties;
using Rhino;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csLayerHandler
    {
        internal static int GetMainLayerIndex()
        {
            var doc = RhinoDoc.ActiveDoc;

            //Check PIPING MODEL Main layer
            var mainLayerI = doc.Layers.FindByFullPath("PIPING MODEL", -2);
            // A missing top layer is created with -2 as its parent index, the same value used here
            // for not found.
            if (mainLayerI != -2)
            {
                return mainLayerI;
            }
            else
            {
                return csMethods.addChildLayer("PIPING MODEL", -2, Color.Black);
            }
        }

        internal static Layer getSystemLayer(string name)
        {
            var doc = RhinoDoc.ActiveDoc;

            //Check PIPING MODEL System layer
            var systemLayerI = doc.Layers.FindByFullPath("PIPING MODEL::" + name, -2);
            var mainLayerI = doc.Layers.FindByFullPath("PIPING MODEL", -2);
            // Three cases from most to least complete: the system layer exists; only PIPING MODEL
            // exists, so the system layer is added under it; or neither exists and both are
            // created.
            if (systemLayerI != -2)
            {
                return doc.Layers[systemLayerI];
            }

            if (mainLayerI != -2)
            {
                var syslayerIndex = csMethods.addChildLayer(name, mainLayerI, getSystemColor(name));
                return doc.Layers[syslayerIndex];
            }

            var mainLayerIndex = csMethods.addChildLayer("PIPING MODEL", -2, Color.Black);
            var sysLayerIndex = csMethods.addChildLayer(name, mainLayerIndex, getSystemColor(name));
            return doc.Layers[sysLayerIndex];
        }

        internal static int getLayerIndex(string layerType = null)
        {
            if (layerType == null) layerType = "Default";
            var doc = RhinoDoc.ActiveDoc;
            var index = doc.Layers.FindByFullPath(layerType, -2);
            // A missing layer is added at the top level in black. Either way it is made visible
            // and unlocked on every call.
            if (index == -2)
                index = doc.Layers.Add(layerType, Color.Black);
            doc.Layers[index].IsVisible = true;
            doc.Layers[index].IsLocked = false;
            return index;
        }

        /// <summary>
        /// Shared static cache of material abbreviations. getMaterialAbbr adds entries for
        /// materials not listed here, so the cache grows for the life of the process.
        /// </summary>
        internal static Dictionary<string, string> abbrs = new Dictionary<string, string>()
        {
            {"Stainless Steel", "SS"}, {"CuNiFe", "CU"}, {"HDPE", "HDPE"}, {"C_PVC", "C-PVC"}, {"U_PVC", "U-PVC"},
            {"Aluminium", "ALU"}, {"Steel", "ST"}, {"GRP", "GRP" }, {"PTFE", "PTFE" }, {"Brass", "BR"}, {"Bronze", "BRNZ"}, {"Ductile Iron", "DIR" },
            {"Rubber", "RBR" }, {"Copper", "CO"}, {"FIVPEX", "FIVPEX"}, {"Galvanized Steel", "GL-ST" }, {"Plastic", "PL" }, {"Silicon", "SL" }, { "PPR", "PPR" }, {"INSTAFLEX","IF" }, {"Hose", "Hose" }
        };

        internal static string getMaterialAbbr(string material)
        {
            try
            {
                // Any failure of the check or of the repository lookup is swallowed; the key is
                // then still absent, and the indexer below throws.
                if (!abbrs.ContainsKey(material))
                    abbrs.Add(material, repoMaterial.GetAbbreviation(material));
            }
            catch {}

            return abbrs[material];
        }

        internal static Color getSystemColor(string text)
        {
            var colors = Settings.Default.PipeSystemColors;
            foreach (var color in colors)
            {
                // Settings entries are a system name without spaces, an underscore, then a color
                // name. The trailing underscore keeps "Water" from matching "WaterWaste_Red",
                // while "Fresh Water" matches "FreshWater_Blue" and gives Color.FromName("Blue").
                if (color.StartsWith(text.Replace(" ", "") + "_"))
                {
                    string colorStr = color.Split("_".ToArray())[1];
                    return Color.FromName(colorStr);
                }
            }
            // With no matching entry the color is black, the same color the top layers use.
            return Color.Black;
        }

        internal static void setLayerForLegendObjs(List<Guid> legendGuids)
        {
            // getLayerIndex finds or adds PIPING MODEL as a top layer and makes it visible and
            // unlocked, so legend objects land on the main piping layer.
            var index = getLayerIndex("PIPING MODEL");
            foreach (var guid in legendGuids)
            {
                var obj = new Rhino.DocObjects.ObjRef(guid).Object();
                obj.Attributes.LayerIndex = index;
                obj.CommitChanges();
            }
        }

        internal static Layer GetEquipmentLayer(string system, string eqName)
        {
            var doc = RhinoDoc.ActiveDoc;

            //Check PIPING MODEL System equipment layer
            var eqLayerI = doc.Layers.FindByFullPath("EQUIPMENT MODEL::" + system + "::" + eqName, -2);
            var systemLayerI = doc.Layers.FindByFullPath("EQUIPMENT MODEL::" + system, -2);
            var mainLayerI = doc.Layers.FindByFullPath("EQUIPMENT MODEL", -2);
            // Same walk as getSystemLayer, one level deeper: reuse the equipment layer, or create
            // whatever levels are missing below the deepest one that exists.
            if (eqLayerI != -2)
            {
                return doc.Layers[eqLayerI];
            }

            if (systemLayerI != -2)
            {
                var eqlayerIndex = csMethods.addChildLayer(eqName, systemLayerI, getSystemColor(system));
                return doc.Layers[eqlayerIndex];
            }

            if (mainLayerI != -2)
            {
                var syslayerIndex = csMethods.addChildLayer(system, mainLayerI, getSystemColor(system));
                var eqlayerIndex = csMethods.addChildLayer(eqName, syslayerIndex, getSystemColor(system));
                return doc.Layers[eqlayerIndex];
            }

            var mainLayerIndex = csMethods.addChildLayer("EQUIPMENT MODEL", -2, Color.Black);
            var sysLayerIndex = csMethods.addChildLayer(system, mainLayerIndex, getSystemColor(system));
            var eqLayerIndex = csMethods.addChildLayer(eqName, sysLayerIndex, getSystemColor(system));
            return doc.Layers[eqLayerIndex];

        }

        /// <summary>
        /// Returns only visible direct children of "PIPING MODEL"; an empty list is returned when
        /// that layer does not exist.
        /// </summary>
        internal static List<Layer> GetExistingOpenSystemLayers(RhinoDoc doc)
        {
            var mainLayerI = doc.Layers.FindByFullPath("PIPING MODEL", -2);
            if (mainLayerI == -2) return new List<Layer>();
            var mainLayerGuid = doc.Layers[mainLayerI].Id;
            var systemLayers = doc.Layers.Where(r => r.ParentLayerId == mainLayerGuid & r.IsVisible).ToList();
            return systemLayers;
        }

        internal static string getConnTypeAbbrv(string text)
        {
            // Matching is exact and case-sensitive; any other text gives an empty string.
            if (text == "Pressed") return "PF";
            if (text == "Welded") return "WLD";
            return "";
        }
    }
}
