/*
 * Raises part of each selected curve by a jump height set in the command, so a run can hop over
 * something, and then rebuilds the curve's pipe or tray geometry. RunCommand collects the curves
 * and two points picked on the first of them, and stores the jump size in the application
 * settings. jumpPipes then works on each curve in turn. It splits the curve at the points closest
 * to the two picks and lifts the trimmed middle piece along Z. Sloped connector lines join it
 * back, and the joined result replaces the object's geometry. It is then rebuilt with CmdMakePipe
 * or CmdMakeCableTray according to its NPType user string, with csEventHandler handlers switched
 * off during each edit.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Input;
using System.Collections.Generic;
using System.Linq;
using System;

namespace GarvaVan
{
    public class CmdJumpPipes : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdJumpPipes _instance;
        public CmdJumpPipes()
        {
            _instance = this;
        }

        public static CmdJumpPipes Instance
        {
            get { return _instance; }
        }

        ///<returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "npJumpPipes"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result r = RhinoGet.GetMultipleObjects("Select pipe(s), channel(s), or cabletray(s) to edit", false, ObjectType.AnyObject, out var objRefs);
            if (r != Result.Success) return r;

            var jumperCrvRefs = csMethods.getCurveRefs(objRefs); 
            GetPoint gp;
            GetResult res;
            Point3d startPt;
            // Repeats until a point is picked. A typed number becomes the new jump size and the
            // prompt is shown again, as is an unparsable string or a click on the JumpSize option.
            // Any other result cancels the command.
            while (true)
            {
                gp = new GetPoint();
                gp.SetCommandPrompt("Select jump start");
                gp.Constrain(jumperCrvRefs[0].Geometry() as Curve, false);
                gp.AcceptNothing(false);
                gp.AcceptString(true);
                // The option is re-added on every pass, so its displayed value shows any size
                // typed on an earlier pass.
                gp.AddOption("JumpSize", Properties.Settings.Default.cmdJumpPipesSize.ToString(), false);
                res = gp.Get();

                if (res == GetResult.Point)
                {
                    startPt = gp.Point();
                    break;
                } else if (res == GetResult.String)
                {
                    string str = gp.StringResult();
                    if (double.TryParse(str, out double size))
                    {
                        // Saving the setting makes the new size the default the next time the
                        // command runs.
                        Properties.Settings.Default.cmdJumpPipesSize = size;
                        Properties.Settings.Default.Save();
                    }
                } else if (res != GetResult.Option)
                {
                    return Result.Cancel;
                }
            }

            gp = new GetPoint();
            gp.SetCommandPrompt("Select jump end");
            gp.Constrain(jumperCrvRefs[0].Geometry() as Curve, false);
            gp.AcceptNothing(false);
            res = gp.Get();
            Point3d endPt;
            if (res == GetResult.Point)
            {
                endPt = gp.Point();
            } else
            {
                return Result.Cancel;
            }

            // The end point is picked on the first curve, but each curve is split at its own
            // closest parameters to both points.
            jumpPipes(jumperCrvRefs.ToList(), new List<ObjRef>(), Properties.Settings.Default.cmdJumpPipesSize, startPt, endPt);

            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// h is both the rise and the horizontal run of each ramp. The middle piece loses |h| of
        /// length at each end, and the remainder is moved by h in Z, so a negative h jumps
        /// downward. Example: middle length 100 and h = 10 give normalized positions 0.1 and 0.9.
        /// An 80-long piece is lifted by 10, and each connector spans a 10 by 10 gap.
        /// </summary>
        private void jumpPipes(List<ObjRef> jumperCrvRefs, List<ObjRef> toJumpCrvRefs, double h, Point3d startPt, Point3d endPt)
        {
            foreach (ObjRef jmpRef in jumperCrvRefs)
            {
                csEventHandler.disableHandlers();
                Curve jmpCrv = jmpRef.Object().Geometry as Curve;
                double startT;
                jmpCrv.ClosestPoint(startPt, out startT);
                double endT;
                jmpCrv.ClosestPoint(endPt, out endT); 
                // Index 1 is used as the piece between the two points, and indices 0 and 2 as the
                // outer pieces kept at the original height.
                Curve[] jmpCrvs = jmpCrv.Split(new double[] { startT, endT });
                double len = jmpCrvs[1].GetLength();
                Point3d pline1 = jmpCrvs[1].PointAtNormalizedLength(Math.Abs(h)/Math.Abs(len));
                Point3d pline2 = jmpCrvs[1].PointAtNormalizedLength((Math.Abs(len) - Math.Abs(h))/Math.Abs(len));
                double split1;
                jmpCrvs[1].ClosestPoint(pline1, out split1);
                double split2;
                jmpCrvs[1].ClosestPoint(pline2, out split2);
                Curve[] plineCrvs = jmpCrvs[1].Split(new double[] { split1, split2 });
                plineCrvs[1].Translate(new Vector3d(0, 0, h));

                // Curve direction is not known. The four endpoint distances find the pairing of
                // the leading piece and the lifted piece whose ends are nearest, and the connector
                // joins that pair. On a tie, the earliest matching pair in the if chain wins.
                double d1 = jmpCrvs[0].PointAtStart.DistanceTo(plineCrvs[1].PointAtStart);
                double d2 = jmpCrvs[0].PointAtStart.DistanceTo(plineCrvs[1].PointAtEnd);
                double d3 = jmpCrvs[0].PointAtEnd.DistanceTo(plineCrvs[1].PointAtStart);
                double d4 = jmpCrvs[0].PointAtEnd.DistanceTo(plineCrvs[1].PointAtEnd);

                Line line1 = new Line();
                var distList = new double[] { d1, d2, d3, d4 };
                if (distList.Min() == d1)
                    line1 = new Line(jmpCrvs[0].PointAtStart, plineCrvs[1].PointAtStart);
                else if (distList.Min() == d2)
                    line1 = new Line(jmpCrvs[0].PointAtStart, plineCrvs[1].PointAtEnd);
                else if (distList.Min() == d3)
                    line1 = new Line(jmpCrvs[0].PointAtEnd, plineCrvs[1].PointAtStart);
                else if (distList.Min() == d4)
                    line1 = new Line(jmpCrvs[0].PointAtEnd, plineCrvs[1].PointAtEnd);

                // Same pairing for the trailing piece, giving the second connector.
                d1 = jmpCrvs[2].PointAtStart.DistanceTo(plineCrvs[1].PointAtStart);
                d2 = jmpCrvs[2].PointAtStart.DistanceTo(plineCrvs[1].PointAtEnd);
                d3 = jmpCrvs[2].PointAtEnd.DistanceTo(plineCrvs[1].PointAtStart);
                d4 = jmpCrvs[2].PointAtEnd.DistanceTo(plineCrvs[1].PointAtEnd);

                Line line2 = new Line();
                distList = new double[] { d1, d2, d3, d4 };
                if (distList.Min() == d1)
                    line2 = new Line(jmpCrvs[2].PointAtStart, plineCrvs[1].PointAtStart);
                else if (distList.Min() == d2)
                    line2 = new Line(jmpCrvs[2].PointAtStart, plineCrvs[1].PointAtEnd);
                else if (distList.Min() == d3)
                    line2 = new Line(jmpCrvs[2].PointAtEnd, plineCrvs[1].PointAtStart);
                else if (distList.Min() == d4)
                    line2 = new Line(jmpCrvs[2].PointAtEnd, plineCrvs[1].PointAtEnd);

                RhinoDoc doc = RhinoDoc.ActiveDoc;

                double tol = 0.1;

                csEventHandler.cleanPipe(jmpRef.ObjectId.ToString(), doc);
                // The five pieces are joined in path order with tolerance 0.1. Replace keeps the
                // object id and attributes, so jmpRef still reads the same user strings below.
                var jmpCrvPline = Curve.JoinCurves(new Curve[] { jmpCrvs[0], line1.ToNurbsCurve(), plineCrvs[1], line2.ToNurbsCurve(), jmpCrvs[2] }, tol); 
                doc.Objects.Replace(jmpRef.ObjectId, jmpCrvPline[0]);
                // Only NPType "PIPE" is rebuilt as a pipe. Everything else goes to makeTray, with
                // the channel flag true only for "CHANNEL" and an empty isolation string treated
                // as 0.
                if (jmpRef.Object().Attributes.GetUserString("NPType") == "PIPE")
                {
                    CmdMakePipe.BuildPipe(jmpRef);
                } else
                {
                    int _layerIndex = jmpRef.Object().Attributes.LayerIndex;
                    string _layerName = doc.Layers[_layerIndex].Name;
                    string material = jmpRef.Object().Attributes.GetUserString("NPMaterial");
                    string isolation = jmpRef.Object().Attributes.GetUserString("NPChannelIsolation");
                    string type = jmpRef.Object().Attributes.GetUserString("NPType");
                    if (string.IsNullOrWhiteSpace(isolation)) isolation = "0";
                    CmdMakeCableTray.makeTray(jmpRef, _layerIndex, _layerName, material, type == "CHANNEL" ? true : false, Convert.ToInt32(isolation));
                }

                // Handlers are restored after each curve, so the next iteration disables them
                // again before editing.
                csEventHandler.AddHandlers();
            }
        }
    }
}
