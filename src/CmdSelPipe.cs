/*
 * Selects every document object that shares a pipe key with the picked parts, reading the key from
 * the user strings NPCurveGuid, PLK and HosePLK in that order.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.DocObjects;


using GarvaVan.Properties;
using System.Linq;

namespace GarvaVan
{
	public class CmdSelPipe : Command
	{
		private static CmdSelPipe _instance;
		public CmdSelPipe()
		{
			_instance = this;
		}
		public static CmdSelPipe Instance => _instance;

		public override string EnglishName => "npSelPipe";

		protected override Result RunCommand(RhinoDoc doc, RunMode mode)
		{
			var go = RhinoGet.GetMultipleObjects("Select pipe, channel, or hose part(s)", false, ObjectType.AnyObject, out ObjRef[] pipeObjrefs);
			if (go != Result.Success) return Result.Failure;
			selPipes(pipeObjrefs, doc);
			doc.Views.Redraw();
			return Result.Success;
		}
		/// <summary>
		/// _plkStr is used only for an object with none of the three keys; without it such an
		/// object is logged and skipped while the remaining objects are still handled.
		/// </summary>
		internal static void selPipes(ObjRef[] pipeObjrefs, RhinoDoc doc, string _plkStr = null)
		{
			foreach (var r in pipeObjrefs)
			{
				var plk = r.Object().Attributes.GetUserString("NPCurveGuid");
				if (plk == null) plk = r.Object().Attributes.GetUserString("PLK");
				if (plk == null) plk = r.Object().Attributes.GetUserString("HosePLK");
				if (plk == null)
				{
					if (_plkStr != null) plk = _plkStr;
					else
					{
						csLogger.log("PLEASE SELECT PIPE, CHANNEL, OR HOSE PART!");
						continue;
					}
				}
				// Matches are case-sensitive, and one key value is searched under all three names,
				// so a part tagged under one name also finds parts tagged under another.
				var allRobjs = doc.Objects.FindByUserString("PLK", plk, true);
				allRobjs = allRobjs.Union(doc.Objects.FindByUserString("NPCurveGuid", plk, true)).ToArray();
				allRobjs = allRobjs.Union(doc.Objects.FindByUserString("HosePLK", plk, true)).ToArray();
				foreach (var p in allRobjs) doc.Objects.Select(p.Id, true, true);
			}
		}
	}
}
