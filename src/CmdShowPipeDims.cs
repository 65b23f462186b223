/*
 * Labels the vertices of a picked pipe's curves with text dots, or, on the run after that, gives a
 * new display conduit an empty dot list instead. The document string pidot is the shared switch.
 * runPipeSelection writes "1" whenever it makes a dot. RunCommand checks it first and, when it is
 * "1", writes "0" back and cancels. Otherwise RunCommand loops on a pick prompt whose options edit
 * three saved settings, then passes the picked object to runPipeSelection. runPipeSelection
 * gathers the objects sharing the picked object's PLK or NPCurveGuid key and builds one dot per
 * polyline vertex, in the format the DimensionType setting names.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Linq;
using GarvaVan.Properties;

namespace GarvaVan
{
    public class CmdShowPipeDims : Command
    {
        #region CmdShowPipeDims Constructor
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command object
        /// and is null before any is built.
        /// </summary>
        private static CmdShowPipeDims _instance;
        public CmdShowPipeDims()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdShowPipeDims command.</summary>
        public static CmdShowPipeDims Instance
        {
            get { return _instance; }
        }

        #endregion

        public override string EnglishName
        {
            get { return "npShowPipeDims"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            List<TextDot> textDotList = new List<TextDot>(); //TEXT DOTS
            // Only the exact value "1" takes the branch below; null, "0" or any other value starts
            // a new pick.
            string displayTextDotsOnDoc = doc.Strings.GetValue("pidot");

            ObjRef objRef;
            if (displayTextDotsOnDoc == "1") //clear
            {
                // The list handed to the conduit is still empty here, and the branch ends with
                // Result.Cancel rather than Success; writing "0" makes the next run prompt for a
                // pipe again.
                csShowDimConduit gpc = new csShowDimConduit(textDotList); //define conduit with prepared text dot list
                gpc.Enabled = true; //set conduit ON
                doc.Strings.SetString("pidot", "0");
                doc.Views.Redraw();
                return Result.Cancel;
            }
            else
            {
                // Each option click changes a setting and loops back to a fresh prompt, so several
                // options can be set before picking; only an object pick leaves the loop, while
                // Enter with nothing picked or a cancel returns Cancel.
                while (true)
                {
                    #region 1st pick - GetObject
                    GetObject go = new GetObject();
                    go.SetCommandPrompt("Select pipe");

                    go.AcceptNothing(true);
                    
                    // The option values are read from the saved settings each time the prompt is
                    // built, so a change made in the previous pass shows on the next prompt.
                    go.AddOption("FrameSpace", Properties.Settings.Default.showDimFrameSpace.ToString());
                    go.AddOption("Z_Reference", Properties.Settings.Default.showDimZReference.ToString());
                    go.AddOption("DimensionType", Properties.Settings.Default.showDimType);
                    
                    GetResult res = go.Get();
                    

                    if (res == GetResult.Option)
                    {
                        // Option indexes start at 1 in the order the options were added above: 1
                        // FrameSpace, 2 Z_Reference, 3 DimensionType.
                        switch (go.OptionIndex())
                        {
                            case 1:
                                double frameSpace = Properties.Settings.Default.showDimFrameSpace;
                                // The result of GetNumber is not checked; whatever the ref
                                // variable holds afterwards is written back and saved.
                                RhinoGet.GetNumber("FrameSpace", true, ref frameSpace);
                                Properties.Settings.Default.showDimFrameSpace = frameSpace;
                                Properties.Settings.Default.Save();
                                break;
                            case 2:
                                double zReference = Properties.Settings.Default.showDimZReference;
                                RhinoGet.GetNumber("Z_Reference", true, ref zReference);
                                Properties.Settings.Default.showDimZReference = zReference;
                                Properties.Settings.Default.Save();
                                break;
                            case 3:
                                // DimensionType flips between the two known values; any other
                                // stored value becomes Frame.
                                if (Properties.Settings.Default.showDimType == "Frame")
                                    Properties.Settings.Default.showDimType = "StartPoint";
                                else
                                    Properties.Settings.Default.showDimType = "Frame";
                                Properties.Settings.Default.Save();
                                break;
                        }
                    }
                    else if (res == GetResult.Object)
                    {
                        objRef = go.Object(0);
                        break;
                    }
                    else
                        return Result.Cancel;
                }

                #endregion

                //**************************************************
                runPipeSelection(objRef);
                //**************************************************

                return Result.Success;
            }

        }

        private void runPipeSelection(ObjRef objRef)
        {
            // Works on the active document rather than the document RunCommand received.
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            string displayTextDotsOnDoc = doc.Strings.GetValue("pidot");
            List<TextDot> textDotList = new List<TextDot>(); //TEXT DOTS
            

            //check if selected object is pipe or conduit and get its PLK and all its another members
            RhinoObject selectedPipe = doc.Objects.FindId(objRef.ObjectId);
            // The key search below collects objects whose PLK or whose NPCurveGuid equals the key,
            // so picking a member that carries either string reaches the same set; only curve
            // objects in it get dots.
            string plk = selectedPipe.Attributes.GetUserString("PLK");
            if (plk == null)
                plk = selectedPipe.Attributes.GetUserString("NPCurveGuid");
            RhinoObject[] pipes = doc.Objects.FindByUserString("PLK", plk, true); //curve
            
            pipes = pipes.Union(doc.Objects.FindByUserString("NPCurveGuid", plk, true)).ToArray(); //channels

            //cycle loop
            foreach (RhinoObject pipe in pipes)
            {
                //get and check object type..
                if (pipe.ObjectType == ObjectType.Curve)
                {
                    //check if the curve is pipe or redu
                    Curve crv = pipe.Geometry as Curve;
                    // The 0.1 tolerance turns a curved span into several vertices, each of which
                    // gets its own dot.
                    PolylineCurve pc = crv.ToPolyline(0.1, doc.ModelAngleToleranceDegrees, 0, 0);
                    //check pipe direction
                    if (pc.Point(0).X < pc.Point(pc.PointCount - 1).X)
                    {
                        // After this the first vertex has an X at least as large as the last one,
                        // which fixes which end the StartPoint offsets count from.
                        pc.Reverse();
                    }

                    //cycle the entire PointList one point by one
                    for (int i = 0; i < pc.PointCount; i++)
                    {
                        Point3d pt = pc.Point(i);
                        
                        #region 1. displayType = StartPoint
                        //default dimension type
                        if (Properties.Settings.Default.showDimType == "StartPoint")
                        {
                            // Every vertex but the last shows its offset to the next vertex; the
                            // last one, having no next, shows its absolute position, with X as a
                            // frame label and Y and Z as its own coordinates.
                            string X,Y,Z;

                            //X
                            if (i == pc.PointCount - 1)
                            {
                                // The frame label splits X into whole frames plus a remainder.
                                // Example with FrameSpace 500: X 1234 gives fr 2 and rmd 234, so
                                // "FR2+234". X -100 gives fr -1 (floor of -0.2) and rmd -100,
                                // which is raised to 400, so "FR-1+400".
                                int rmd = 0;
                                int fr = Convert.ToInt32(Math.Floor(pt.X / Properties.Settings.Default.showDimFrameSpace));
                                rmd = Convert.ToInt32(pt.X) % Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);
                                if (rmd < 0)
                                    rmd += Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);

                                X = "FR" + fr.ToString() + "+" + Convert.ToInt32(rmd).ToString();
                            }
                            else
                            {
                                // Example: vertices at X 1000 and then X 600 give an X offset of
                                // 400.
                                X = Convert.ToInt32((pc.Point(i) - pc.Point(i + 1)).X).ToString();
                            }
                            // Y and Z: offsets to the next point; the last point has none, so it shows its own.
                            Point3d next = i == pc.PointCount - 1 ? Point3d.Origin : pc.Point(i + 1);
                            //Y
                            Y = Convert.ToInt32((pc.Point(i) - next).Y).ToString();
                            //Z
                            Z = Convert.ToInt32((pc.Point(i) - next).Z).ToString();

                            // Example result: "X:400\nY:0\nZ:-50".
                            string tdotString = "X:" + X + "\n"
                                              + "Y:" + Y + "\n"
                                              + "Z:" + Z;

                            textDotList.Add(new TextDot(tdotString, pt));

                            // The flag is set with each dot, so after any dot the next run takes
                            // the first branch; it stays unchanged when no curve vertex was found
                            // or the type setting matches neither mode.
                            doc.Strings.SetString("pidot", "1");
                        }

                        #endregion

                        #region 2. displayType = Frame
                        // Frame mode labels each vertex by absolute position: X as a frame label,
                        // Y after "CL", and Z relative to Z_Reference; a FrameSpace or Z_Reference
                        // of zero falls back to the plain coordinate.
                        if (Properties.Settings.Default.showDimType == "Frame")
                        {
                            int rmd = 0;
                            string X,Y,Z;
                            
                            //X
                            if (Properties.Settings.Default.showDimFrameSpace != 0)
                            {
                                int fr = Convert.ToInt32(Math.Floor(pt.X / Properties.Settings.Default.showDimFrameSpace));
                                rmd = Convert.ToInt32(pt.X) % Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);
                                if (rmd < 0)
                                    rmd += Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);
                                X = "FR" + fr.ToString() + "+" + Convert.ToInt32(rmd).ToString();
                            }
                            else
                            {
                                X = "X:" + Convert.ToInt32(pt.X).ToString();
                            }

                            //Z
                            if (Properties.Settings.Default.showDimZReference != 0)
                            {
                                // Example with Z_Reference 300 and Z 1500: "Z:1200@BL300".
                                Z = "Z:" + (Convert.ToInt32(pt.Z) - Properties.Settings.Default.showDimZReference).ToString() + "@BL" + Properties.Settings.Default.showDimZReference.ToString();
                            }
                            else
                            {
                                Z = "Z:" + Convert.ToInt32(pt.Z).ToString();
                            }
                            //Y
                            Y = "Y:CL" + Convert.ToInt32(pt.Y).ToString();

                            // Unlike StartPoint mode, the frame-form X line has no "X:" prefix,
                            // e.g. "FR2+234\nY:CL-150\nZ:1200@BL300".
                            string tdotString = X + "\n" + Y + "\n" + Z;

                            textDotList.Add(new TextDot(tdotString, pt));

                            doc.Strings.SetString("pidot", "1");
                        }

                        #endregion
                    }
                }
            }

            //**********************************
            csShowDimConduit gpc = new csShowDimConduit(textDotList); //define conduit with prepared text dot list
            // The conduit receives the filled list and is switched on, and the redraw repaints the
            // views with it.
            gpc.Enabled = true; //set conduit ON
            doc.Views.Redraw();
            //**********************************
        }

    }
}
