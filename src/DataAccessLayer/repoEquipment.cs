/*
 * Reads, creates and deletes equipment records in the GarvaVanLANDb context, opening a fresh
 * context for each call. Creating and deleting handle an equipment row together with the
 * EquipmentConnection rows that point to it through EquipmentID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Model.Context;
using GarvaVan.Model.Entity;
using GarvaVan.Logic.Objects;

namespace GarvaVan.DataAccessLayer
{
    class repoEquipment
    {
        internal static List<csEquipmentListData> getEquipmentListData()
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                return db.Equipments.OrderBy(r => r.Name).Select(r => new csEquipmentListData() { ID = r.ID, BrandID = r.BrandID, Name = r.Name, Brand = r.Brand, Weight = r.Weight }).ToList();
            }
        }

        internal static void deleteRecIDs(List<int> recIDs)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                // Connection rows are removed and saved before their equipment rows, since they
                // point at equipment through EquipmentID. An empty ID list removes nothing.
                db.EquipmentConnections.RemoveRange(db.EquipmentConnections.Where(r => recIDs.Contains(r.EquipmentID)));
                db.SaveChanges();
                db.Equipments.RemoveRange(db.Equipments.Where(r => recIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        internal static Equipment getRec(int equipmentID)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                return db.Equipments.FirstOrDefault(r => r.ID == equipmentID);
            }
        }

        internal static bool Create(Equipment equipment, List<csEquipmentConnection> equipmentConnections)
        {
            using (GarvaVanLANDb db = new GarvaVanLANDb())
            {
                // Names must be unique. If an equipment with the same name exists, a message is
                // shown, false is returned and nothing is written.
                var rec = db.Equipments.Where(r => r.Name == equipment.Name).FirstOrDefault();
                if (rec != null)
                {
                    csLogger.msgBox("Equipment with name '" + equipment.Name + "' already exists!");
                    return false;
                }
                // The equipment is saved on its own first so the database assigns its ID. Every
                // new connection row then takes that ID as its EquipmentID.
                equipment = db.Equipments.Add(equipment);
                db.SaveChanges();
                // Each csEquipmentConnection is copied field by field into a new
                // EquipmentConnection entity instead of being added directly.
                db.EquipmentConnections.AddRange(equipmentConnections.Select(r => new EquipmentConnection()
                {
                    No = r.No,
                    Name = r.Name,
                    dirVecPoint = r.dirVecPoint,
                    connPt = r.connPt,
                    Dimension = r.Dimension,
                    DimensionID = r.DimensionID,
                    EquipmentID = equipment.ID,
                    TypeID = r.TypeID,
                    isIn = r.isIn,
                }));
                db.SaveChanges();
                return true;
            }
        }
    }
}
