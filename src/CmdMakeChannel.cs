/*
 * Builds channel geometry from selected curves, one batch per layer. For each distinct layer, a
 * FormChannelSelection dialog is shown, and its static fields give the target layer, name,
 * material and isolation once it closes. With fromFlip, the dialog's layer is overridden by a
 * layer named by CmdMakeCableTray.GetNewLayerName from the current layer's dimensions. That layer
 * is found or created and the curves are moved onto it. Each curve is then passed to makeTray with
 * the channel flag set.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Input;
using System.Linq;
using System;

namespace GarvaVan
{
    public class CmdMakeChannel : Command
    {
        static CmdMakeChannel _instance;
        public CmdMakeChannel()
        {
            _instance = this;
        }

        public static CmdMakeChannel Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npMakeChannel"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result r = RhinoGet.GetMultipleObjects("Select curve(s)", false, ObjectType.Curve, out var objRefs);
            if (r != Result.Success) return r;

            return makeChannel(objRefs);

        }

        /// <summary>
        /// Cancelling the dialog for any layer returns Failure at once, leaving layers handled
        /// earlier already built.
        /// </summary>
        internal static Result makeChannel(ObjRef[] _crvRefs, bool fromFlip = false)
        {
            var distinctLayers = _crvRefs.Select(r => r.Object().Attributes.LayerIndex).Distinct().ToArray();

            foreach(var _layerIndex in distinctLayers)
            {
                var crvRefs = _crvRefs.Where(r => r.Object().Attributes.LayerIndex == _layerIndex).ToArray();
                // A copy is needed because a foreach variable cannot be reassigned, and the index
                // is replaced below.
                int layerIndex = _layerIndex;
                FormChannelSelection fcs = new FormChannelSelection(layerIndex, crvRefs);
                fcs.BringToFront();
                fcs.ShowDialog();

                if (!FormChannelSelection.addClicked)
                {
                    return Result.Failure;
                }

                layerIndex = FormChannelSelection.layerIndex;
                string layerName = FormChannelSelection.layerName;
                string material = FormChannelSelection.material;

                if (fromFlip)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    layerIndex = crvRefs[0].Object().Attributes.LayerIndex;
                    layerName = doc.Layers[crvRefs[0].Object().Attributes.LayerIndex].Name;

                    var startFullPath = doc.Layers[layerIndex].FullPath;
                    // The layer name is read as a prefix, then "_", then dimensions. For example,
                    // "CH_40x60" yields ["40", "60"]. A name with no underscore has no index 1.
                    var dims = layerName.Split("_".ToArray())[1].Split("x".ToCharArray());

                    var newLayerName = CmdMakeCableTray.GetNewLayerName(layerName, dims);

                    var newName = startFullPath.Replace(layerName, newLayerName);
                    var matched = doc.Layers.FindByFullPath(newName, -2);

                    // The new layer is created under the parent of the original layer, with the
                    // original layer's colour. Example: full path "A::CH_40x60" (length 11) and
                    // name "CH_40x60" (length 8) give "A::", and Substring(0, 1) leaves "A", the
                    // parent path without the separator.
                    if (matched == -2)
                        matched = csMethods.addChildLayer(newLayerName,
                                            doc.Layers.FindByFullPath(startFullPath.Replace(layerName, "").Substring(0, startFullPath.Length - layerName.Length - 2),-2),
                                            doc.Layers[layerIndex].Color);

                    // The curves are moved before makeTray runs, so the rebuild sees the new
                    // layer.
                    foreach(var crvRef in crvRefs)
                    {
                        var rhObj = crvRef.Object();
                        rhObj.Attributes.LayerIndex = matched;
                        rhObj.CommitChanges();
                    }

                    layerIndex = matched;
                    layerName = newLayerName;
                }

                foreach(var crvRef in crvRefs)
                    CmdMakeCableTray.makeTray(crvRef, layerIndex, layerName, material, true, FormChannelSelection.isolation, fromFlip);
            }
            return Result.Success;
        }
    }
}
