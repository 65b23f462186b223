// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Collections RhinoList<T> and Point3dList.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Collections
{
    /// <summary>A growable list (wraps List&lt;T&gt;) with an in-place Reverse.</summary>
    [Serializable]
    public class RhinoList<T> : IList<T>
    {
        internal readonly List<T> m_items;

        public RhinoList() { m_items = new List<T>(); }
        public RhinoList(IEnumerable<T> collection) { m_items = collection == null ? new List<T>() : new List<T>(collection); }

        public int Count => m_items.Count;

        public T this[int index] { get => m_items[index]; set => m_items[index] = value; }

        public void Add(T item) => m_items.Add(item);
        public void RemoveAt(int index) => m_items.RemoveAt(index);

        /// <summary>Reverses the order of the items in place.</summary>
        public void Reverse() => m_items.Reverse();

        /// <summary>
        /// AddRange, Insert, Clear and ToArray are internal in this stub, so plug-in code cannot
        /// call them, unlike RhinoCommon, where RhinoList makes all four public.
        /// </summary>
        internal void AddRange(IEnumerable<T> items) => m_items.AddRange(items);
        internal void Insert(int index, T item) => m_items.Insert(index, item);
        internal void Clear() => m_items.Clear();
        internal T[] ToArray() => m_items.ToArray();

        int IList<T>.IndexOf(T item) => m_items.IndexOf(item);
        void IList<T>.Insert(int index, T item) => m_items.Insert(index, item);
        void ICollection<T>.Clear() => m_items.Clear();
        bool ICollection<T>.Contains(T item) => m_items.Contains(item);
        void ICollection<T>.CopyTo(T[] array, int arrayIndex) => m_items.CopyTo(array, arrayIndex);
        bool ICollection<T>.Remove(T item) => m_items.Remove(item);
        bool ICollection<T>.IsReadOnly => false;
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_items.GetEnumerator();
    }

    /// <summary>A list of 3-D points.</summary>
    [Serializable]
    public class Point3dList : RhinoList<Point3d>
    {
        public Point3dList() { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
    }
}
