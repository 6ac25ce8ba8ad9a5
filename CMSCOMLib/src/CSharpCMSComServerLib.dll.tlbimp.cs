namespace CMSCOMLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Wraps a managed event provider around an ActiveX COM connection point.
    /// </summary>
    internal sealed partial class _DCMSCOMEvents_EventProvider : _DCMSCOMEvents_Event, System.IDisposable
    {
        
        // The container implements this interface.
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        // This array stores all of the event handler helper objects.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        // This is the actual managed connection point around the unmanaged connection point.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init()
        {
            IConnectionPoint pConnectionPoint = null;
            System.Guid tmpGuid = new System.Guid(new byte[] { 69, 48, 147, 207, 201, 177, 206, 78, 167, 209, 174, 62, 154, 230, 195, 168 });
            // A failing COM result here surfaces as an exception, leaving m_ConnectionPoint and
            // the helper list unset.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public _DCMSCOMEvents_EventProvider(object RCWType)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer, so no provider is built for it.
            m_ConnectionPointContainer = ((IConnectionPointContainer)(RCWType));
        }
        
        public void Dispose()
        {
            Finalize();
            // Cleanup already ran through Finalize, so the collector must not run it again.
            GC.SuppressFinalize(this);
        }
    }
}
