/*
 * Builds solid cable-tray or channel geometry in Rhino along user-picked curves: straight spans
 * become swept rectangular sections, and each joint between segments receives an instance of an
 * elbow block. The section comes from the layer name, where the text after the first underscore is
 * "WIDTHxHEIGHT", while a name containing "Ø" is handed to the pipe builder instead. makeTrays
 * groups curves by layer and shows a modal form whose static fields return layer and material; for
 * a flip it first moves the curves to a layer with the dimensions swapped, then calls makeTray for
 * each curve. makeTray writes the static cut lengths, which then control segment trimming, elbow
 * leg length and block geometry, so they must be set before any segment or elbow is built. Elbow
 * blocks are cached as instance definitions named from layer, rounded angle and H/V orientation,
 * and every created object gets NP user strings that point back to the source curve's id.
 */
using GarvaVan.Logic;
using System.Collections.Generic;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using Rhino.DocObjects.Tables;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using Rhino.Display;
using Rhino.PlugIns;

namespace GarvaVan
{
  /// <summary>
  /// Command whose helpers are all static and share the cut-length fields below, so one tray build
  /// reads the values the last makeTray call wrote.
  /// </summary>
  public class CmdMakeCableTray : Command
  {
    /// <summary>
    /// Assigned in the constructor, so Instance stays null until Rhino has created the command
    /// object.
    /// </summary>
    static CmdMakeCableTray _instance;
    public CmdMakeCableTray()
    {
      _instance = this;
    }

    ///<summary>The only instance of the CmdMakeCableTray command.</summary>
    public static CmdMakeCableTray Instance
    {
      get { return _instance; }
    }

    /// <summary>
    /// Trim lengths in model units. makeTray recomputes both from the section size before it
    /// handles any segment, so these starting values only reach code that reads them before a tray
    /// has been built.
    /// </summary>
    internal static double vCutLength = 80;
    internal static double hCutLength = 200;
    /// <summary>
    /// Isolation thickness that createPipeChannel sets only for the duration of
    /// CmdMakePipe.BuildPipe. It is put back to 0 even when the build throws, because that
    /// exception is swallowed.
    /// </summary>
    internal static int channelPipeIsolationThk = 0;

    ///<returns>The command name as it appears on the Rhino command line.</returns>
    public override string EnglishName
    {
      get { return "npMakeCableTray"; }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // acceptNothing is false, so an empty pick or a cancel yields a non-success result, which is
      // returned unchanged.
      Result res = RhinoGet.GetMultipleObjects("Select curve(s)", false, ObjectType.Curve, out ObjRef[] _crvRefs);
      if (res != Result.Success)
        return res;

      return makeTrays(_crvRefs);
    }

    /// <summary>
    /// Builds trays layer by layer. Cancelling the dialog for any layer returns Failure at once:
    /// layers handled earlier stay built and later layers are never shown. With fromFlip set, the
    /// curves move to a layer whose name has width and height swapped before they are built.
    /// </summary>
    internal static Result makeTrays(ObjRef[] _crvRefs, bool fromFlip = false)
    {
      // Curves are grouped by their current layer so that each distinct layer gets exactly one
      // dialog and one material choice.
      int[] layerIndexes = _crvRefs.Select(r => r.Object().Attributes.LayerIndex).Distinct().ToArray();
      foreach (var _layerIndex in layerIndexes)
      {
        ObjRef[] crvRefs = _crvRefs.Where(r => r.Object().Attributes.LayerIndex == _layerIndex).ToArray();

        // The form receives the layer through these statics and is read back through them after it
        // closes, so whatever the form leaves there decides the layer and material used below.
        FormCableTraySelection.layerIndex = _layerIndex;
        FormCableTraySelection.layerName = RhinoDoc.ActiveDoc.Layers[_layerIndex].Name;

        FormCableTraySelection trayDimForm = new FormCableTraySelection(_layerIndex, crvRefs);

        trayDimForm.BringToFront();
        trayDimForm.ShowDialog();
        // A dialog closed without pressing add aborts the whole run, not only this layer.
        if (FormCableTraySelection.addClicked == false)
        {
          return Result.Failure;
        }

        int layerIndex = FormCableTraySelection.layerIndex;
        string layerName = FormCableTraySelection.layerName;
        string material = FormCableTraySelection.material;

        // A flip ignores the layer picked in the form and starts from the first curve's own layer.
        if (fromFlip)
        {
          RhinoDoc doc = RhinoDoc.ActiveDoc;
          layerIndex = crvRefs[0].Object().Attributes.LayerIndex;
          layerName = RhinoDoc.ActiveDoc.Layers[crvRefs[0].Object().Attributes.LayerIndex].Name;
          string prevFullPath = doc.Layers[layerIndex].FullPath;

          // Takes the token after the first underscore and splits it on 'x'. A layer named
          // "A_100x60" gives ["100","60"]; a name with no underscore throws here.
          string[] dimStr = layerName.Split("_".ToArray())[1].Split("x".ToCharArray());
          string newLayerName = GetNewLayerName(layerName, dimStr);
          string newFullPath = prevFullPath.Replace(layerName, newLayerName);
          // -2 is the not-found value passed to FindByFullPath. When the swapped layer does not
          // exist yet, it is created below the same parent with the original layer's color.
          int newLayerIndex = doc.Layers.FindByFullPath(newFullPath, -2);
          // Removing the layer name and the two-character "::" separator from the full path leaves
          // the parent path: "TRAYS::A_100x60" has length 15, the name has length 8, and 15-8-2 =
          // 5 keeps "TRAYS".
          if (newLayerIndex == -2)
            newLayerIndex = csMethods.addChildLayer(newLayerName, doc.Layers.FindByFullPath(prevFullPath.Replace(layerName, "").Substring(0, prevFullPath.Length - layerName.Length - 2), -2), doc.Layers[layerIndex].Color);
          // The curves are moved before they are built, so that makeTray and the elbow lookup both
          // see the swapped layer.
          foreach (ObjRef crvRef in crvRefs)
          {
            RhinoObject obj = crvRef.Object();
            obj.Attributes.LayerIndex = newLayerIndex;
            obj.CommitChanges();
          }
          layerIndex = newLayerIndex;
          layerName = newLayerName;
        }

        // Curves built from this command are always trays (isChannel false, isolation 0); the flip
        // flag is passed on so flipLogicControl can update the curve's stored state.
        foreach (ObjRef crvRef in crvRefs)
          makeTray(crvRef, layerIndex, layerName, material, false, 0, fromFlip);
      }
      return Result.Success;
    }

    /// <summary>
    /// String.Replace swaps every occurrence of "WxH" with "HxW": "A_100x60" with ["100","60"]
    /// becomes "A_60x100".
    /// </summary>
    internal static string GetNewLayerName(string layerName, string[] dimStr)
    {
      return layerName.Replace(dimStr[0] + "x" + dimStr[1], dimStr[1] + "x" + dimStr[0]);
    }

    /// <summary>
    /// Builds one curve's tray. The curve is split into segments, each segment is trimmed back from
    /// its joints, a rectangle is swept along it, the outer ends are capped, and an elbow block is
    /// inserted at every joint. Channels are made wider and taller by twice the isolation.
    /// </summary>
    internal static void makeTray(ObjRef crvRef, int layerIndex, string layerName, string material, bool isChannel = false, int isolation = 0, bool fromFlip = false)
    {
      (crvRef, fromFlip) = flipLogicControl(crvRef, fromFlip);

      // Pipe layers skip all the tray geometry below and are built by createPipeChannel.
      if (layerName.Contains("Ø")) 
      {
        createPipeChannel(crvRef, material, layerName, layerIndex, isolation);
      }
      else
      {
        // Convert.ToInt32 needs integer text, so a dimension such as "100.5" throws.
        string[] dimStr = layerName.Split("_".ToArray())[1].Split("x".ToCharArray());
        double width = Convert.ToInt32(dimStr[0]), height = Convert.ToInt32(dimStr[1]);

        double maxDim = new double[] { width, height }.Max();
        // The cut length is half the larger dimension plus 50, or plus 100 above 200: a 100x60
        // section gives 100 and a 300x100 section gives 250. The vertical and horizontal values
        // come out equal.
        vCutLength = maxDim <= 200 ? maxDim / 2 + 50 : maxDim / 2 + 100;
        hCutLength = maxDim <= 200 ? maxDim / 2 + 50 : maxDim / 2 + 100;

        if (!isChannel)
        {
          vCutLength = maxDim <= 200 ? maxDim / 2 + 50 : maxDim / 2 + 100;
          hCutLength = maxDim <= 200 ? maxDim / 2 + 50 : maxDim / 2 + 100;
        }

        // The cut lengths above come from the bare section, while the profile grows: 100x60 with
        // isolation 10 becomes 120x80.
        if(isChannel) { width += 2 * isolation; height += 2 * isolation;  }

        double curCutLength = hCutLength;

        // Profile centred on the origin, with width along the plane's X axis and height along its
        // Y axis. rectRotCrv swaps the two and is used once a section change has toggled
        // isRotated.
        Curve rectCrv = new Rectangle3d(Plane.WorldXY, new Point3d(-width / 2, -height / 2, 0), new Point3d(width / 2, height / 2, 0)).ToNurbsCurve();
        Curve rectRotCrv = new Rectangle3d(Plane.WorldXY, new Point3d(-height / 2, -width / 2, 0), new Point3d(height / 2, width / 2, 0)).ToNurbsCurve();

        // The source curve is tagged before any geometry is made, because placeCTElbow later reads
        // its NPDimension back from the document.
        setAttrsToCrv(crvRef, material, isChannel, layerName, layerIndex, isolation);
        RhinoDoc doc = RhinoDoc.ActiveDoc;
        double tolerance = 0.1;
        Curve baseCrv = crvRef.Curve();

        // When DuplicateSegments returns nothing, the whole curve is treated as the single
        // segment.
        Curve[] segments = baseCrv.DuplicateSegments();
        if (segments.Count() == 0) segments = new Curve[] { baseCrv };
        // isRotated chooses which profile orientation the current segment uses; it flips after
        // every section change.
        bool isRotated = false;
        // cutLenStart carries the previous segment's end trim, so both sides of a joint are cut
        // back by the same length.
        double cutLenStart = 0;
        for (int i = 0; i < segments.Count(); i++)
        {
          curCutLength = hCutLength;
          bool isStart = false, isEnd = false;
          // isStart means a previous segment exists and the start is trimmed; isEnd means a next
          // segment exists, so the end is trimmed and an elbow follows.
          if (i - 1 > -1) isStart = true;
          if (i + 1 < segments.Count()) isEnd = true;

          // When the next segment retraces this one exactly (ends matched within 0.1), this
          // segment gets no sweep and no elbow, and cutLenStart keeps its old value.
          if (isEnd && segments[i].PointAtStart.DistanceTo(segments[i + 1].PointAtEnd) < tolerance && segments[i].PointAtEnd.DistanceTo(segments[i + 1].PointAtStart) < tolerance)
            continue;

          double cutLenEnd = 0;
          // The section-change test runs on the untrimmed segments.
          bool changeShape = controlSectionChange(segments, i, tolerance, isEnd);
          (double cutLenStart1, double cutLenEnd1) = getStartEndCutLengths(segments, i);
          cutLenEnd = cutLenEnd1;
          Curve segment = getSegment(segments, i, isEnd, isStart, cutLenStart, cutLenEnd);
          cutLenStart = cutLenEnd;
          // The plane is built on the trimmed segment, so the profile's origin lands at the
          // trimmed start.
          Plane newPlane = getNewPlane(segment, tolerance, segments, i);

          Curve shape = rectCrv.DuplicateCurve();
          if (isRotated)
            shape = rectRotCrv.DuplicateCurve();
          SweepOneRail sweep = new SweepOneRail();

          // Three copies of the profile are made: at the trimmed start, moved by the chord to the
          // end, and moved by half the chord to the midpoint. For a curved segment the last two
          // lie on the chord rather than on the curve.
          shape.Transform(Transform.PlaneToPlane(Plane.WorldXY, newPlane));
          Curve shape2 = shape.DuplicateCurve();
          shape2.Transform(Transform.Translation(segment.PointAtEnd - segment.PointAtStart));
          Curve mainShape = shape.DuplicateCurve();
          mainShape.Transform(Transform.Translation((segment.PointAtEnd - segment.PointAtStart) / 2));

          sweep.SweepTolerance = 0.1;
          Brep[] sweptShapesCombi = sweep.PerformSweep(segment, new Curve[] { shape, shape2, mainShape });

          // An empty sweep is retried once along the reversed rail. The rail is then reversed back
          // so the end-cap position computed below still uses the original direction.
          if (sweptShapesCombi.Count() == 0)
          {
            segment.Reverse();
            sweptShapesCombi = sweep.PerformSweep(segment, new Curve[] { shape, shape2, mainShape });
            segment.Reverse();
          }

          // Only the first and last segments get a planar cap: the first at its start, any later
          // one at its end (see appendRectSrftoEnd).
          if (i == 0 || i == segments.Count() - 1)
            sweptShapesCombi = sweptShapesCombi.Union(appendRectSrftoEnd(newPlane, shape, doc, i, segment)).ToArray();

          // The token after the first underscore, such as "100x60", becomes each brep's
          // NPDimension.
          setAttrs(sweptShapesCombi, layerIndex, crvRef, layerName.Split("_".ToArray())[1], doc, material, isChannel);
          // The toggle happens after this segment is swept, so the next segment uses the other
          // profile and the elbow receives the new state as its changeShape flag.
          if (changeShape) isRotated = !isRotated;
          // The elbow is placed at the joint of the untrimmed segments i and i+1, and its legs
          // fill the gap left by the trims.
          if (isEnd) placeCTElbow(segments[i], segments[i + 1], width, height, curCutLength, segments, i, layerIndex, layerName, material, crvRef.ObjectId.ToString(), isChannel, isRotated, fromFlip, shape, rectCrv, rectRotCrv, isolation);
        }
        doc.Views.Redraw();
      }
    }

    /// <summary>
    /// Four cases. Stored "true" plus a flip request clears the mark and returns false. Stored
    /// "true" without a request returns true, so a rebuild keeps the flip. No mark plus a request
    /// stores "true" and returns true. No mark and no request changes nothing. The result is a new
    /// ObjRef built from the object's id.
    /// </summary>
    static (ObjRef, bool) flipLogicControl(ObjRef crvRef, bool fromFlip)
    {
      RhinoObject obj = crvRef.Object();
      if (obj.Attributes.GetUserString("NPisFlipped") == "true")
      {
        if (fromFlip)
        {
          obj.Attributes.SetUserString("NPisFlipped", "false");
          fromFlip = false;
        }
        else
        {
          fromFlip = true;
        }
      }
      else
      {
        if (fromFlip)
        {
          obj.Attributes.SetUserString("NPisFlipped", "true");
        }
      }
      obj.CommitChanges();
      return (new ObjRef(obj.Id), fromFlip);
    }

    /// <summary>
    /// Assigns the layer, builds the pipe while channelPipeIsolationThk holds the isolation, then
    /// tags the resolved curve with channel user strings taken from FormChannelSelection's statics.
    /// </summary>
    private static void createPipeChannel(ObjRef crvRef, string material, string layerName, int layerIndex, int isolation)
    {
      RhinoObject obj = crvRef.Object();
      obj.Attributes.LayerIndex = layerIndex;
      obj.CommitChanges();
      CmdMakeCableTray.channelPipeIsolationThk = isolation;
      try
      {
        // Exceptions from BuildPipe are discarded, so the tagging below runs whether or not the
        // pipe was built.
        CmdMakePipe.BuildPipe(crvRef);
      }
      catch (Exception)
      { }
      CmdMakeCableTray.channelPipeIsolationThk = 0;
      // The object is resolved again so the tags are set on the current document object after
      // BuildPipe has run.
      obj = crvRef.Object();
      obj.Attributes.SetUserString("NPMaterial", material);
      obj.Attributes.SetUserString("NPCurveGuid", crvRef.ObjectId.ToString());
      obj.Attributes.SetUserString("NPType", "CHANNEL");
      // For pipe layers the dimension is the text before the first underscore, whereas trays use
      // the text after it.
      obj.Attributes.SetUserString("NPDimension", layerName.Split("_".ToArray())[0]);
      obj.Attributes.SetUserString("NPChannelMatID", FormChannelSelection.matId);
      obj.Attributes.SetUserString("NPChannelType", FormChannelSelection.type);
      obj.Attributes.SetUserString("NPChannelIsolation", isolation.ToString());
      obj.Attributes.SetUserString("NPSubsystem", FormChannelSelection.subSystem);
      obj.Attributes.LayerIndex = layerIndex;
      obj.CommitChanges();
    }

    /// <summary>
    /// Returns planar caps for the profile. For i of 0 the profile stays at the plane origin, the
    /// trimmed start; otherwise it is moved by (segment end − plane origin) to the end. The move
    /// changes the caller's curve in place.
    /// </summary>
    private static IEnumerable<Brep> appendRectSrftoEnd(Plane newPlane, Curve shape, RhinoDoc doc, int i, Curve segment)
    {
      if (i != 0)
        shape.Transform(Transform.Translation(segment.PointAtEnd - newPlane.Origin));
      return Brep.CreatePlanarBreps(shape, 0.1);
    }

    /// <summary>
    /// Stamps material, source id, type and dimension on the source curve. The channel fields
    /// already stored on it are written back, together with the layer, only when GetChannelObj
    /// finds them.
    /// </summary>
    static void setAttrsToCrv(ObjRef crvRef, string material, bool isChannel, string layerName, int layerIndex, int isolation)
    {
      RhinoObject obj = crvRef.Object();
      obj.Attributes.SetUserString("NPMaterial", material);
      obj.Attributes.SetUserString("NPCurveGuid", crvRef.ObjectId.ToString());
      if (isChannel)
        obj.Attributes.SetUserString("NPType", "CHANNEL");
      else
        obj.Attributes.SetUserString("NPType", "CABLETRAY");
      // NPDimension holds the "WxH" token; placeCTElbow copies it onto every elbow.
      obj.Attributes.SetUserString("NPDimension", layerName.Split("_".ToArray())[1]);

      // Channel fields are copied only when the curve already carries "NPChannelWidth"; otherwise
      // only the attribute changes above are committed.
      csChannel ch = GetChannelObj(crvRef);

      if (ch.IsValid)
      {
        obj.Attributes.SetUserString("NPChannelWidth", ch.WidthStr);
        obj.Attributes.SetUserString("NPChannelHeight", ch.HeightStr);
        obj.Attributes.SetUserString("NPChannelMatID", ch.MatIDStr);
        obj.Attributes.SetUserString("NPChannelType", ch.Type);
        obj.Attributes.SetUserString("NPChannelIsolation", ch.IsolationStr);
        obj.Attributes.SetUserString("NPChannelIsolationType", ch.IsolationType);
        obj.Attributes.SetUserString("NPSubsystem", ch.Subsystem);
        obj.Attributes.LayerIndex = layerIndex;
        obj.CommitChanges();
      }
      else
        obj.CommitChanges();
    }

    /// <summary>
    /// Collects the stored channel fields into a csChannel. A missing or blank "NPChannelWidth", or
    /// any exception while reading, returns a default-constructed csChannel.
    /// </summary>
    static csChannel GetChannelObj(ObjRef crvRef)
    {
      RhinoObject obj = crvRef.Object();
      string widthStr = obj.Attributes.GetUserString("NPChannelWidth");
      if (string.IsNullOrWhiteSpace(widthStr))
        return new csChannel();
      else
      {
        try
        {
          return new csChannel()
          {
            IsValid = true,
            WidthStr = obj.Attributes.GetUserString("NPChannelWidth"),
            HeightStr = obj.Attributes.GetUserString("NPChannelHeight"),
            MatIDStr = obj.Attributes.GetUserString("NPChannelMatID"),
            Type = obj.Attributes.GetUserString("NPChannelType"),
            IsolationStr = obj.Attributes.GetUserString("NPChannelIsolation"),
            IsolationType = obj.Attributes.GetUserString("NPChannelIsolationType"),
            Subsystem = obj.Attributes.GetUserString("NPSubsystem")
          };
        }
        catch
        {
          return new csChannel();
        }
      }
    }

    /// <summary>
    /// Returns true only for an interior segment that has a next segment, is vertical, and where a
    /// long line along the next segment's direction crosses the plane of the previous joint.
    /// makeTray swaps the profile orientation when this is true.
    /// </summary>
    static bool controlSectionChange(Curve[] segments, int i, double tol, bool cutEnd)
    {
      // Both operands of & are evaluated, and the whole test requires a previous segment as well
      // as a next one.
      if (i >= 1 & cutEnd)
      {
        // Plane through the current start, the previous start and the current end, which is the
        // plane containing the previous joint.
        Plane plane = new Plane(segments[i].PointAtStart, segments[i - 1].PointAtStart, segments[i].PointAtEnd);
        // Direction components below the tolerance are snapped to 0 so that nearly axis-aligned
        // directions are tested as exactly aligned.
        double x = segments[i + 1].TangentAtStart.X;
        if (Math.Abs(x) < tol)
          x = 0;
        double y = segments[i + 1].TangentAtStart.Y;
        if (Math.Abs(y) < tol)
          y = 0;
        double z = segments[i + 1].TangentAtStart.Z;
        if (Math.Abs(z) < tol)
          z = 0;

        bool success = Rhino.Geometry.Intersect.Intersection.LinePlane(new Line(Point3d.Origin,
          new Vector3d(x, y, z)), plane, out double t);
        Point3d end1 = Point3d.Origin, end2 = Point3d.Origin;
        // The line runs ±999999 units from the world origin along the snapped direction and is
        // then cut against the joint plane with CurvePlane.
        end1.Transform(Transform.Translation(-(new Vector3d(x, y, z) * 999999)));
        end2.Transform(Transform.Translation(new Vector3d(x, y, z) * 999999));
        CurveIntersections intersects = Rhino.Geometry.Intersect.Intersection.CurvePlane(new Line(end1, end2).ToNurbsCurve(), plane, tol);

        if (intersects == null)
          return false;
        else if (intersects.Count == 0)
          return false;
        else if (segments[i].TangentAtEnd.IsParallelTo(Vector3d.ZAxis) != 0)
          return true;
        else
          return false;
      }
      else
        return false;
    }

    /// <summary>
    /// Returns the trim lengths for segment i. The start is the larger of vCutLength and hCutLength
    /// when a previous segment exists and 0 otherwise; the returned end is that larger value in
    /// every case. With both fields at 100, an interior segment yields (100, 100).
    /// </summary>
    static (double, double) getStartEndCutLengths(Curve[] segments, int i)
    {
      double cutLength = new double[] { vCutLength, hCutLength }.Max();
      double cutLenStart = 0, cutLenEnd = 0;

      Curve currentSegment = segments[i];
      if (i > 0)
      {
        Curve prevSegment = segments[i - 1];
        Plane prevPlane = new Plane(prevSegment.PointAtEnd, prevSegment.TangentAtEnd, currentSegment.TangentAtStart);
        if (prevPlane.Normal.IsParallelTo(Vector3d.ZAxis, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) == 0)
          cutLenStart = vCutLength;

        cutLenStart = cutLength;
      }

      if (segments.Count() - 1 > i)
      {
        Curve nextSegment = segments[i + 1];
        Plane nextPlane = new Plane(nextSegment.PointAtStart, nextSegment.TangentAtStart, currentSegment.TangentAtEnd);
        if (nextPlane.Normal.IsParallelTo(Vector3d.ZAxis, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians) == 0)
          cutLenEnd = vCutLength;

        cutLenEnd = cutLength;
      }
      // makeTray keeps only the second value.
      return (cutLenStart, cutLength);
    }

    /// <summary>
    /// Trims a segment by arc length: each length is turned into a point with
    /// PointAtNormalizedLength, and then into a curve parameter with ClosestPoint, because Split
    /// takes parameters. A 1000-long segment with 100 cut from each end splits at normalized 0.1
    /// and 0.9 and keeps the 800-long middle.
    /// </summary>
    static Curve getSegment(Curve[] segments, int i, bool cutEnd, bool cutStart, double cutLenStart, double cutLenEnd)
    {
      Curve segment = segments[i];
      if (cutEnd & cutStart)
      {
        double crvLen = segment.GetLength();
        Point3d temp1 = segment.PointAtNormalizedLength(cutLenStart / crvLen);
        segment.ClosestPoint(temp1, out double cutStartUnNormalized);
        Point3d temp2 = segment.PointAtNormalizedLength((crvLen - cutLenEnd) / crvLen);
        segment.ClosestPoint(temp2, out double cutEndUnNormalized);
        // When splitting at both parameters throws, the first piece is used instead of the middle
        // one.
        try
        {
          segment = segment.Split(new double[] { cutStartUnNormalized, cutEndUnNormalized })[1];
        }
        catch
        {
          segment = segment.Split(new double[] { cutStartUnNormalized, cutEndUnNormalized })[0];
        }
      }
      else if (cutStart)
      {
        double crvLen = segment.GetLength();
        Point3d cutStartPt = segment.PointAtNormalizedLength(cutLenStart / crvLen);
        segment.ClosestPoint(cutStartPt, out double cutStartUnNormalized);
        // Only the start is trimmed: the piece after the cut is kept.
        segment = segment.Split(cutStartUnNormalized)[1];
      }
      else if (cutEnd)
      {
        double crvLen = segment.GetLength();
        Point3d temp2 = segment.PointAtNormalizedLength((crvLen - cutLenEnd) / crvLen);
        segment.ClosestPoint(temp2, out double cutEndUnNormalized);
        // Only the end is trimmed: the piece before the cut is kept.
        segment = segment.Split(cutEndUnNormalized)[0];
      }
      return segment;
    }

    /// <summary>
    /// Adds each brep to the document with fresh attributes, then sets layer, layer color,
    /// WireDensity and the NP tags, and commits.
    /// </summary>
    static void setAttrs(Brep[] breps, int layerIndex, ObjRef crvRef, string capStr, RhinoDoc doc, string material, bool isChannel)
    {
      foreach (Brep _brep in breps)
      {
        Guid objId = RhinoDoc.ActiveDoc.Objects.AddBrep(_brep, new ObjectAttributes(), null, false, true);
        RhinoObject obj = new ObjRef(objId).Object();
        obj.Attributes.ColorSource = ObjectColorSource.ColorFromLayer;
        obj.Attributes.WireDensity = -1;
        obj.Attributes.LayerIndex = layerIndex;
        obj.Attributes.SetUserString("NPMaterial", material);
        obj.Attributes.SetUserString("NPCurveGuid", crvRef.ObjectId.ToString());
        // The isChannel argument is overridden: the type depends only on whether the layer name
        // contains "CHANNEL".
        isChannel = RhinoDoc.ActiveDoc.Layers[layerIndex].Name.Contains("CHANNEL");
        if (isChannel)
          obj.Attributes.SetUserString("NPType", "CHANNEL");
        else
          obj.Attributes.SetUserString("NPType", "CABLETRAY");
        obj.Attributes.SetUserString("NPDimension", capStr);
        obj.CommitChanges();
      }
    }

    /// <summary>
    /// Builds the profile plane at the segment start. Its X and Y axes point from the start toward
    /// the starts of two 5-unit offsets of the segment, so the plane normal follows the segment and
    /// the profile is placed across it.
    /// </summary>
    internal static Plane getNewPlane(Curve segment, double tol, Curve[] segments, int i)
    {
      Vector3d currVector = segment.TangentAtStart;

      // The smallest angles to the ±X and ±Y axes show which horizontal axis the direction is
      // closer to.
      double minUnitVectorAngle = new double[] { Vector3d.VectorAngle(currVector, Vector3d.XAxis), Vector3d.VectorAngle(currVector, -Vector3d.XAxis) }.Min();
      double minUnitVectorAngle2 = new double[] { Vector3d.VectorAngle(currVector, Vector3d.YAxis), Vector3d.VectorAngle(currVector, -Vector3d.YAxis) }.Min();

      // The first offset lies in world XY and gives a horizontal axis across the segment.
      Curve[] res = segment.Offset(Plane.WorldXY, 5d, tol, CurveOffsetCornerStyle.None);
      Curve[] res2 = segment.Offset(Plane.WorldYZ, 5d, tol, CurveOffsetCornerStyle.None);

      // For a direction nearer X, the second offset lies in the ZX plane; otherwise it lies in YZ.
      // In both cases that is the vertical plane containing the dominant direction, so the second
      // axis points up or down.
      if (minUnitVectorAngle < minUnitVectorAngle2)
        res2 = segment.Offset(Plane.WorldZX, 5d, tol, CurveOffsetCornerStyle.None);

      bool isVertical = false;
      Curve fixedCrv = null;
      // A vertical segment gives no horizontal direction, so the previous segment, the next
      // segment or, for a lone segment, world Y is used as the reference instead.
      if (currVector.IsParallelTo(Vector3d.ZAxis) != 0)
      {
        isVertical = true;
        if (i > 0)
        {
          currVector = segments[i - 1].TangentAtStart;
          fixedCrv = segments[i - 1];
        }
        else
        {
          if (segments.Count() == 1)
          {
            currVector = Vector3d.YAxis;
            fixedCrv = new Line(segments[0].PointAtEnd, segments[0].PointAtEnd + new Point3d(0, 10, 0)).ToNurbsCurve();
          }
          else
          {
            currVector = segments[i + 1].TangentAtStart;
            fixedCrv = segments[i + 1];
          }
        }

        minUnitVectorAngle = new double[] { Vector3d.VectorAngle(currVector, Vector3d.XAxis), Vector3d.VectorAngle(currVector, -Vector3d.XAxis) }.Min();
        minUnitVectorAngle2 = new double[] { Vector3d.VectorAngle(currVector, Vector3d.YAxis), Vector3d.VectorAngle(currVector, -Vector3d.YAxis) }.Min();

        // For vertical segments both offsets use vertical world planes, and the two are swapped
        // when the reference direction is nearer X.
        res = segment.Offset(Plane.WorldZX, 5d, tol, CurveOffsetCornerStyle.None);
        res2 = segment.Offset(Plane.WorldYZ, 5d, tol, CurveOffsetCornerStyle.None);

        if (minUnitVectorAngle < minUnitVectorAngle2)
        {
          res = segment.Offset(Plane.WorldYZ, 5d, tol, CurveOffsetCornerStyle.None);
          res2 = segment.Offset(Plane.WorldZX, 5d, tol, CurveOffsetCornerStyle.None);
        }
      }

      // The plane is given two direction vectors, with the origin at the segment start.
      Plane plane = new Plane(segment.PointAtStart, res[0].PointAtStart - segment.PointAtStart, res2[0].PointAtStart - segment.PointAtStart);

      // When the alignTrays setting is on, a vertical plane is turned about its normal by the
      // angle between its Y axis and the reference curve projected onto it, so the profile lines
      // up with that neighbour.
      if (isVertical && GarvaVan.Properties.Settings.Default.alignTrays)
      {
        Curve moved = Curve.ProjectToPlane(fixedCrv, plane);
        double verticalAngle = Vector3d.VectorAngle(plane.YAxis, moved.TangentAtEnd);
        plane.Rotate(-verticalAngle, plane.ZAxis);
      }

      return plane;
    }

    /// <summary>
    /// Inserts one elbow at the joint of seg1 and seg2. Its name is built from the layer, the
    /// rounded angle and the H/V orientation; the block is reused when the name already exists and
    /// generated otherwise; the instance is then mapped from world XY onto the joint plane and
    /// tagged.
    /// </summary>
    internal static void placeCTElbow(Curve seg1, Curve seg2, double width, double height, double cutLength, Curve[] segments, int i, int layerIndex, string layerName, string material, string crvGuid, bool isChannel, bool changeShape, bool fromFlip, Curve currentShape, Curve shapeOrigin, Curve rotatedShapeOrigin, int isolation)
    {
      RhinoDoc doc = RhinoDoc.ActiveDoc;
      double tolerance = 0.1;
      double first, second;

      if (isChannel)
      {
        // Channel elbows get 2 extra units in each dimension.
        first = width + 2;
        second = height + 2;
      }
      else
      {
        first = width;
        second = height;
      }
      Plane elbowPlane = getElbowPlane(seg1, seg2);

      double minDim = width < height ? width : height;

      // Orientation is "V" or "H" (see getElbowOrientation).
      string orientation = getElbowOrientation(seg1, seg2, segments, i, currentShape, shapeOrigin, rotatedShapeOrigin, changeShape, elbowPlane, minDim);

      // The angle is taken between seg1's start tangent and seg2's end tangent, in degrees.
      // Straight legs along (1,0,0) and (0,1,0) give 90, which becomes "_90ELBOW_".
      double elbowAngle = Vector3d.VectorAngle(seg1.TangentAtStart, seg2.TangentAtEnd);
      elbowAngle *= 180 / Math.PI;
      string angleStr = getAngleStr(elbowAngle);
      // "ISOLATED" in the layer name gets the isolation appended, so elbows with different
      // isolation get different block names.
      layerName = layerName.Replace("ISOLATED", string.Format("ISOLATED{0}", isolation));
      string elbowName = layerName + angleStr + orientation;
      bool verticalAndShapeChange = false;
      // verticalAndShapeChange is set only for a vertical 90° elbow that follows a section change.
      if (changeShape)
      {
        if (elbowName.Contains("90ELBOW_V"))
          verticalAndShapeChange = true;
      }

      // Block definitions are looked up by name, so equal sections, angles and orientations share
      // one definition.
      InstanceDefinition def = doc.InstanceDefinitions.Find(elbowName);
      // The cutLength argument is replaced by the larger static cut length, which makeTray set for
      // this section.
      cutLength = new double[] { vCutLength, hCutLength }.Max();
      if (def == null)
        def = generateElbowBlock(elbowName, angleStr, orientation, cutLength, second, first, verticalAndShapeChange, isChannel);

      // The block is built with its legs along world X, and the elbow plane's X axis points from
      // the joint back along seg1.
      Transform transform = Transform.PlaneToPlane(Plane.WorldXY, elbowPlane);

      Guid elbowGuid = doc.Objects.AddInstanceObject(def.Index, transform);
      // NPDimension is read from the source curve, which setAttrsToCrv tagged earlier.
      setElbowObjAttrs(elbowGuid, new ObjRef(new Guid(crvGuid)).Object().Attributes.GetUserString("NPDimension"), material, elbowName, layerIndex, crvGuid);
    }

    /// <summary>
    /// Returns "V" when the joint plane cuts both profile faces along their shorter side. The
    /// current profile is used as it is, and a fresh profile is placed on seg2's plane, rotated
    /// when changeShape is set. The lengths where the joint plane cuts the two faces are summed and
    /// compared with twice minDim.
    /// </summary>
    static string getElbowOrientation(Curve seg1, Curve seg2, Curve[] segments, int i, Curve currentShape, Curve shapeOrigin, Curve rotatedShapeOrigin, bool changeShape, Plane elbowPlane, double minDim)
    {
      Plane plane1 = getNewPlane(seg1, 0.1, segments, i);
      Plane plane2 = getNewPlane(seg2, 0.1, segments, i + 1);
      Curve dupCrv = currentShape.DuplicateCurve();
      Curve _shapeOrigin = shapeOrigin.DuplicateCurve();
      if (changeShape)
        _shapeOrigin = rotatedShapeOrigin.DuplicateCurve();
      _shapeOrigin.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane2));

      // CreatePlanarBreps is indexed at [0], so the profile curves must be closed and planar.
      Brep brep = Brep.CreatePlanarBreps(dupCrv, 0.1)[0];
      Brep brep2 = Brep.CreatePlanarBreps(_shapeOrigin, 0.1)[0];
      Rhino.Geometry.Intersect.Intersection.BrepPlane(brep, elbowPlane, 0.1, out Curve[] cont, out Point3d[] points);
      Rhino.Geometry.Intersect.Intersection.BrepPlane(brep2, elbowPlane, 0.1, out Curve[] cont2, out Point3d[] points2);

      double totalLen = cont.Select(r => r.GetLength()).Sum() + cont2.Select(r => r.GetLength()).Sum();

      // For a 100x60 profile, minDim is 60: cuts of 60 + 60 = 120 give "V", while 100 + 100 = 200
      // gives "H".
      if (Math.Abs(2 * minDim - totalLen) < 0.1)
        return "V";
      else
        return "H";
    }

    /// <summary>
    /// Plane with origin at seg1's end, X axis toward seg1's start and Y axis toward seg2's end,
    /// then moved to the first intersection of the two segments. When there is no intersection, the
    /// indexing throws, the exception is caught, and the origin stays at seg1's end.
    /// </summary>
    static Plane getElbowPlane(Curve seg1, Curve seg2)
    {
      Plane plane = new Plane(seg1.PointAtEnd, seg1.PointAtStart, seg2.PointAtEnd);
      try
      {
        Point3d pt = Rhino.Geometry.Intersect.Intersection.CurveCurve(seg1, seg2, 0.1, 0.1)[0].PointA;
        plane.Translate(pt - plane.Origin);
      }
      catch
      { }
      return plane;
    }

    /// <summary>
    /// Rounds to the nearest integer, then maps 0 to 1 and 91 to 90: 89.6 and 90.6 both give
    /// "_90ELBOW_".
    /// </summary>
    static string getAngleStr(double angle)
    {
      int _angle = Convert.ToInt32(angle);
      if (_angle == 0)
        _angle = 1;
      if (_angle == 91)
        _angle = 90;

      return "_" + _angle + "ELBOW_";
    }

    /// <summary>
    /// The value passed as angleStr is written as NPType; placeCTElbow passes the full elbow name
    /// there.
    /// </summary>
    internal static void setElbowObjAttrs(Guid elbowGuid, string v, string material, string angleStr, int layerIndex, string crvGuid)
    {
      RhinoObject obj = new ObjRef(elbowGuid).Object();
      obj.Attributes.LayerIndex = layerIndex;
      obj.Attributes.SetUserString("isNPBlock", "true");
      obj.Attributes.SetUserString("NPCurveGuid", crvGuid);
      obj.Attributes.SetUserString("NPMaterial", material);
      obj.Attributes.SetUserString("NPDimension", v);
      obj.Attributes.SetUserString("NPType", angleStr);
      obj.CommitChanges();
    }

    /// <summary>
    /// Builds the elbow solid at the origin and stores it as a named instance definition. The turn
    /// angle is parsed from angleStr ("_45ELBOW_" gives 45), and the builder is chosen by name: 90°
    /// and 45° have dedicated H and V builders, and every other angle goes to getSubDegreeElbow.
    /// </summary>
    internal static InstanceDefinition generateElbowBlock(string elbowName, string angleStr, string orientation, double cutlength, double height, double width, bool extendLen, bool isChannel)
    {
      RhinoDoc doc = RhinoDoc.ActiveDoc;
      double tol = 0.1;
      Brep brep = null;
      int elbowTurnRadius = Convert.ToInt32(angleStr.Replace("ELBOW_", "").Replace("_", ""));
      double elbowCutLen = 6 * hCutLength / 4;
      if (orientation.Contains("V"))
        elbowCutLen = 6 * vCutLength / 4;
      // The tests use the underscore-prefixed substrings "_90ELBOW_H", "_45ELBOW_H", "_90ELBOW_V"
      // and "_45ELBOW_V".
      if (elbowName.Contains("_90ELBOW_H")) brep = get90ElbowH(width, height, doc, tol, elbowCutLen, cutlength, isChannel);
      else if (elbowName.Contains("_45ELBOW_H")) brep = get45ElbowH(width, height, doc, tol, elbowCutLen, cutlength, isChannel);
      else if (elbowName.Contains("_90ELBOW_V")) brep = get90ElbowV(width, height, doc, tol, elbowCutLen, cutlength, extendLen, isChannel);
      else if (elbowName.Contains("_45ELBOW_V")) brep = get45ElbowV(width, height, doc, tol, elbowCutLen, cutlength, isChannel);
      else brep = getSubDegreeElbow(width, height, doc, tol, elbowCutLen, cutlength, elbowTurnRadius, orientation, isChannel);

      // The geometry is stored once, with colour from the parent and the layer from
      // csLayerHandler; the definition is then found again by name so the caller gets the stored
      // object.
      int instIndex = doc.InstanceDefinitions.Add(elbowName, "", Point3d.Origin, brep, new ObjectAttributes() 
      {
        ColorSource = ObjectColorSource.ColorFromParent,
        WireDensity = -1,
        LayerIndex = csLayerHandler.getLayerIndex(null)
      });
      return doc.InstanceDefinitions.Find(elbowName);
    }

    /// <summary>
    /// Elbow for any angle without a dedicated builder. Inner and outer sides are each a straight
    /// leg along +X and a leg turned by the angle, joined by concentric fillets. The outline is
    /// closed with end lines, filled, and thickened by second/2 on both sides.
    /// </summary>
    static Brep getSubDegreeElbow(double width, double height, RhinoDoc doc, double tol, double radius, double cutlength, int elbowTurnRadius, string orientation, bool isChannel)
    {
      // For "V" the smaller dimension lies in the bend plane and the larger becomes the thickness;
      // for "H" the roles are swapped.
      double first = orientation == "V" ? new double[] { width, height }.Min() : new double[] { width, height }.Max();
      double second = orientation == "V" ? new double[] { width, height }.Max() : new double[] { width, height }.Min();

      double angle1 = Math.Cos(Math.PI * elbowTurnRadius / 180);
      double angle2 = Math.Sin(Math.PI * elbowTurnRadius / 180);

      // The inner radius is a fifth of the in-plane size for channels and 150 for trays.
      radius = isChannel ? first / 5 : 150;

      Curve line1 = new Line(new Point3d(cutlength, first / 2, 0), new Point3d(0, first / 2, 0)).ToNurbsCurve();
      Curve line2 = new Line(new Point3d(-cutlength, 0, 0), new Point3d(0, 0, 0)).ToNurbsCurve();
      // The second leg is rotated by the turn angle and then moved by (sin, cos)·first/2, which is
      // perpendicular to its new direction, so it sits on the inner side.
      line2.Rotate(-Math.PI * elbowTurnRadius / 180, Vector3d.ZAxis, Point3d.Origin);
      line2.Translate(new Vector3d(new Point3d(angle2, angle1, 0) * (first / 2)));
      // The leg endpoint nearer (0,1000,0) serves as the fillet pick point and as an end of the
      // closing line.
      Point3d line2pt = line2.PointAtStart.DistanceTo(new Point3d(0, 1000, 0)) < line2.PointAtEnd.DistanceTo(new Point3d(0, 1000, 0)) ? line2.PointAtStart : line2.PointAtEnd;
      // When a fillet fails, it is retried at 4/5 and then at 16/25 of the radius.
      Curve[] filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, first / 2, 0), line2, line2pt, radius, true, true, false, tol, doc.ModelAngleToleranceRadians);

      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, first / 2, 0), line2, line2pt, radius * 4 / 5, true, true, false, tol, doc.ModelAngleToleranceRadians);

      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, first / 2, 0), line2, line2pt, radius * 4 / 5 * 4 / 5, true, true, false, tol, doc.ModelAngleToleranceRadians);

      Curve filletCrv1 = filletCrvs[0];

      Curve line3 = new Line(new Point3d(cutlength, -first / 2, 0), new Point3d(0, -first / 2, 0)).ToNurbsCurve();
      Curve line4 = new Line(new Point3d(-cutlength, 0, 0), new Point3d(0, 0, 0)).ToNurbsCurve();
      line4.Rotate(-Math.PI * elbowTurnRadius / 180, Vector3d.ZAxis, Point3d.Origin);
      line4.Translate(new Vector3d(new Point3d(-angle2, -angle1, 0) * (first / 2)));
      Point3d line4pt = line4.PointAtStart.DistanceTo(new Point3d(0, 1000, 0)) < line4.PointAtEnd.DistanceTo(new Point3d(0, 1000, 0)) ? line4.PointAtStart : line4.PointAtEnd;
      // The outer fillet uses radius + first so that it stays concentric with the inner one, with
      // fallbacks at 3/4 and 2.7/4.
      Curve[] filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -first / 2, 0), line4, line4pt, radius + first, true, true, false, tol, doc.ModelAngleToleranceRadians);

      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -first / 2, 0), line4, line4pt, (radius + first) * 3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);

      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -first / 2, 0), line4, line4pt, (radius + first) * 2.7 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);

      Curve filletCrv2 = filletCrvs2[0];

      // Fillets are created with join and trim on, so each result already includes its trimmed
      // legs, and two end lines close the outline.
      Curve joinCrv = Curve.JoinCurves(new Curve[]
      {
            filletCrv1,
            filletCrv2,
            new Line(new Point3d(cutlength, first / 2, 0), new Point3d(cutlength, -first / 2, 0)).ToNurbsCurve(),
            new Line(line2pt, line4pt).ToNurbsCurve()
      }, tol)[0];
      Brep[] brep = Brep.CreatePlanarBreps(joinCrv, tol);
      // Convert.ToInt32 rounds the half thickness: a thickness of 60 gives 30 per side, while 25
      // gives 12.5, which rounds to 12, so the solid is 24 thick.
      return Brep.CreateFromOffsetFace(brep[0].Faces[0].DuplicateFace(true).Faces[0], Convert.ToInt32(second / 2), 0.1, true, true);
    }

    /// <summary>
    /// 45° elbow with the smaller dimension in the bend plane; the larger one becomes the
    /// thickness, laid out as in getSubDegreeElbow.
    /// </summary>
    static Brep get45ElbowV(double width, double height, RhinoDoc doc, double tol, double radius, double cutLength, bool isChannel)
    {
      double[] arr = new double[] { width, height };
      width = arr.Max();
      height = arr.Min();

      radius = isChannel ? height / 5 : 150;

      // Dividing by √2 gives the x and y components of a length laid along the 45° leg.
      double cutLength2 = Convert.ToDouble(cutLength) / Math.Sqrt(2);
      double height2 = Convert.ToDouble(height) / Math.Sqrt(2);

      Curve line1 = new Line(new Point3d(cutLength, height / 2, 0), new Point3d(0, height / 2, 0)).ToNurbsCurve();
      Curve line2 = new Line(new Point3d(-(cutLength2) + height2 / 2, height2 / 2 + (cutLength2), 0), new Point3d(0, height2, 0)).ToNurbsCurve();
      Curve[] filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutLength, height / 2, 0), line2, new Point3d(-(cutLength2) + height2 / 2, height2 / 2 + (cutLength2), 0), radius, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutLength, height / 2, 0), line2, new Point3d(-(cutLength2) + height2 / 2, height2 / 2 + (cutLength2), 0), radius * 4 / 5, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutLength, height / 2, 0), line2, new Point3d(-(cutLength2) + height2 / 2, height2 / 2 + (cutLength2), 0), radius * 4 / 5 * 4 / 5, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv1 = filletCrvs[0];

      Curve line3 = new Line(new Point3d(cutLength, -height / 2, 0), new Point3d(0, -height / 2, 0)).ToNurbsCurve();
      Curve line4 = new Line(new Point3d(-cutLength2 - height2 / 2, cutLength2 - height2 / 2, 0), new Point3d(height / 2 - height2, -height / 2, 0)).ToNurbsCurve();

      Curve[] filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutLength, -height / 2, 0), line4, new Point3d(-cutLength2 - height2 / 2, cutLength2 - height2 / 2, 0), radius + height, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutLength, -height / 2, 0), line4, new Point3d(-cutLength2 - height2 / 2, cutLength2 - height2 / 2, 0), (radius + height) * 3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutLength, -height / 2, 0), line4, new Point3d(-cutLength2 - height2 / 2, cutLength2 - height2 / 2, 0), (radius + height) * 2.7 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv2 = filletCrvs2[0];

      Curve joinCrv = Curve.JoinCurves(new Curve[]
      {
            filletCrv1,
            filletCrv2,
            new Line(new Point3d(cutLength, height / 2, 0), new Point3d(cutLength, -height / 2, 0)).ToNurbsCurve(),
            new Line(new Point3d(-cutLength2 + height2 / 2, height2 / 2 + cutLength2, 0), new Point3d(-cutLength2 - height2 / 2, cutLength2 - height2 / 2, 0)).ToNurbsCurve()
      }, tol)[0];
      Brep[] brep = Brep.CreatePlanarBreps(joinCrv, tol);
      return Brep.CreateFromOffsetFace(brep[0].Faces[0].DuplicateFace(true).Faces[0], Convert.ToInt32(width / 2), 0.1, true, true);
    }

    /// <summary>
    /// 90° elbow with the smaller dimension in the bend plane. The legs run along +X and +Y, and
    /// the outer side is made from two full-length lines.
    /// </summary>
    static Brep get90ElbowV(double width, double height, RhinoDoc doc, double tol, double radius, double cutLength, bool extendLen, bool isChannel)
    {
      double[] arr = new double[] { width, height };
      width = arr.Max();
      height = arr.Min();

      // For trays, the inner radius here is 20, not 150.
      radius = isChannel ? height / 5 : 20;

      Curve line1 = new Line(new Point3d(cutLength, height / 2, 0), new Point3d(0, height / 2, 0)).ToNurbsCurve();
      Curve line2 = new Line(new Point3d(height / 2, cutLength, 0), new Point3d(height / 2, 0, 0)).ToNurbsCurve();
      // When the inner fillet fails, the radius is halved up to three times.
      Curve[] filletCrvs = Curve.CreateFilletCurves(line1, line1.PointAtStart, line2, line2.PointAtStart, radius, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, line1.PointAtStart, line2, line2.PointAtStart, radius / 2, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, line1.PointAtStart, line2, line2.PointAtStart, radius / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, line1.PointAtStart, line2, line2.PointAtStart, radius / 8, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv1 = filletCrvs[0];

      Curve line3 = new Line(new Point3d(-height / 2, cutLength, 0), new Point3d(-height / 2, -cutLength, 0)).ToNurbsCurve();
      Curve line4 = new Line(new Point3d(cutLength, -height / 2, 0), new Point3d(-cutLength, -height / 2, 0)).ToNurbsCurve();

      // The outer fillet is concentric at radius + height, with three fallback scales.
      Curve[] filletCrvs2 = Curve.CreateFilletCurves(line3, line3.PointAtStart, line4, line4.PointAtStart, radius + height, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, line3.PointAtStart, line4, line4.PointAtStart, (radius + height) * 3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, line3.PointAtStart, line4, line4.PointAtStart, (radius + height) * 2.7 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, line3.PointAtStart, line4, line4.PointAtStart, (radius + height) * 2.3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv2 = filletCrvs2[0];

      Curve joinCrv = Curve.JoinCurves(new Curve[]
      {
            filletCrv1,
            filletCrv2,
            new Line(new Point3d(cutLength, height / 2, 0), new Point3d(cutLength, -height / 2, 0)).ToNurbsCurve(),
            new Line(new Point3d(height / 2, cutLength, 0), new Point3d(-height / 2, cutLength, 0)).ToNurbsCurve()
      }, 0.1)[0];

      Brep[] brep = Brep.CreatePlanarBreps(joinCrv.ToNurbsCurve(), tol);
      // The outline is thickened by width/2 on each side, rounded to an integer.
      return Brep.CreateFromOffsetFace(brep[0].Faces[0].DuplicateFace(true).Faces[0], Convert.ToInt32(width / 2), tol, true, true);
    }

    /// <summary>
    /// 45° elbow with the larger dimension in the bend plane and thickened by height/2 on each
    /// side. The fillets here are used without retries.
    /// </summary>
    static Brep get45ElbowH(double width, double height, RhinoDoc doc, double tol, double radius, double cutlength, bool isChannel)
    {
      double[] arr = new double[] { width, height };
      width = arr.Max();
      height = arr.Min();

      double cutLength2 = Convert.ToDouble(cutlength) / Math.Sqrt(2);
      double width2 = Convert.ToDouble(width) / Math.Sqrt(2);
      double width22 = Convert.ToDouble(width) / (2 * Math.Sqrt(2));

      // Channels use a fifth of the in-plane width as the radius; trays use 150.
      radius = isChannel ? width / 5 : 150;

      Curve line1 = new Line(new Point3d(cutlength, width / 2, 0), new Point3d(0, width / 2, 0)).ToNurbsCurve();
      Curve line2 = new Line(new Point3d(-(cutLength2) + width22, width22 + (cutLength2), 0), new Point3d(0, width2, 0)).ToNurbsCurve();
      Curve filletCrv = Curve.CreateFilletCurves(line1, new Point3d(cutlength, width / 2, 0), line2, new Point3d(-(cutLength2) + width22, width22 + (cutLength2), 0), radius, true, true, false, tol, doc.ModelAngleToleranceRadians)[0];

      Curve line3 = new Line(new Point3d(cutlength, -width / 2, 0), new Point3d(0, -width / 2, 0)).ToNurbsCurve();
      Curve line4 = new Line(new Point3d(-cutLength2 - width22, cutLength2 - width22, 0), new Point3d(width / 2 - width2, -width / 2, 0)).ToNurbsCurve();

      Curve filletCrv2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -width / 2, 0), line4, new Point3d(-cutLength2 - width22, cutLength2 - width22, 0), radius + width, true, true, false, tol, doc.ModelAngleToleranceRadians)[0];

      Curve joinCrv = Curve.JoinCurves(new Curve[]
      {
            filletCrv,
            filletCrv2,
            new Line(new Point3d(cutlength, width / 2, 0), new Point3d(cutlength, -width / 2, 0)).ToNurbsCurve(),
            new Line(new Point3d(-cutLength2 + width22, width22 + cutLength2, 0), new Point3d(-cutLength2 - width22, cutLength2 - width22, 0)).ToNurbsCurve()
      }, tol)[0];
      Brep[] brep = Brep.CreatePlanarBreps(joinCrv, tol);
      return Brep.CreateFromOffsetFace(brep[0].Faces[0].DuplicateFace(true).Faces[0], Convert.ToInt32(height / 2), 0.1, true, true);
    }

    /// <summary>
    /// 90° elbow with the larger dimension in the bend plane; it mirrors get90ElbowV with width and
    /// height swapped.
    /// </summary>
    static Brep get90ElbowH(double width, double height, RhinoDoc doc, double tol, double radius, double cutlength, bool isChannel)
    {
      double[] arr = new double[] { width, height };
      width = arr.Max();
      height = arr.Min();

      radius = isChannel ? width / 5 : 150;

      Curve line1 = new Line(new Point3d(cutlength, width / 2, 0), new Point3d(0, width / 2, 0)).ToNurbsCurve();
      Curve line2 = new Line(new Point3d(width / 2, cutlength, 0), new Point3d(width / 2, 0, 0)).ToNurbsCurve();
      // The inner fillet is tried at radius, /2, /4 and /8 until it succeeds.
      Curve[] filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, width / 2, 0), line2, new Point3d(width / 2, cutlength, 0), radius, true, true, false, tol, doc.ModelAngleToleranceRadians);

      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, width / 2, 0), line2, new Point3d(width / 2, cutlength, 0), radius / 2, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, width / 2, 0), line2, new Point3d(width / 2, cutlength, 0), radius / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs.Count() == 0)
        filletCrvs = Curve.CreateFilletCurves(line1, new Point3d(cutlength, width / 2, 0), line2, new Point3d(width / 2, cutlength, 0), radius / 8, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv1 = filletCrvs[0];

      Curve line3 = new Line(new Point3d(cutlength, -width / 2, 0), new Point3d(-cutlength, -width / 2, 0)).ToNurbsCurve();
      Curve line4 = new Line(new Point3d(-width / 2, cutlength, 0), new Point3d(-width / 2, -cutlength, 0)).ToNurbsCurve();

      // The outer fillet is concentric at radius + width, with fallbacks at 3/4, 2.7/4 and 2.3/4.
      Curve[] filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -width / 2, 0), line4, new Point3d(-width / 2, cutlength, 0), radius + width, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -width / 2, 0), line4, new Point3d(-width / 2, cutlength, 0), (radius + width) * 3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -width / 2, 0), line4, new Point3d(-width / 2, cutlength, 0), (radius + width) * 2.7 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      if (filletCrvs2.Count() == 0)
        filletCrvs2 = Curve.CreateFilletCurves(line3, new Point3d(cutlength, -width / 2, 0), line4, new Point3d(-width / 2, cutlength, 0), (radius + width) * 2.3 / 4, true, true, false, tol, doc.ModelAngleToleranceRadians);
      Curve filletCrv2 = filletCrvs2[0];

      Curve joinCrv = Curve.JoinCurves(new Curve[]
      {
            filletCrv1,
            filletCrv2,
            new Line(new Point3d(cutlength, width / 2, 0), new Point3d(cutlength, -width / 2, 0)).ToNurbsCurve(),
            new Line(new Point3d(width / 2, cutlength, 0), new Point3d(-width / 2, cutlength, 0)).ToNurbsCurve()
      }, tol)[0];

      Brep[] brep = Brep.CreatePlanarBreps(joinCrv, tol);
      // The solid's thickness is the smaller dimension, split evenly across both sides of the
      // outline.
      return Brep.CreateFromOffsetFace(brep[0].Faces[0].DuplicateFace(true).Faces[0], Convert.ToInt32(height / 2), 0.1, true, true);
    }
  }
}
