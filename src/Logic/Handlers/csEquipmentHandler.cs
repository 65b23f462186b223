/*
 * Places equipment blocks in the active document and derives an entry centre and direction from a
 * curve. placeEquipment loads a stored equipment record and turns its geometry into a block
 * definition. It then restores stored text heights inside that definition, inserts an instance at
 * the given point, and tags it with the record's data and layer. The NPEquipmentID tag it writes
 * is what csEquipmentConnectionHandler.getConduitData later matches connection records against.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Model.Entity;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csEquipmentHandler
    {
        internal static (Point3d center, Vector3d direction) getEntryCenterAndDirection(RhinoObject connEntryObj)
        {
            var bBox = (connEntryObj.Geometry as Curve).GetBoundingBox(true);
            // Inflating by 1 keeps the centre but makes every side of the box at least 2 long, so
            // even a straight or flat curve gives a box whose faces have area for the fallback
            // below.
            bBox.Inflate(1);
            Plane pln;
            (connEntryObj.Geometry as Curve).TryGetPlane(out pln, 0.1);
            Vector3d dir;
            // A curve that lies in a plane within 0.1 uses that plane's normal; otherwise the
            // direction is the normal at the centroid of the largest box face.
            if (pln.IsValid) dir = pln.Normal;
            else
            {
                var maxFace = bBox.ToBrep().Faces.OrderByDescending(r => AreaMassProperties.Compute(r).Area).FirstOrDefault();
                double u, v;
                maxFace.ClosestPoint(AreaMassProperties.Compute(maxFace).Centroid, out u, out v);
                dir = maxFace.NormalAt(u, v);
            }

            return (bBox.Center, dir);
        }
        
        internal static void placeEquipment(Point3d pt, int equipmentID, string system)
        {
            var record = repoEquipment.getRec(equipmentID);
            var doc = RhinoDoc.ActiveDoc;
            var objs = csMethods.DeserializeFromBytes(record.Geometry) as (GeometryBase[], Rhino.DocObjects.ObjectAttributes)?;
            // All geometries share this one attributes instance, placed on the "Default" layer
            // with color from parent. The parts therefore take the instance's color, which
            // setEquipmentAttrs makes follow the equipment layer.
            objs.Value.Item2.LayerIndex = csLayerHandler.getLayerIndex();
            objs.Value.Item2.ColorSource = ObjectColorSource.ColorFromParent;
            
            var attrs = new List<Rhino.DocObjects.ObjectAttributes>();
            foreach (var obj in objs.Value.Item1)
                attrs.Add(objs.Value.Item2);

            int index = doc.InstanceDefinitions.Add(record.Name, "GarvaVan Equipment", Point3d.Origin, objs.Value.Item1, attrs);
            // When Add returns -1, the index of the definition already stored under the record
            // name is used instead.
            if (index == -1)
                index = doc.InstanceDefinitions.Find(record.Name).Index;

            // update text objects with their stored text height
            UpdateTextObjectsOfEquipment(doc, record.Name);

            // Mapping WorldXY to a plane with the same axes at pt is a pure move, e.g. pt (100,
            // 50, 0) shifts the block origin by that vector.
            var guid = RhinoDoc.ActiveDoc.Objects.AddInstanceObject(index,
                                            Transform.PlaneToPlane(Plane.WorldXY,
                                                                   new Plane(pt, Vector3d.XAxis, Vector3d.YAxis)));

            var rhObj = setEquipmentAttrs(system, record, guid);
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
        
        private static void UpdateTextObjectsOfEquipment(RhinoDoc doc, string name)
        {
            // Rebuilds the definition's contents with non-text objects first, then text objects.
            // Attributes are kept in the same order as geometry because ModifyGeometry pairs the
            // two lists by index.
            var index = doc.InstanceDefinitions.Find(name).Index;
            var ids = doc.InstanceDefinitions.Find(name).GetObjectIds();
            var txtObjs = ids.Select(r => new Rhino.DocObjects.ObjRef(r).Object()).Where(r => r is Rhino.DocObjects.TextObject).ToList();
            List<GeometryBase> newGeometry = new List<GeometryBase>();
            List<Rhino.DocObjects.ObjectAttributes> attributes = new List<Rhino.DocObjects.ObjectAttributes>();
            var otherObjs = ids.Select(r => new Rhino.DocObjects.ObjRef(r).Object()).Where(r => (r as Rhino.DocObjects.TextObject) == null).ToList();
            foreach (var obj in otherObjs)
            {
                newGeometry.Add(obj.Geometry);
                attributes.Add(obj.Attributes);
            }
            
            foreach (var txtO in txtObjs)
            {
                // Text is duplicated before its height changes; a missing or blank NPTextHeight
                // leaves the stored height.
                var crv = txtO.Geometry.Duplicate();
                if (!string.IsNullOrWhiteSpace(txtO.Attributes.GetUserString("NPTextHeight")))
                    (crv as TextEntity).TextHeight = double.Parse(txtO.Attributes.GetUserString("NPTextHeight"), CultureInfo.InvariantCulture);
                newGeometry.Add(crv);
                attributes.Add(txtO.Attributes);
            }

            doc.InstanceDefinitions.ModifyGeometry(index, newGeometry, attributes);
            
        }

        private static RhinoObject setEquipmentAttrs(string system, Equipment record, Guid guid)
        {
            // The user strings and layer are set on the live object's attributes and are only
            // stored once CommitChanges runs.
            var rhObj = new Rhino.DocObjects.ObjRef(guid).Object();
            rhObj.Attributes.SetUserString("NPWeight", record.Weight.ToString());
            rhObj.Attributes.SetUserString("NPBrand", record.Brand);
            rhObj.Attributes.SetUserString("NPEquipmentID", record.ID.ToString());
            rhObj.Attributes.SetUserString("NPEquipmentName", record.Name);
            rhObj.Attributes.LayerIndex = csLayerHandler.GetEquipmentLayer(system, record.Name).Index;
            rhObj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
            rhObj.CommitChanges();
            return rhObj;
        }
    }
    

    
}
