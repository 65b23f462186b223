/*
 * Splits each selected pipe, hose or channel curve at points the user picks until Enter. Picks are
 * constrained to the first curve and marked with numbered blue text dots, which are deleted on
 * both the cancel and the success path. multiSplit then applies the points in pick order to every
 * curve.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GarvaVan
{
	public class CmdMultiSplit : Command
	{
		private static CmdMultiSplit _instance;
		public CmdMultiSplit()
		{
			_instance = this;
		}
		public static CmdMultiSplit Instance => _instance;

		public override string EnglishName => "npMultiSplit";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var go = RhinoGet.GetMultipleObjects("Select pipe(s), channel(s), cabletray(s), or hose(s) to split", false, ObjectType.AnyObject, out ObjRef[] pipeRefs);
			if (go != Result.Success) return go;
			pipeRefs = csMethods.getCurveRefs(pipeRefs);
			var splitRefPts = new List<Point3d>();
			var splitPtGuids = new List<System.Guid>();
			while (true)
			{
				var gp = new GetPoint();
				gp.AcceptNothing(true);
				gp.SetCommandPrompt("Select split point(s), Press Enter to continue..");
				// Only pipeRefs[0] constrains the picks, so the array must hold at least one
				// curve; other curves are later cut at their closest point to each pick.
				gp.Constrain(pipeRefs[0].Curve(), false);
				gp.AcceptPoint(true);
				var gr = gp.Get();
				if (gr == GetResult.Point)
				{
					var splitPoint = gp.Point();
					splitRefPts.Add(splitPoint);
					// Dot labels are 1-based, so the third pick shows "3".
					splitPtGuids.Add(doc.Objects.AddTextDot((splitRefPts.Count).ToString(), splitPoint, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = Color.Blue }));
					csLogger.log((splitRefPts.Count).ToString() + ". split point selected!");
				}
				else if (gr == GetResult.Cancel)
				{
					deleteSplitPoints(doc, splitPtGuids);
					return Result.Cancel;
				}
				else break;
			}
			multiSplit(pipeRefs, splitRefPts);
			deleteSplitPoints(doc, splitPtGuids);
			doc.Views.Redraw();
			return Result.Success;
		}

		private void deleteSplitPoints(RhinoDoc doc, List<System.Guid> splitPtGuids)
		{
			foreach (var g in splitPtGuids)
			{
				doc.Objects.Delete(new ObjRef(g), true, true);
			}
		}

		/// <summary>
		/// Per curve, pipeGuidL and pipeGuidR start as the original id and then hold the two ids
		/// returned by the last split; each next point cuts whichever of them lies closer, with
		/// ties going to R. After a first cut, a second pick lying on the R piece is at distance 0
		/// there, so R is cut next.
		/// </summary>
		private void multiSplit(ObjRef[] pipeRefs, List<Point3d> splitRefPts)
		{
			foreach (var pipeRef in pipeRefs)
			{
				var pipeGuidL = pipeRef.ObjectId;
				var pipeGuidR = pipeRef.ObjectId;
				System.Guid pipeGuidToSplit;
				foreach (var splitPoint in splitRefPts)
				{
					var pipeCurveL = new ObjRef(pipeGuidL).Curve();
					var pipeCurveR = new ObjRef(pipeGuidR).Curve();
					if (pipeCurveL == null || pipeCurveR == null) continue;
					pipeCurveL.ClosestPoint(splitPoint, out double tL);
					pipeCurveR.ClosestPoint(splitPoint, out double tR);
					if (pipeCurveL.PointAt(tL).DistanceTo(splitPoint) < pipeCurveR.PointAt(tR).DistanceTo(splitPoint)) pipeGuidToSplit = pipeGuidL;
					else pipeGuidToSplit = pipeGuidR;
					// The piece is cut at its own point at t, the projection of the pick, not at
					// the pick itself.
					new ObjRef(pipeGuidToSplit).Curve().ClosestPoint(splitPoint, out double t);

					// NPType "PIPE" and "Hose" must match exactly; any other value, or none, goes
					// to SplitChannel.
					if (new ObjRef(pipeGuidToSplit).Object().Attributes.GetUserString("NPType") == "PIPE")
					{
						(pipeGuidL, pipeGuidR) = CmdSplitPipe.SplitPipe(pipeGuidToSplit, new ObjRef(pipeGuidToSplit).Curve(), new ObjRef(pipeGuidToSplit).Curve().PointAt(t));
					}
					else if (new ObjRef(pipeGuidToSplit).Object().Attributes.GetUserString("NPType") == "Hose")
					{
						(pipeGuidL, pipeGuidR) = CmdSplitPipe.SplitHose(pipeGuidToSplit, new ObjRef(pipeGuidToSplit).Curve(), new ObjRef(pipeGuidToSplit).Curve().PointAt(t));
					}
					else
					{
						(pipeGuidL, pipeGuidR) = CmdSplitPipe.SplitChannel(pipeGuidToSplit, new ObjRef(pipeGuidToSplit).Curve(), new ObjRef(pipeGuidToSplit).Curve().PointAt(t));
					}
				}
			}
		}
	}
}
