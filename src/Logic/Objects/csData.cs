/*
 * One static cache handler, shared by every caller through csData.
 */
using GarvaVan.Logic.Handlers;

namespace GarvaVan.Logic.Objects
{
    internal class csData
    {
        public static csCacheHandler cacheHandler = new csCacheHandler();
    }
}
