/*
 * Moves a picked pipeline onto the layer of a reference pipe and rebuilds it. The reference is
 * accepted only if it carries an NPCurveGuid or PLK user string; otherwise the command logs a
 * message and fails before anything is changed. The pipeline then goes through
 * csEventHandler.cleanPipe, a layer change and CmdMakePipe.BuildPipe, after which the document
 * handlers are added again.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;

using GarvaVan.Logic;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;

namespace GarvaVan
{
	public class CmdMatchPipe : Command
	{
		private static CmdMatchPipe _instance;
		public CmdMatchPipe()
		{
			_instance = this;
		}
		public static CmdMatchPipe Instance => _instance;

		public override string EnglishName => "npMatchPipe";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var go = RhinoGet.GetOneObject("Select pipeline", false, ObjectType.AnyObject, out ObjRef pipeRef1);
			if (go != Result.Success) return go;
			doc.Objects.UnselectAll();
			var go1 = RhinoGet.GetOneObject("Select reference pipe", false, ObjectType.Curve, out ObjRef pipeRef2);
			if (go1 != Result.Success) return go1;

			var plk = pipeRef2.Object().Attributes.GetUserString("NPCurveGuid");
			if (plk == null) plk = pipeRef2.Object().Attributes.GetUserString("PLK");
			if (plk == null)
			{
				csLogger.log("PLEASE SELECT PIPE OBJECT FOR REFERENCE!");
				return Result.Failure;
			}
			// Read before the pipeline is touched; this layer index is the only thing taken from
			// the reference.
			var refLayer = pipeRef2.Object().Attributes.LayerIndex;
			csEventHandler.cleanPipe(pipeRef1.ObjectId.ToString(), doc);
			var naPipe = pipeRef1.Object();
			naPipe.Attributes.LayerIndex = refLayer;
			naPipe.CommitChanges();
			CmdMakePipe.BuildPipe(new ObjRef(naPipe.Id));
			// BuildPipe detaches the document handlers and puts back only the add handler.
			csEventHandler.AddHandlers();
			doc.Views.Redraw();
			return Result.Success;
		}
	}
}
