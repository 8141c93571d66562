/*
 * Connects .NET event subscriptions to a COM event source through its connection point. The
 * constructor keeps only the source's IConnectionPointContainer, and the first add_ call looks up
 * the connection point. Each add_ call creates its own sink helper, advises it, and stores the
 * returned cookie and handler on it. Each remove_ call finds the first sink holding an equal
 * handler for that event and unadvises it by cookie. When that sink was the only one of any kind,
 * the connection point is released so a later add starts over. Every add and remove locks on the
 * instance, so they take turns on the shared sink list and connection point.
 */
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
            Guid guid = new Guid(new byte[16] {69, 187, 122, 73, 174, 32, 209, 73, 163, 157, 203, 232, 74, 49, 178, 12});
            this.connectionPointContainer.FindConnectionPoint(ref guid, out cp);
            this.connectionPoint = cp;
            this.sinkHelpers = new System.Collections.ArrayList();
        }

        //IConnectionPointContainer interface of the event source.
        private IConnectionPointContainer connectionPointContainer;
        
        /// <summary>
        /// Sinks for all three events share this one list, in subscription order. Its total count,
        /// not a per-event count, decides when the connection point is released.
        /// </summary>
        private System.Collections.ArrayList sinkHelpers;

        /// <summary>
        /// Null until the first subscription and again after the last sink is removed; the add_
        /// methods test it to decide whether to initialize.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void add_Channels(CYVOTRA4COMLib._ICallChannelManagerEvents_ChannelsEventHandler handler) {
            // Locking on the instance makes this wait for the other add_ and remove_ methods,
            // which all read and replace connectionPoint and sinkHelpers.
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the sink is stored, so if it throws the list is left
                // unchanged. The cookie it returns is what remove_Channels later passes to
                // Unadvise.
                this.connectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // A sink carries one handler, so this sink's Message and Created delegates stay
                // null and those callbacks do nothing on it.
                sinkHelper.m_ChannelsDelegate = handler;
                this.sinkHelpers.Add(sinkHelper);
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Channels(CYVOTRA4COMLib._ICallChannelManagerEvents_ChannelsEventHandler handler) {
            lock (this) {
                // Null before any add and after the last sink was removed, so removing then does
                // nothing. Removing also does nothing when no sink holds an equal handler.
                if ((this.sinkHelpers != null)) {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper;
                        sinkHelper = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        // Delegate equality compares target and method, so a different but equal
                        // delegate instance still matches. Only the first match is removed, even
                        // if the same handler was added twice.
                        if (((sinkHelper.m_ChannelsDelegate != null) 
                                    && sinkHelper.m_ChannelsDelegate.Equals(handler))) {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count is the count before removal, so 1 means this was the last sink;
                            // the connection point is then released and both fields cleared so the
                            // next add re-initializes.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            // Leaving the loop is required because RemoveAt shifted later entries
                            // down and count is now one too large. Continuing could skip an entry
                            // or index past the end.
                            break;
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void add_Message(CYVOTRA4COMLib._ICallChannelManagerEvents_MessageEventHandler handler) {
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int cookie = 0;
                this.connectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Same steps as add_Channels, except that only m_MessageDelegate is set, so this
                // sink ignores Channels and Created callbacks.
                sinkHelper.m_MessageDelegate = handler;
                this.sinkHelpers.Add(sinkHelper);
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Message(CYVOTRA4COMLib._ICallChannelManagerEvents_MessageEventHandler handler) {
            lock (this) {
                if ((this.sinkHelpers != null)) {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper;
                        sinkHelper = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        if (((sinkHelper.m_MessageDelegate != null) 
                                    && sinkHelper.m_MessageDelegate.Equals(handler))) {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // As in remove_Channels, the count taken before removal decides the
                            // release. A Channels or Created sink still in the list keeps the
                            // connection point alive.
                            if ((count == 1)) {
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
        public void add_Created(CYVOTRA4COMLib._ICallChannelManagerEvents_CreatedEventHandler handler) {
            lock (this) {
                if ((this.connectionPoint == null)) {
                    this.InitializeConnectionPoint();
                }
                CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper = new CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper();
                int cookie = 0;
                this.connectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                // Only m_CreatedDelegate is set, so this sink ignores Channels and Message
                // callbacks.
                sinkHelper.m_CreatedDelegate = handler;
                this.sinkHelpers.Add(sinkHelper);
            }
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void remove_Created(CYVOTRA4COMLib._ICallChannelManagerEvents_CreatedEventHandler handler) {
            lock (this) {
                if ((this.sinkHelpers != null)) {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper sinkHelper;
                        sinkHelper = ((CYVOTRA4COMLib._ICallChannelManagerEvents_SinkHelper)(this.sinkHelpers[i]));
                        if (((sinkHelper.m_CreatedDelegate != null) 
                                    && sinkHelper.m_CreatedDelegate.Equals(handler))) {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // The release happens only when this Created sink was the last sink of
                            // any event type in the shared list.
                            if ((count == 1)) {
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
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer. Nothing is looked up until the first add_ call.
            this.connectionPointContainer = ((IConnectionPointContainer)(container));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            // Invokes the Finalize method that reflection finds on the runtime type, then tells
            // the GC not to call the finalizer again for this object.
            this.GetType().GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
