// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Geometry.Collections, the face and edge lists of a brep.
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Geometry.Collections
{
    /// <summary>The faces of a brep.</summary>
    public class BrepFaceList : IEnumerable<BrepFace>
    {
        readonly Brep b;
        internal BrepFaceList(Brep brep) { b = brep; }
        internal int Count => b.F.Count;
        public BrepFace this[int index] => b.F[index];
        public IEnumerator<BrepFace> GetEnumerator() => b.F.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The edges of a brep.</summary>
    public class BrepEdgeList : IEnumerable<BrepEdge>
    {
        readonly Brep b;
        internal BrepEdgeList(Brep brep) { b = brep; }
        public int Count => b.EdgeList.Count;
        internal BrepEdge this[int index] => b.EdgeList[index];
        public IEnumerator<BrepEdge> GetEnumerator() => b.EdgeList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
