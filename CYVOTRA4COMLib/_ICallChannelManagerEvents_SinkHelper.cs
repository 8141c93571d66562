/*
 * Receives call channel manager callbacks from the COM event source and forwards each one to a
 * .NET delegate. CallChannelEventAdapter creates one instance per subscribed handler. It sets
 * exactly one of the three delegate fields plus the cookie from Advise, then keeps the instance in
 * its list. Each callback method checks its own field for null, so a sink answers only the event
 * it was made for.
 */
namespace CYVOTRA4COMLib {
    /// <summary>
    ///ICallChannelManager custom event interface.
    ///SinkHelper class. This is used internally.
    ///</summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ICallChannelManagerEvents_SinkHelper : _ICallChannelManagerEvents {

        public _ICallChannelManagerEvents_ChannelsEventHandler m_ChannelsDelegate;

        public _ICallChannelManagerEvents_MessageEventHandler m_MessageDelegate;

        public _ICallChannelManagerEvents_CreatedEventHandler m_CreatedDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise; the adapter passes it to Unadvise when the
        /// handler is removed.
        /// </summary>
        public int m_dwCookie;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Channels(CallChannelManager o, CallChannelCollection s) {
            // Null on sinks subscribed to another event; the check keeps those sinks from
            // throwing.
            if (m_ChannelsDelegate != null) {
                m_ChannelsDelegate(o, s);
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Message(CallChannelManager o, CallChannel s, CallChannelMessage t) {
            if (m_MessageDelegate != null) {
                m_MessageDelegate(o, s, t);
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Created() {
            if (m_CreatedDelegate != null) {
                m_CreatedDelegate();
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal _ICallChannelManagerEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ChannelsDelegate = null;
            m_MessageDelegate = null;
            m_CreatedDelegate = null;
        }
    }
}
