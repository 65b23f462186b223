/*
 * Fetches the connection rows that belong to any of the given equipment IDs and copies them into
 * csEquipmentConnection objects. Type is taken from the name of each row's connection type, and an
 * empty ID list yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Objects;
using GarvaVan.Model.Context;
using GarvaVan.Model.Entity;

namespace GarvaVan.DataAccessLayer
{
    class repoEquipmentConnection
    {
        internal static List<csEquipmentConnection> GetConnectionRecs(List<int> equipmentRecs)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                // The projection runs inside the query, so the type name is read before the
                // context is disposed.
                return db.EquipmentConnections.Where(r => equipmentRecs.Contains(r.EquipmentID)).Select(r => new csEquipmentConnection()
                {
                    No = r.No,
                    DimensionID = r.DimensionID,
                    EquipmentID = r.EquipmentID,
                    TypeID = r.TypeID,
                    Name = r.Name,
                    Dimension = r.Dimension,
                    Type = r.EquipmentConnectionType.Name,
                    dirVecPoint = r.dirVecPoint,
                    connPt = r.connPt,
                    isIn = r.isIn,
                }).ToList();
            }
        }
    }
}
