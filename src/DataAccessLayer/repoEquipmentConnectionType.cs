/*
 * Lists, creates and deletes equipment connection types. Listing is sorted by name, creating
 * refuses a name that already exists, and deleting asks the user before removing connections that
 * still use a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Model.Context;
using GarvaVan.Model.Entity;

namespace GarvaVan.DataAccessLayer
{
    class repoEquipmentConnectionType
    {
        internal static List<EquipmentConnectionType> getRecs()
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                return db.EquipmentConnectionTypes.OrderBy(r => r.Name).ToList();
            }
        }

        internal static bool Create(string name)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                var rec = db.EquipmentConnectionTypes.Where(r => r.Name == name).FirstOrDefault();
                if (rec != null)
                {
                    csLogger.msgBox("EQUIPMENT CONNECTION TYPE WITH NAME '" + name + "' ALREADY EXISTS!");
                    return false;
                }
                db.EquipmentConnectionTypes.Add(new EquipmentConnectionType { Name = name });
                db.SaveChanges();
                return true;
            }
        }

        internal static void deleteRecs(List<int> recIDs)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                var selectedRecIDs = new List<int>();
                foreach (var recID in recIDs)
                {
                    var equipmentConns = db.EquipmentConnections.Where(r => r.TypeID == recID).ToList();
                    // First throws if an ID in the list has no matching type.
                    var connTypeName = db.EquipmentConnectionTypes.Where(r => r.ID == recID).First().Name;
                    // A type still in use is deleted only if the user answers Yes, and then its
                    // connections are deleted too. Any other answer keeps both the type and its
                    // connections.
                    if (equipmentConns.Count > 0)
                    {
                        var result = csLogger.ask(string.Join(",", equipmentConns.Select(r => r.Equipment.Name)) + " has connection with connection type '" + connTypeName + "'! Do you want to delete them?");
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            db.EquipmentConnections.RemoveRange(equipmentConns);
                            // Connections are saved for each type as soon as the user confirms.
                            // They stay removed even if a later pass of the loop throws before the
                            // types are deleted.
                            db.SaveChanges();
                            selectedRecIDs.Add(recID);
                        }
                    }
                    else
                        selectedRecIDs.Add(recID);
                }

                // Only types that were unused or confirmed by the user are removed, in one batch
                // after the loop.
                db.EquipmentConnectionTypes.RemoveRange(db.EquipmentConnectionTypes.Where(r => selectedRecIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }
    }
}
