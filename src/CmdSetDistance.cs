/*
 * Spaces selected pipe breps at a fixed interval from a reference pipe segment. After the
 * reference is picked, the prompt takes either typed text, stored as the new distance in
 * application settings before asking again, or one or more breps. setDistances measures each
 * pipe's offset from the reference and picks the axis from the first offset's largest component.
 * moveByX, moveByY or moveByZ then shift the pipes along that axis into evenly spaced slots,
 * widened by the outer diameters of nearer pipes on the same side.
 */
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
	public class CmdSetDistance : Command
	{
		private static CmdSetDistance _instance;
		public CmdSetDistance()
		{
			_instance = this;
		}
		public static CmdSetDistance Instance => _instance;

		public override string EnglishName => "npSetDistance";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var go = RhinoGet.GetOneObject("Select reference pipe segment", false, ObjectType.Brep, out ObjRef refPipeSeg);
			if (go != Result.Success) return go;
			doc.Objects.UnselectAll();
			ObjRef[] pipeRefs;
			while (true)
			{
				var go2 = new GetObject();
				go2.SetCommandPrompt("Select pipes to set distance or enter a value to change distance");
				go2.AcceptNothing(false);
				go2.AcceptString(true);
				go2.GeometryFilter = ObjectType.Brep;
				go2.AddOption("Distance", Properties.Settings.Default.cmdSetDistanceValue.ToString());
				// GetMultiple(1, 0) needs at least one brep and sets no upper limit; clicking the
				// Distance option only shows a message, and any other result ends with Failure.
				var go3 = go2.GetMultiple(1, 0);
				if (go3 == GetResult.String)
				{
					// The typed text is parsed with the current culture and saved at once, so the
					// value persists for later runs.
					Properties.Settings.Default.cmdSetDistanceValue = System.Convert.ToDouble(go2.StringResult());
					Properties.Settings.Default.Save();
				}
				else if (go3 == GetResult.Object)
				{
					pipeRefs = go2.Objects();
					break;
				}
				else if (go3 == GetResult.Option)
				{
					csLogger.msgBox("Please directly enter a value to change distance!");
				}
				else return Result.Failure;
			}
			setDistances(refPipeSeg, pipeRefs, Properties.Settings.Default.cmdSetDistanceValue);
			return Result.Success;
		}

		private void setDistances(ObjRef refPipeSeg, ObjRef[] pipeRefs, double distance)//distanceRefs werden entlang der Achse von distanceRef verschoben
		{
			var refBrep = refPipeSeg.Brep();
			var refPoint = refBrep.GetBoundingBox(true).Center;
			//ermittle den Abstand zwischen ref und pipeRefs, welcher maßgeblich ist
			var moveVecs = new Dictionary<ObjRef, Vector3d>();
			foreach (var pipeRef in pipeRefs)
			{
				var pipeBrep = pipeRef.Brep();
				// The offset runs from the reference surface to the pipe: the pipe's point nearest
				// the reference centre, minus the reference's point nearest that. Pipe point (0,
				// 5, 0) and reference point (0, 1, 0) give (0, 4, 0).
				var pipePoint = pipeBrep.ClosestPoint(refPoint);
				var pipePointRef = refBrep.ClosestPoint(pipePoint);
				var moveVec = (pipePoint - pipePointRef);
				moveVecs.Add(pipeRef, moveVec);
			}
			var moveVecX = System.Math.Abs(moveVecs.First().Value.X);
			var moveVecY = System.Math.Abs(moveVecs.First().Value.Y);
			var moveVecZ = System.Math.Abs(moveVecs.First().Value.Z);
			var compareVecs = new[] { moveVecX, moveVecY, moveVecZ };
			// Each of the three checks runs on its own, so with tied components such as (3, 3, 0)
			// the pipes are moved along X and then along Y.
			if (compareVecs.Max() == moveVecX) moveByX(moveVecs, distance);
			if (compareVecs.Max() == moveVecY) moveByY(moveVecs, distance);
			if (compareVecs.Max() == moveVecZ) moveByZ(moveVecs, distance);
		}

		private void moveByZ(Dictionary<ObjRef, Vector3d> moveVecs, double distance)
		{
			var countMoveDirection = moveVecs.OrderBy(r => r.Value.Z).Where(r => r.Value.Z < 0).Count();
			// Slots start one interval below zero per pipe on the negative side and rise by
			// distance in offset order, skipping zero. With distance 100 and Z offsets -50, 30 and
			// 80, the slots are -100, 100 and 200.
			var z = -1 * countMoveDirection * distance;
			if (z == 0) z += distance;
			foreach (var item in moveVecs.OrderBy(r => r.Value.Z))
			{
				var add = 0.0;
				// add sums NPOuterDiameter of pipes on the same side and nearer the reference,
				// negated on the negative side; a missing value converts to 0. In the example
				// above, with a diameter of 20 for the pipe at 30, the pipe at 80 moves by 200 -
				// 80 + 20 = 140.
				foreach (var item2 in moveVecs.OrderBy(r => r.Value.Z))
				{
					if (item.Value.Z * item2.Value.Z > 0)
					{
						if (System.Math.Abs(item.Value.Z) > System.Math.Abs(item2.Value.Z))
						{
							add = add + System.Convert.ToDouble(item2.Key.Object().Attributes.GetUserString("NPOuterDiameter"));
						}
					}
				}
				if (item.Value.Z < 0) add *= -1;
				// The axis component moves the pipe to its slot; the pipe moves along Z only.
				var moveVec = new Vector3d(new Point3d(0, 0, z - item.Value.Z + add));
				RhinoDoc.ActiveDoc.Objects.Transform(item.Key.ObjectId, Transform.Translation(moveVec), true);
				z = z + distance;
				if (z == 0) z += distance;
			}
		}

		/// <summary>
		/// Same slot and diameter rules as moveByZ, applied to the Y component.
		/// </summary>
		private void moveByY(Dictionary<ObjRef, Vector3d> moveVecs, double distance)
		{
			var countMoveDirection = moveVecs.OrderBy(r => r.Value.Y).Where(r => r.Value.Y < 0).Count();
			var y = -1 * countMoveDirection * distance;
			if (y == 0) y += distance;
			foreach (var item in moveVecs.OrderBy(r => r.Value.Y))
			{
				var a = 0.0;
				foreach (var item2 in moveVecs.OrderBy(r => r.Value.Y))
				{
					if (item.Value.Y * item2.Value.Y > 0)
					{
						if (System.Math.Abs(item.Value.Y) > System.Math.Abs(item2.Value.Y))
						{
							a = a + System.Convert.ToDouble(item2.Key.Object().Attributes.GetUserString("NPOuterDiameter"));
						}
					}
				}
				if (item.Value.Y < 0) a *= -1;
				var moveVec = new Vector3d(new Point3d(0, y - item.Value.Y + a, 0));
				RhinoDoc.ActiveDoc.Objects.Transform(item.Key.ObjectId, Transform.Translation(moveVec), true);
				y = y + distance;
				if (y == 0) y += distance;
			}
		}

		/// <summary>
		/// Same slot and diameter rules as moveByZ, applied to the X component.
		/// </summary>
		private void moveByX(Dictionary<ObjRef, Vector3d> moveVecs, double distance)
		{
			var countMoveDirection = moveVecs.OrderBy(r => r.Value.X).Where(r => r.Value.X < 0).Count();
			var x = -1 * countMoveDirection * distance;
			if (x == 0) x += distance;
			foreach (var item in moveVecs.OrderBy(r => r.Value.X))
			{
				var a = 0.0;
				foreach (var item2 in moveVecs.OrderBy(r => r.Value.X))
				{
					if (item.Value.X * item2.Value.X > 0)
					{
						if (System.Math.Abs(item.Value.X) > System.Math.Abs(item2.Value.X))
						{
							a = a + System.Convert.ToDouble(item2.Key.Object().Attributes.GetUserString("NPOuterDiameter"));
						}
					}
				}
				if (item.Value.X < 0) a *= -1;
				var moveVec = new Vector3d(new Point3d(x - item.Value.X + a, 0, 0));
				if (moveVec.MaximumCoordinate == System.Math.Abs(moveVec.X)) moveVec = new Vector3d(moveVec.X, 0, 0);
				else if (moveVec.MaximumCoordinate == System.Math.Abs(moveVec.Y)) moveVec = new Vector3d(0, moveVec.Y, 0);
				else if (moveVec.MaximumCoordinate == System.Math.Abs(moveVec.Z)) moveVec = new Vector3d(0, 0, moveVec.Z);
				RhinoDoc.ActiveDoc.Objects.Transform(item.Key.ObjectId, Transform.Translation(moveVec), true);
				x = x + distance;
				if (x == 0) x += distance;
			}
		}
	}
}
