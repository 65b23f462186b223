/*
 * Helper code for a Rhino plug-in that moves Rhino objects in and out of Entity Framework
 * databases as BinaryFormatter bytes. Serialize writes a (GeometryBase[], ObjectAttributes) tuple,
 * and DeserializeFromBytes reads it back for getBlock, or reads stored linetypes, layers and
 * dimension styles for ControlStandards. Other helpers format text objects from user strings on
 * their attributes, map a curve parameter to a segment index, collect the curve GUIDs that objects
 * point to, add child layers and paint WinForms group boxes. A display conduit draws the text dots
 * held in its static list. Several methods work on RhinoDoc.ActiveDoc rather than on a passed
 * document.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Point = System.Drawing.Point;


namespace GarvaVan
{
    /// <summary>
    /// Drawing metadata: names and their translated forms, the parent's name and number, the
    /// drawing's own number, and three boolean flags.
    /// </summary>
    public class Drawing
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string YachtType { get; set; }
        public string LengthCondition { get; set; }

        public string NameTr { get; set; }
        public string ParentName { get; set; }
        public string ParentNameTr { get; set; }
        public int ParentNumber { get; set; }
        public int Number { get; set; }
        public bool CE { get; set; }
        public bool RINA { get; set; }
        public bool BV { get; set; }
    }

    /// <summary>
    /// Draws every dot of the static textDots list on the viewport overlay. The list is static, so
    /// each new conduit replaces it for all instances.
    /// </summary>
    internal class csShowDimConduit : DisplayConduit
    {
        public static bool exists;
        public static List<TextDot> textDots;
        public csShowDimConduit(List<TextDot> _textDots)
        {
            exists = false;
            textDots = _textDots; 
 
        }
        protected override void DrawOverlay(DrawEventArgs e)
        {
            // Returns at once when Rhino asks for the redraw to be cut short.
            if (e.Display.InterruptDrawing()) return;

            int i = 0;
            foreach (var dot in textDots)
            {
                // When the showDimType setting is "StartPoint", only the last dot is drawn light
                // green with black text. For example, with three dots, indices 0 and 1 get the
                // default colours and index 2 is green.
                if (Properties.Settings.Default.showDimType == "StartPoint" && i == textDots.Count - 1) e.Display.DrawDot(dot.Point, dot.Text, Color.LightGreen, Color.Black);
                else e.Display.DrawDot(dot.Point, dot.Text);
                i++;
            }
        }

    }



    internal class csMethods
    {

        /// <summary>
        /// Finds the stored block by name, deserializes its geometry and attributes, and adds them
        /// as an instance definition based at the origin. If Add returns -1, as it does when the
        /// definition cannot be added, the index of the definition with that name is returned
        /// instead.
        /// </summary>
        internal static int getBlock(string blk)
        {
            var doc = RhinoDoc.ActiveDoc;

            using (pipingEntities context = new pipingEntities())
            {
                var block = context.Block.Where(r => r.Name == blk).FirstOrDefault();
                // The bytes are read as the tuple that Serialize writes; the as-cast gives a
                // nullable tuple, which is unwrapped with .Value.
                var deserializedFile = DeserializeFromBytes(block.Data) as (GeometryBase[], ObjectAttributes)?;
                var blockIndex = doc.InstanceDefinitions.Add(block.Name, "", Point3d.Origin, deserializedFile.Value.Item1, new ObjectAttributes[] { deserializedFile.Value.Item2 });

                if (blockIndex == -1) blockIndex = doc.InstanceDefinitions.Find(block.Name).Index;

                return blockIndex;
            }
        }

        internal static void Delay()
        {
            Thread.Sleep(100); // Needs to be here for label to update, wierd fix but only option avaialbe
        }





        /// <summary>
        /// Repaints a group box with its own text and border colours, and does nothing for a null
        /// box. The border rectangle starts half the caption height down, so the top edge runs
        /// through the middle of the caption. The top edge is drawn in two parts, leaving a gap
        /// from Padding.Left to Padding.Left plus the caption width where the text sits. For
        /// example, a 14 px caption puts the rectangle's top at y = 7.
        /// </summary>
        internal static void DrawGroupBox(GroupBox box, Graphics g, Color textColor, Color borderColor)
        {
            if (box != null)
            {
                Brush textBrush = new SolidBrush(textColor);
                Brush borderBrush = new SolidBrush(borderColor);
                Pen borderPen = new Pen(borderBrush);
                SizeF strSize = g.MeasureString(box.Text, box.Font);
                // Width and height are cut by 1 so the lines drawn at X + Width and Y + Height
                // stay inside the client area.
                Rectangle rect = new Rectangle(box.ClientRectangle.X,
                                               box.ClientRectangle.Y + (int)(strSize.Height / 2),
                                               box.ClientRectangle.Width - 1,
                                               box.ClientRectangle.Height - (int)(strSize.Height / 2) - 1);

                // Clear text and border
                g.Clear(box.BackColor);

                // Draw text
                g.DrawString(box.Text, box.Font, textBrush, box.Padding.Left, 0);

                // Drawing Border
                //Left
                g.DrawLine(borderPen, rect.Location, new Point(rect.X, rect.Y + rect.Height));
                //Right
                g.DrawLine(borderPen, new Point(rect.X + rect.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                //Bottom
                g.DrawLine(borderPen, new Point(rect.X, rect.Y + rect.Height), new Point(rect.X + rect.Width, rect.Y + rect.Height));
                //Top1
                g.DrawLine(borderPen, new Point(rect.X, rect.Y), new Point(rect.X + box.Padding.Left, rect.Y));
                //Top2
                g.DrawLine(borderPen, new Point(rect.X + box.Padding.Left + (int)strSize.Width, rect.Y), new Point(rect.X + rect.Width, rect.Y));
            }
        }


        /// <summary>
        /// Adds a layer to the active document and returns the index given by Layers.Add. A
        /// parentLayerIndex of -2 leaves the layer at top level; any other value is used as an
        /// index into doc.Layers.
        /// </summary>
        internal static int addChildLayer(string layerName, int parentLayerIndex, Color color)
        {
            var doc = RhinoDoc.ActiveDoc;

            Layer layer = new Layer();
            layer.Name = layerName;
            if(parentLayerIndex != -2) layer.ParentLayerId = doc.Layers[parentLayerIndex].Id;
            layer.Color = color;

            return doc.Layers.Add(layer);

        }


        /// <summary>
        /// Returns the zero-based index of the segment of pipeCurve that holds the point at
        /// parameter t. The point is projected onto each segment in turn, and the first one within
        /// 0.1 document units wins. For example, on a three-segment polyline with t on the middle
        /// span, segment 0 misses and segment 1 matches, giving 1. A null curve gives 0. If no
        /// segment matches, the loop runs to the end and the last index is returned.
        /// </summary>
        internal static int getSegFromPt(Curve pipeCurve, double t)
        {
            if (pipeCurve == null) return 0;
            var curves = pipeCurve.DuplicateSegments();
            // When DuplicateSegments gives no segments, the whole curve counts as one, so a match
            // returns 0.
            if (curves.Count() == 0) curves = new Curve[] { pipeCurve };

            int i = -1;
            foreach (var curve in curves)
            {
                i++;
                curve.ClosestPoint(pipeCurve.PointAt(t), out double tt);
                if (curve.PointAt(tt).DistanceTo(pipeCurve.PointAt(t)) < 0.1) { break; }
            }

            return i;
        }

        /// <summary>
        /// Maps each referenced object to the curve it belongs to through a GUID user string,
        /// trying NPCurveGuid, then PLK, then HosePLK. Repeats are dropped, so several pieces of
        /// one curve give one ObjRef. Objects with none of these keys add a null, which the final
        /// Where removes. Each kept string must parse as a Guid.
        /// </summary>
        internal static ObjRef[] getCurveRefs(ObjRef[] refs)
        {
            List<string> objectGuids = new List<string>();

            foreach (var re in refs)
            {
                string curveGuid = re.Object().Attributes.GetUserString("NPCurveGuid");
                if (curveGuid == null) curveGuid = re.Object().Attributes.GetUserString("PLK");
                if (curveGuid == null) curveGuid = re.Object().Attributes.GetUserString("HosePLK");

                if (objectGuids.Contains(curveGuid)) { continue; }

                objectGuids.Add(curveGuid);
            }

            return objectGuids.Where(r => r != null).Select(r => new ObjRef(new Guid(r))).ToArray();
        }

        /// <summary>
        /// Asks for a block instance and serializes its geometry in block space, as npUpdateGeometryInLibrary does:
        /// the instance is moved to the origin and world axes for Serialize, then put back. Null when the pick is
        /// cancelled; blockName is its definition's name.
        /// </summary>
        internal static byte[] SerializePickedBlock(out string blockName)
        {
            // Sets the out value first so it is assigned even when the pick is cancelled.
            blockName = "";
            var res = Rhino.Input.RhinoGet.GetOneObject("Select block", false, ObjectType.InstanceReference, out ObjRef blockRef);
            if (res != Rhino.Commands.Result.Success) return null;

            var doc = RhinoDoc.ActiveDoc;
            var instance = blockRef.Object() as InstanceObject;
            Plane blockPlane = Plane.WorldXY;
            // Carrying world XY through the instance transform gives the instance's own placement
            // plane. Mapping that plane to world XY and back moves the instance out to block space
            // and then restores it.
            blockPlane.Transform(instance.InstanceXform);
            doc.Objects.Transform(instance.Id, Transform.PlaneToPlane(blockPlane, Plane.WorldXY), true);
            var data = Serialize(doc.Objects.FindId(instance.Id));
            doc.Objects.Transform(instance.Id, Transform.PlaneToPlane(Plane.WorldXY, blockPlane), true);
            blockName = instance.InstanceDefinition.Name;
            return data;
        }

        /// <summary>
        /// Returns BinaryFormatter bytes of a (GeometryBase[], ObjectAttributes) tuple, the shape
        /// that getBlock reads back through DeserializeFromBytes. A plain object gives its single
        /// geometry with its own attributes. A block instance gives the geometry of its valid
        /// sub-objects, with a copy of its attributes carrying the largest text height. Any
        /// serialization failure returns null instead of throwing.
        /// </summary>
        internal static byte[] Serialize(RhinoObject obj)
        {
            byte[] byteArray = null;
            if (obj as InstanceObject == null)
            {
                var geometry = new GeometryBase[] { obj.Geometry };
                var attr = obj.Attributes;

                using (var stream = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();


                    try
                    {
                        formatter.Serialize(stream, (geometry, attr));
                        byteArray = stream.ToArray();
                    }
                    catch (Exception)
                    {
                        byteArray = null;
                    }

                    return byteArray;
                }
            }
            else
            {
                var attr = UpdateAttrForTextObjects(obj);
                var geometry = (obj as InstanceObject).GetSubObjects().Select(m => m.Geometry).ToArray();
                // Sub-object geometry that is not valid is dropped before serializing.
                geometry = geometry.Where(r => r.IsValid == true).ToArray();

                using (var stream = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();

                    try
                    {
                        formatter.Serialize(stream, (geometry, attr));
                        byteArray = stream.ToArray();
                    }
                    catch (Exception)
                    {
                        byteArray = null;
                    }

                    return byteArray;
                }

            }
        }
        /// <summary>
        /// Copies the instance's attributes and stores under NPTextHeight the largest TextHeight
        /// among its text sub-objects, using the invariant culture. For example, heights 1.5 and 3
        /// give "3". With no text, First throws, and the empty catch returns the copy without the
        /// key.
        /// </summary>
        private static ObjectAttributes UpdateAttrForTextObjects(RhinoObject obj)
        {
            var attr = obj.Attributes.Duplicate();
            try
            {

                var tt = (obj as InstanceObject).GetSubObjects().Where(r => (r as TextObject) != null).Select(r => (r as TextObject).DuplicateGeometry() as TextEntity).OrderByDescending(r => r.TextHeight).Select(r => r.TextHeight).First();
                attr.SetUserString("NPTextHeight", tt.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            catch { }
            return attr;
        }

        /// <summary>
        /// Applies the layout dimension style to the entity and then sets its height by the
        /// attribute name: 3 for "Project" or "Drawing", 1.5 for "DrawnByKey", otherwise the
        /// style's height. The checks on the text content run afterwards and win, so a "Project"
        /// text containing "INTELLECTUAL PROPERTY" ends at 1.5. Justification is bottom-left, or
        /// bottom-center for "steelerLayoutIcon". The changes are committed through textObj.
        /// </summary>
        internal static void fixEntity(TextEntity entity, RhinoObject textObj, ObjectAttributes objectAttributes, DimensionStyle layoutDim)
        {
            entity.SetOverrideDimStyle(layoutDim);

            if (objectAttributes.Name == "Project" || objectAttributes.Name == "Drawing") entity.TextHeight = 3;
            else if (objectAttributes.Name == "DrawnByKey") entity.TextHeight = 1.5;
            else entity.TextHeight = layoutDim.TextHeight;
            if (entity.Text.Contains("INTELLECTUAL PROPERTY")) entity.TextHeight = 1.5;
            // The two notice phrases are checked last, so 1.2 overrides every earlier height.
            if (entity.Text.Contains("A TERMINI DI LEGGE") || entity.Text.Contains("ACCORDING TO LAW IT IS STRICTLY")) entity.TextHeight = 1.2;
            entity.DimensionScale = layoutDim.DimensionScale;
            entity.MaskColorSource = layoutDim.MaskColorSource;
            entity.MaskColor = layoutDim.MaskColor;
            entity.Justification = TextJustification.BottomLeft;

            if (objectAttributes.Name == "steelerLayoutIcon") entity.Justification = TextJustification.BottomCenter;

            textObj.CommitChanges();
        }

        /// <summary>
        /// Sets a text object's font, height and justification from the NDTextFontFamilyName,
        /// NDTextHeight and NDTextJustification user strings. Missing or blank values fall back to
        /// Arial, 2 and MiddleCenter.
        /// </summary>
        internal static void appendTextFeatures(ref RhinoObject textObj, ObjectAttributes objectAttributes)
        {
            var doc = RhinoDoc.ActiveDoc;
            string fontFamilyName = objectAttributes.GetUserString("NDTextFontFamilyName");
            if (string.IsNullOrWhiteSpace(fontFamilyName)) fontFamilyName = "Arial";
            // Adds a temporary text in the wanted font family only to take its Font object; that
            // text is deleted again at the end.
            var tempTextId = doc.Objects.AddText("test", Plane.WorldXY, 1, fontFamilyName, false, false);
            Rhino.DocObjects.Font tempFont = (new ObjRef(tempTextId).Object() as TextObject).TextGeometry.Font;
            TextObject tempTextObj = textObj as TextObject;
            tempTextObj.TextGeometry.Font = tempFont;


            string textHeightStr = objectAttributes.GetUserString("NDTextHeight");
            string textJustificationStr = objectAttributes.GetUserString("NDTextJustification");

            if (string.IsNullOrWhiteSpace(textHeightStr)) textHeightStr = "2";
            if (string.IsNullOrWhiteSpace(textJustificationStr)) textJustificationStr = "MiddleCenter";

            // Parsed with the invariant culture, so a height such as "2.5" must use a dot; text
            // that is not a number throws.
            tempTextObj.TextGeometry.TextHeight = double.Parse(textHeightStr, System.Globalization.CultureInfo.InvariantCulture);
            tempTextObj.TextGeometry.Justification = getJustificationFromStr(textJustificationStr);

            tempTextObj.CommitChanges();
            textObj.CommitChanges();

            doc.Objects.Delete(new ObjRef(tempTextId), true, true);

        }

        /// <summary>
        /// Maps exact, case-sensitive enum names to TextJustification. Anything else, such as
        /// "middlecenter" or an empty string, falls back to MiddleCenter.
        /// </summary>
        private static TextJustification getJustificationFromStr(string str)
        {
            switch (str)
            {
                case "Bottom":
                    return TextJustification.Bottom;
                case "BottomCenter":
                    return TextJustification.BottomCenter;
                case "BottomLeft":
                    return TextJustification.BottomLeft;
                case "BottomRight":
                    return TextJustification.BottomRight;
                case "Center":
                    return TextJustification.Center;
                case "Left":
                    return TextJustification.Left;
                case "Middle":
                    return TextJustification.Middle;
                case "MiddleCenter":
                    return TextJustification.MiddleCenter;
                case "MiddleLeft":
                    return TextJustification.MiddleLeft;
                case "MiddleRight":
                    return TextJustification.MiddleRight;
                case "None":
                    return TextJustification.None;
                case "Right":
                    return TextJustification.Right;
                case "Top":
                    return TextJustification.Top;
                case "TopCenter":
                    return TextJustification.TopCenter;
                case "TopLeft":
                    return TextJustification.TopLeft;
                case "TopRight":
                    return TextJustification.TopRight;
                default: return TextJustification.MiddleCenter;

            }
        }

        /// <summary>
        /// Imports a drafting standard from the database in three passes, linetypes, then layers,
        /// then dimension styles, each chosen by the Standard and Type columns and deserialized
        /// from its stored bytes. Afterwards the NTL_DRAFTING_ layer, every layer beneath it and
        /// the Make2D tree are made visible and unlocked, and the views are redrawn.
        /// </summary>
        internal static void ControlStandards(RhinoDoc doc, string layerName = "NTL_REFERENCE")
        {
            Rhino.RhinoDoc.ActiveDoc.Linetypes.LinetypeScale = 1;

            csLogger.log("Importing standards");

            using (var context = new draftingEntities())
            {

                csLogger.log("Adding line types");
                var linetypes = context.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "LineType").ToList();
                foreach (var lt in linetypes)
                {
                    var linetype = csMethods.DeserializeFromBytes(lt.Data) as Linetype;
                    linetype.Name = lt.Name;

                    // A linetype whose name is already in the table is left as it is and not
                    // imported again.
                    var linetypeIndex = Rhino.RhinoDoc.ActiveDoc.Linetypes.FindName(lt.Name)?.Index ?? -1;
                    if (linetypeIndex != -1) continue;

                    // The Id, index and name are cleared so the table gives the new linetype its
                    // own. The stored name is then set on the added entry and locked.
                    linetype.ClearId();
                    linetype.ClearIndex();
                    linetype.ClearName();

                    int i = Rhino.RhinoDoc.ActiveDoc.Linetypes.Add(linetype);
                    var presentLinetype = Rhino.RhinoDoc.ActiveDoc.Linetypes.FindIndex(i);
                    presentLinetype.Name = lt.Name;
                    presentLinetype.LockName();
                    presentLinetype.CommitChanges();
                }



                csLogger.log("Adding layers");
                var layers = context.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "Layer").ToList();
                (Guid mainGuid, Guid secondaryGuid) = createParentLayers(doc);

                foreach (var ly in layers)
                {
                    var layer = csMethods.DeserializeFromBytes(ly.Data) as Layer;
                    // The frames layer always gets dark gray display and plot colours, whatever
                    // was stored.
                    if (layer.Name == "NTL_FRAMES")
                    {
                        layer.Color = System.Drawing.Color.FromName("DarkGray");
                        layer.PlotColor = System.Drawing.Color.FromName("DarkGray");
                    }
                    layer.Name = ly.Name;
                    // The test runs after the row's name is applied, so the database name decides
                    // which layer is skipped.
                    if (layer.Name == "Default") continue;

                    // Names containing "NTL_" are looked up under the drafting parent and then at
                    // top level, and are added only if found in neither place. Passing -2 makes
                    // FindByFullPath return -2 when nothing is found.
                    if (layer.Name.Contains("NTL_"))
                    {
                        var layerIndex = doc.Layers.FindByFullPath($"NTL_DRAFTING_::{layer.Name}", -2);
                        if (layerIndex == -2)
                        {
                            layerIndex = doc.Layers.FindByFullPath($"{layer.Name}", -2);
                            if (layerIndex == -2) layerIndex = doc.Layers.Add(layer);
                            // The layer is placed under the main parent only while that parent
                            // holds no objects.
                            if (doc.Objects.FindByLayer(doc.Layers.FindId(mainGuid)).Count() == 0)
                            {
                                doc.Layers[layerIndex].Dispose();
                                doc.Layers[layerIndex].ParentLayerId = mainGuid;
                            }
                        }
                    }
                    else
                    {
                        // Other layers belong under NTL_DRAFTING_::NTL_STRUCTURE and are added
                        // there when missing.
                        var layerIndex = doc.Layers.FindByFullPath($"NTL_DRAFTING_::NTL_STRUCTURE::{layer.Name}", -2);
                        if (layerIndex == -2)
                        {
                            layerIndex = doc.Layers.Add(layer);
                            doc.Layers[layerIndex].ParentLayerId = secondaryGuid;
                        }
                    }
                }

                // dimstyles

                csLogger.log("Adding dimension styles");
                var dimStyles = context.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "DimensionStyle").ToList();
                foreach (var ds in dimStyles)
                {
                    var dimensionstyle = csMethods.DeserializeFromBytes(ds.Data) as DimensionStyle;
                    dimensionstyle.Name = dimensionstyle.Name;

                    if (Rhino.RhinoDoc.ActiveDoc.DimStyles.FindName(dimensionstyle.Name) == null)
                    {
                        Rhino.RhinoDoc.ActiveDoc.DimStyles.Add(dimensionstyle, false);
                    }
                    else
                    {
                        var dimStyleIndex = Rhino.RhinoDoc.ActiveDoc.DimStyles.FindName(dimensionstyle.Name).Index;
                        if (dimStyleIndex != -1) continue;

                        Rhino.RhinoDoc.ActiveDoc.DimStyles.Add(dimensionstyle, false);
                    }
                }
            }

            // createParentLayers has already made sure this layer exists. The FullPath prefix also
            // matches layers nested at every depth below it.
            var mainLayer = doc.Layers[doc.Layers.FindByFullPath("NTL_DRAFTING_", -2)];
            var subLayers = doc.Layers.Where(r => r.FullPath != null).Where(r => r.FullPath.StartsWith("NTL_DRAFTING_::")).ToList();
            mainLayer.IsVisible = true;
            mainLayer.IsLocked = false;
            foreach (var layer in subLayers)
            {
                layer.IsVisible = true;
                layer.IsLocked = false;
            }

            fixMake2DLayer(doc);

            Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
            csLogger.log("Standards added");


        }

        /// <summary>
        /// Shows and unlocks a top-level "Make2D" layer and every layer beneath it; does nothing
        /// when the layer is absent.
        /// </summary>
        private static void fixMake2DLayer(RhinoDoc doc)
        {
            int layerIndex = doc.Layers.FindByFullPath("Make2D", -2);
            if (layerIndex == -2) return;
            Layer layerr = doc.Layers[layerIndex];
            var subLayers = doc.Layers.Where(r => r.FullPath != null).Where(r => r.FullPath.StartsWith("Make2D::")).ToList();
            layerr.IsVisible = true;
            layerr.IsLocked = false;
            foreach (var layer in subLayers)
            {
                layer.IsVisible = true;
                layer.IsLocked = false;
            }

        }
        /// <summary>
        /// Makes sure the NTL_DRAFTING_ layer and its NTL_STRUCTURE child exist, adding them in
        /// black when missing, and returns their Ids. Layers that already exist are kept, so
        /// repeated calls add nothing.
        /// </summary>
        private static (Guid mainGuid, Guid secondaryGuid) createParentLayers(RhinoDoc doc)
        {
            int mainLayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_", -2);
            if (mainLayerIndex == -2)
            {
                mainLayerIndex = doc.Layers.Add("NTL_DRAFTING_", System.Drawing.Color.Black);
            }

            int secondaryLayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_STRUCTURE", -2);
            if (secondaryLayerIndex == -2)
            {
                secondaryLayerIndex = doc.Layers.Add("NTL_STRUCTURE", System.Drawing.Color.Black);
                doc.Layers[secondaryLayerIndex].ParentLayerId = doc.Layers[mainLayerIndex].Id;
            }

            return (doc.Layers[mainLayerIndex].Id, doc.Layers[secondaryLayerIndex].Id);
        }

        /// <summary>
        /// Reads one object graph from the bytes with BinaryFormatter. Callers cast the result to
        /// the type they expect: a Linetype, Layer, DimensionStyle or the geometry tuple.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream(bytes))
            {

                return formatter.Deserialize(stream);
            }
        }
    }
}
