/*
 * Spool record: main pipe GUIDs, a code and pipe layer, curves with a list of elbow radius values,
 * component Rhino objects, and string-to-int dictionaries of component and pipe numbers. With no
 * constructor, each list and dictionary is null until assigned.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace GarvaVan.Logic.Objects
{
    internal class csSpool
    {
        internal List<Guid> MainPipeGuids { get; set; }
        internal string Code { get; set; }
        internal string PipeLayer { get; set; }
        internal List<Curve> Curves { get; set; }
        internal List<double> CurveElbowRadiusValues { get; set; }
        internal List<RhinoObject> Components { get; set; }
        internal Dictionary<string, int> ComponentNumbers { get; set; }
        internal Dictionary<string, int> PipeNumbers { get; set; }
    }
}
