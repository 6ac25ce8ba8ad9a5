/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the application domain unloads
 * or the process exits. The static constructor builds a shared lock and one ModuleUninitializer,
 * whose constructor hooks SingletonDomainUnload to both events. AddHandler pushes handlers under
 * that lock, and the unload path walks the same stack under the same lock. The file also declares
 * an exception type and plain geometry structs with public fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        private static object _lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler unloadHandler = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += unloadHandler;
            // Both events call the same method, and handlers are not removed after a run, so every
            // event that fires runs the whole stack again.
            AppDomain.CurrentDomain.ProcessExit += unloadHandler;
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            var lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // Passing lockTaken by reference lets the finally block release the monitor only
                // when Enter actually acquired it.
                Monitor.Enter(_lock, ref lockTaken);
                // Preparing the delegate now compiles its target ahead of time, so it can be
                // invoked inside the constrained region during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            var lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(_lock, ref lockTaken);
                // Stack enumeration goes from the top down, so handlers run in reverse order of
                // registration: pushing A and then B runs B first, then A.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Serialization constructor used when an instance is deserialized.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) :
            base(info, context) {}

        public OpenMPWithMultipleAppdomainsException() {}
    }
}

namespace BrimeTor.UI.ImageProduct
{
    /// <summary>
    /// Box with integer edges, unlike Rectangle below, whose edges are floats.
    /// </summary>
    public struct BBox
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    };

    public struct Matrix
    {
        public float A;
        public float B;
        public float C;
        public float D;
        public float E;
        public float F;

    };

    // Rectangle is defined by two points
    public struct Rectangle
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
    };
}
