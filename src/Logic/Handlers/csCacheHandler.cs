/*
 * Holds plugin-wide cache state in static properties, shared by all instances; both the
 * constructor and ClearCache reset it.
 */
using GarvaVan.Logic.Objects;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Security.Policy;

namespace GarvaVan.Logic.Handlers
{
    internal class csCacheHandler
    {
        internal static Dictionary<string, csPipe> pipeCache { get; set; } = new Dictionary<string, csPipe>();
        internal static bool chamfersRead { get; set; } = false;
        internal static List<string> chamferLayers { get; set; } = new List<string>();

        public csCacheHandler()
        {
            pipeCache = new Dictionary<string, csPipe>();
            chamfersRead = false;
            chamferLayers = new List<string>();
        }

        public void ClearCache()
        {
            pipeCache.Clear();
            chamfersRead = false;
            // The chamfer list is replaced rather than cleared, so any code still holding the old
            // list keeps its contents.
            chamferLayers = new List<string>();
        }
    }
}
