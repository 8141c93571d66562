namespace CallChannelEventSinks {
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    ///ICallChannelManager custom event interface.
    ///COM event proxy class.
    ///</summary>
    internal sealed class CallChannelEventAdapter : CYVOTRA4COMLib._ICallChannelManagerEvents_Event, System.IDisposable {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeConnectionPoint() {
            IConnectionPoint cp = null;
            // The connection point is looked up by the event interface IID held in these bytes;
            // FindConnectionPoint fails if the source does not expose it.
            Guid guid = new Guid(new byte[16] {69, 187, 122, 73, 174, 32, 209, 73, 163, 157, 203, 232, 74, 49, 178, 12});
            this.connectionPointContainer.FindConnectionPoint(ref guid, out cp);
            this.connectionPoint = ((IConnectionPoint)(cp));
            // The list is rebuilt here because the last remove sets it to null together with the
            // connection point.
            this.sinkHelpers = new System.Collections.ArrayList();
        }

        //IConnectionPointContainer interface of the event source.
        private IConnectionPointContainer connectionPointContainer;
        
        private System.Collections.ArrayList sinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void add_Channels(CYVOTRA4COMLib._ICallChannelManagerEvents_ChannelsEventHandler o) {
            // Locking keeps the lazy connection-point setup, Advise and the list update atomic
            // against concurrent add and remove calls.
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int x = 0;
                // Each subscription gets its own sink and cookie, so one delegate maps to one
                // Advise; adding the same handler twice advises twice.
                this.connectionPoint.Advise(h, out x);
                // The cookie is stored so the matching remove can pass it to Unadvise.
                h.m_dwCookie = x;
                h.m_ChannelsDelegate = o;
                this.sinkHelpers.Add(h);
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Channels(CYVOTRA4COMLib._ICallChannelManagerEvents_ChannelsEventHandler o) {
            lock (this) {
                if ((this.sinkHelpers != null)) {
                    int c = this.sinkHelpers.Count;
                    for (int i = 0; (i < c); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h;
                        h = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        // Only the first sink whose delegate equals the handler is removed;
                        // removing a handler never added does nothing.
                        if (((h.m_ChannelsDelegate != null) 
                                    && h.m_ChannelsDelegate.Equals(o))) {
                            // RemoveAt shifts the list, which is safe only because the loop breaks
                            // right after.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(h.m_dwCookie);
                            // c is the count before removal, so 1 means this was the last sink;
                            // the connection point is then released and both fields cleared so the
                            // next add re-initializes.
                            if ((c == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as add_Channels, storing the handler in the message slot of a fresh sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void add_Message(CYVOTRA4COMLib._ICallChannelManagerEvents_MessageEventHandler o) {
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int x = 0;
                this.connectionPoint.Advise(h, out x);
                h.m_dwCookie = x;
                h.m_MessageDelegate = o;
                this.sinkHelpers.Add(h);
            }
        }
    
        /// <summary>
        /// Matches only sinks whose message delegate equals the handler; sinks for other events are
        /// skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Message(CYVOTRA4COMLib._ICallChannelManagerEvents_MessageEventHandler o) {
            lock (this) {
                if ((this.sinkHelpers != null)) {
                    int c = this.sinkHelpers.Count;
                    for (int i = 0; (i < c); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h;
                        h = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        if (((h.m_MessageDelegate != null) 
                                    && h.m_MessageDelegate.Equals(o))) {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(h.m_dwCookie);
                            if ((c == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as add_Channels, storing the handler in the created slot of a fresh sink.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void add_Created(CYVOTRA4COMLib._ICallChannelManagerEvents_CreatedEventHandler o) {
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int x = 0;
                this.connectionPoint.Advise(h, out x);
                h.m_dwCookie = x;
                h.m_CreatedDelegate = o;
                this.sinkHelpers.Add(h);
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Created(CYVOTRA4COMLib._ICallChannelManagerEvents_CreatedEventHandler o) {
            lock (this) {
                if ((this.sinkHelpers != null)) {
                    int c = this.sinkHelpers.Count;
                    for (int i = 0; (i < c); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper h;
                        h = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        if (((h.m_CreatedDelegate != null) 
                                    && h.m_CreatedDelegate.Equals(o))) {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(h.m_dwCookie);
                            if ((c == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CallChannelEventAdapter(object container) {
            // The container must implement IConnectionPointContainer or this cast throws; the
            // connection point itself is not fetched until the first add.
            this.connectionPointContainer = ((IConnectionPointContainer)(container));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            // Finalize is called through reflection because C# does not allow calling it directly;
            // SuppressFinalize then stops the runtime from running it again.
            this.GetType().GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
