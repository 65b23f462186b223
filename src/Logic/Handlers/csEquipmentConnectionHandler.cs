/*
 * Turns stored equipment connection records into world-space data for a conduit, and measures
 * label text. getConduitData matches each placed block instance to its records through the
 * NPEquipmentID user string. It rebuilds each record's point and direction from bytes and moves
 * both by the instance transform. The text helpers outline a string in Arial at the text height
 * times the current dimension scale and measure its X extent.
 */
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Objects;

namespace GarvaVan.Logic.Handlers
{
    internal class csEquipmentConnectionHandler
    {
        internal static List<csEquipmentConnectionConduitData> getConduitData(List<Rhino.DocObjects.RhinoObject> objs, List<csEquipmentConnection> connRecs)
        {
            List<csEquipmentConnectionConduitData> connectionDatas = new List<csEquipmentConnectionConduitData>();
            foreach (var obj in objs)
            {
                // The record ID is compared as text with the user string that setEquipmentAttrs
                // writes at placement; objects without that string match no records.
                var connectionsOfEquip = connRecs.Where(r => r.EquipmentID.ToString() == obj.Attributes.GetUserString("NPEquipmentID")).ToList();
                // Each object must be a block instance, because connection geometry is stored in
                // block-definition coordinates and the instance transform carries it into world
                // space.
                Transform xForm = (obj as Rhino.DocObjects.InstanceObject).InstanceXform;
                string eqName = (obj as Rhino.DocObjects.InstanceObject).InstanceDefinition.Name;
                foreach (var conn in connectionsOfEquip)
                {
                    Point3d conPoint = deserializePt(conn.connPt);
                    conPoint.Transform(xForm);
                    Vector3d direction = new Vector3d(deserializePt(conn.dirVecPoint));
                    direction.Transform(xForm);
                    
                    connectionDatas.Add(new csEquipmentConnectionConduitData {
                        point = conPoint,
                        normal = direction,
                        isIn = conn.isIn,
                        name = conn.Name,
                        type = conn.Type,
                        dimension = conn.Dimension
                    });
                }
            }

            return connectionDatas;
        }

        internal static double getMaxTextLength(csEquipmentConnection connection, double textHeight)
        {
            // Each label width gets a 20-unit margin before the maximum is taken, e.g. widths 80,
            // 120 and 60 give 140.
            var textLength1 = getTextLengthInMM(connection.Name, textHeight) + 20;
            var textLength2 = getTextLengthInMM(connection.Type, textHeight) + 20;
            var textLength3 = getTextLengthInMM(connection.Dimension, textHeight) + 20;
            return new[] { textLength1, textLength2, textLength3 }.Max();
        }

        internal static double getTextLengthInMM(string label1, double textHeight)
        {
            double fontHeight = textHeight * getDocScale();
            Curve[] connText = Curve.CreateTextOutlines(label1,
                                        "Arial",
                                        fontHeight,
                                        0,
                                        false,
                                        Plane.WorldXY,
                                        1.0,
                                        0.1);
            Point3d minX = Point3d.Unset;
            Point3d maxX = Point3d.Unset;
            // Probe points far out on the X axis: the point of each outline curve nearest the left
            // probe is taken as its left end, and the one nearest the right probe as its right
            // end.
            Point3d leftP = new Point3d(-999999, 0, 0);
            Point3d rightP = new Point3d(999999, 0, 0);
            foreach (var crv in connText)
            {
                double closestLeft;
                crv.ClosestPoint(leftP, out closestLeft);
                double closestRight;
                crv.ClosestPoint(rightP, out closestRight);

                var minXPt = crv.PointAt(closestLeft);
                var maxXPt = crv.PointAt(closestRight);

                if (minX == Point3d.Unset) minX = minXPt;
                else
                {
                    // Keeps whichever candidate lies closer to its probe, so after the loop minX
                    // and maxX are the extremes over all letter outlines.
                    if (minX.DistanceTo(leftP) > minXPt.DistanceTo(leftP))
                        minX = minXPt;
                }

                if (maxX == Point3d.Unset) maxX = maxXPt;
                else
                {
                    if (maxX.DistanceTo(rightP) > maxXPt.DistanceTo(rightP))
                        maxX = maxXPt;
                }
            }
            // If no outline curves come back, both points stay Unset and the difference is 0.
            return maxX.X - minX.X;
        }

        internal static double getDocScale()
        {
            // calculate scale of the active doc
            var doc = RhinoDoc.ActiveDoc;
            return doc.DimStyles.Current.DimensionScale;
        }

        private static Point3d deserializePt(byte[] connPt)
        {
            // The bytes hold a tuple of geometries and attributes. Only the first geometry is
            // used, and it must be a point, since its value is read back through a PointObject.
            var deserializedObject = csMethods.DeserializeFromBytes(connPt) as (GeometryBase[], Rhino.DocObjects.ObjectAttributes)?;
            var doc = RhinoDoc.ActiveDoc;
            // The point is added to the active document only long enough to read its location,
            // then deleted with the quiet and ignore-modes flags set.
            var id = doc.Objects.Add(deserializedObject.Value.Item1[0]);
            var pt = (new Rhino.DocObjects.ObjRef(id).Object() as Rhino.DocObjects.PointObject).PointGeometry.Location;
            doc.Objects.Delete(new Rhino.DocObjects.ObjRef(id), true, true);
            return pt;
        }
    }
}
