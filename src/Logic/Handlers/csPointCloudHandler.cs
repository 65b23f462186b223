/*
 * Saves a point cloud as text in the document string table and rebuilds it from there. Each point
 * is written as X#Y#Z#NX#NY#NZ with invariant culture, and points are separated by ';'. Load
 * parses these entries, skips malformed ones, and then deletes every point-set object in the
 * document. Count reports the stored entry total, and Clear removes the stored text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Commands;
using Rhino.Display;
using GarvaVan.Logic.Conduits;
using Rhino.Input.Custom;



namespace GarvaVan.Logic.Handlers
{
    internal class csPointCloudHandler
    {
        /// <summary>
        /// Store, Load, Clear and Count all share this key, so changing it leaves earlier stored
        /// text unreachable.
        /// </summary>
        internal static string StorageKey = "ValvivelHiddenPointCloud";
        public static Result StoreFromSelection(RhinoDoc doc)
        {
            if (doc == null) return Result.Failure;

            var go = new GetObject();
            go.SetCommandPrompt("Select PointCloud to store");
            go.GeometryFilter = ObjectType.PointSet;
            go.SubObjectSelect = false;
            go.Get();
            if (go.CommandResult() != Result.Success) return go.CommandResult();

            // A selected object whose geometry is not a PointCloud gives null here.
            var pc = go.Object(0).Geometry() as PointCloud;
            if (pc == null)
            {
                RhinoApp.WriteLine("Selected object is not a PointCloud.");
                return Result.Failure;
            }

            return Store(doc, pc);
        }

        public static Result Store(RhinoDoc doc, PointCloud pc)
        {
            if (doc == null || pc == null || pc.Count == 0)
                return Result.Failure;

            // Room for about 64 characters per point is reserved up front.
            var sb = new System.Text.StringBuilder(pc.Count * 64);

            for (int i = 0; i < pc.Count; i++)
            {
                var p = pc[i].Location;
                var n = pc[i].Normal;
                bool hasNormal = n.IsValid && !n.IsZero;

                // Only entries after the first get a leading ';', so two points give "a;b" with no
                // trailing separator.
                if (i > 0) sb.Append(';');
                sb.Append(p.X.ToString(CultureInfo.InvariantCulture))
                  .Append('#')
                  .Append(p.Y.ToString(CultureInfo.InvariantCulture))
                  .Append('#')
                  .Append(p.Z.ToString(CultureInfo.InvariantCulture))
                  .Append('#');

                if (hasNormal)
                {
                    sb.Append(n.X.ToString(CultureInfo.InvariantCulture))
                      .Append('#')
                      .Append(n.Y.ToString(CultureInfo.InvariantCulture))
                      .Append('#')
                      .Append(n.Z.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // The placeholder has no '#', so Load sees four parts and keeps only the
                    // position.
                    sb.Append("NaN,NaN,NaN");
                }
            }

            // Any earlier stored cloud is overwritten, and the document is marked as changed.
            doc.Strings.SetString(StorageKey, sb.ToString());
            doc.Modified = true;
            return Result.Success;
        }


        public static Result Load(RhinoDoc doc, out PointCloud pc)
        {
            pc = null;
            if (doc == null) return Result.Failure;


            var result = new PointCloud();
            string value = doc.Strings.GetValue(StorageKey);

            if (string.IsNullOrWhiteSpace(value))
            {
                csLogger.msgBox("Please select safe areas with npSafeAreaManager!");
                return Result.Failure;
            }

            // Empty pieces, for example from ";;", are dropped before parsing.
            var entries = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var inv = CultureInfo.InvariantCulture;

            for (int i = 0; i < entries.Length; i++)
            {
                var parts = entries[i].Split(new[] { '#' });
                // Entries with fewer than three fields or unparseable coordinates are skipped
                // silently, so the loaded cloud can hold fewer points than Count reports.
                if (parts.Length < 3) continue;

                if (!double.TryParse(parts[0], NumberStyles.Float, inv, out double x) ||
                    !double.TryParse(parts[1], NumberStyles.Float, inv, out double y) ||
                    !double.TryParse(parts[2], NumberStyles.Float, inv, out double z))
                    continue;

                // Pr¸fe, ob Normale vorhanden (6 Werte minimal)
                if (parts.Length >= 6)
                {
                    double nx = 0, ny = 0, nz = 0;
                    // "NaN" parses successfully under invariant culture, so NaN components are
                    // rejected explicitly.
                    bool okNormal = double.TryParse(parts[3], NumberStyles.Float, inv, out nx) &&
                                    double.TryParse(parts[4], NumberStyles.Float, inv, out ny) &&
                                    double.TryParse(parts[5], NumberStyles.Float, inv, out nz) &&
                                    (!double.IsNaN(nx) && !double.IsNaN(ny) && !double.IsNaN(nz));

                    if (okNormal)
                    {
                        result.Add(new Point3d(x, y, z), new Vector3d(nx, ny, nz));
                        continue;
                    }
                }

                // Fallback: nur Position
                result.Add(new Point3d(x, y, z));
            }

            pc = result;
            doc.Views.RedrawEnabled = false;
            // Every point-set object is removed, not only one matching the stored text, so the
            // cloud survives only in pc.
            CleanPointSets();
            // Failure still leaves pc holding the empty cloud, not null.
            if (pc.Count == 0)
            {
                return Result.Failure;
            }

            return Result.Success;
        }

        internal static void CleanPointSets()
        {
            var doc = RhinoDoc.ActiveDoc;
            // Hidden and locked objects are included, and Delete is told to ignore object modes,
            // so they are removed too.
            var enumSettings = new ObjectEnumeratorSettings
            {
                HiddenObjects = true,
                ActiveObjects = true,
                LockedObjects = true,
                ObjectTypeFilter = Rhino.DocObjects.ObjectType.PointSet

            };
            foreach (var obj in doc.Objects.GetObjectList(enumSettings))
            {
                doc.Objects.Delete(obj, true, true);
            }
        }

        internal static void HidePointSets()
        {
            var doc = RhinoDoc.ActiveDoc;
            var enumSettings = new ObjectEnumeratorSettings
            {
                HiddenObjects = true,
                ActiveObjects = true,
                LockedObjects = true,
                ObjectTypeFilter = Rhino.DocObjects.ObjectType.PointSet

            };
            // Already hidden point sets are matched as well and are committed again.
            foreach (var obj in doc.Objects.GetObjectList(enumSettings))
            {
                obj.Attributes.Mode = ObjectMode.Hidden;
                obj.CommitChanges();
            }
        }

        public static Result Clear(RhinoDoc doc)
        {
            if (doc == null) return Result.Failure;
            // Only the stored text goes; point-set objects in the document stay.
            doc.Strings.Delete(StorageKey);
            return Result.Success;
        }

        public static int Count(RhinoDoc doc)
        {
            if (doc == null) return 0;
            var value = doc.Strings.GetValue(StorageKey);
            if (string.IsNullOrEmpty(value)) return 0;
            // This counts the separated entries without checking that they parse.
            return value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }
    }
}
