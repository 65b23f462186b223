// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Runtime.CommonObject.
using System;

namespace Rhino.Runtime
{
    /// <summary>Base of Rhino's geometry and model objects.</summary>
    [Serializable]
    public abstract class CommonObject : IDisposable
    {
        /// <summary>True when the object is valid.</summary>
        public virtual bool IsValid => true;

        /// <summary>Releases the object (nothing unmanaged here).</summary>
        public void Dispose() { }
    }
}
