/*
 * Bridges the COM connection-point protocol to .NET events. Each handler added to any of the
 * events gets its own sink helper object, which is registered with the source through
 * IConnectionPoint.Advise, and the returned cookie is kept on that helper so the matching removal
 * can call Unadvise. The connection point is looked up lazily from the container passed to the
 * constructor, both on the first add and on the first add after the last removal. All add and
 * remove accessors share one lock on the instance and one list of helpers, and the removal that
 * empties the list releases the connection point. Dispose runs the finalizer through reflection
 * and then suppresses it.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

internal sealed partial class CyvotraEventSink : CYVOTRA4COMLib._ICyvotraEvents_Event, IDisposable
{
    /// <summary>
    /// Set only by the constructor and never cleared. Init asks it for the connection point each
    /// time connectionPoint is null, so one container can hand out the point several times over
    /// this object's life.
    /// </summary>
    private IConnectionPointContainer connectionPointContainer;
    /// <summary>
    /// Holds one helper per successful add, in add order, across all events together, so its Count
    /// mixes subscriptions of different kinds. It is null before the first add and again after the
    /// last remove. Removals check it for null, while adds rely on Init having created it.
    /// </summary>
    private ArrayList sinkHelpers;
    /// <summary>
    /// Null until the first add runs Init, and set back to null when the last helper is removed.
    /// Every add treats null as the signal to call Init, so this field and sinkHelpers are cleared
    /// together.
    /// </summary>
    private IConnectionPoint connectionPoint;

    /// <summary>
    /// Fetches the connection point for one outgoing interface and starts a new, empty helper list.
    /// It is called only from the add accessors, under the instance lock, and only while
    /// connectionPoint is null. NoInlining, used here and on every accessor, stops the JIT from
    /// folding the method into its caller, so each keeps its own stack frame.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Init()
    {
        IConnectionPoint ppCP = null;
        // The Guid(byte[]) constructor needs exactly 16 bytes, and these give the interface ID
        // under which the container is asked for a connection point. Advise later hands a helper
        // to the point found for this ID.
        Guid riid = new Guid(new byte[] { 0xdd, 12, 0xf9, 0xf4, 0x20, 0xc6, 0x18, 0x41, 148, 0x5e, 0xca, 0xa1, 0xbb, 0xeb, 0xa4, 0x35 });
        // The interop signature returns void, so a failing HRESULT from the lookup surfaces as an
        // exception. In that case neither field below is assigned, and the exception leaves the
        // calling add accessor after its finally block has released the lock.
        this.connectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
        this.connectionPoint = ppCP;
        // A new list is made on every Init call. Init runs only while connectionPoint is null,
        // which happens before the first add or after the remove path has already nulled the list,
        // so this replacement does not drop a listed helper.
        this.sinkHelpers = new ArrayList();
    }

    /// <summary>
    /// Subscribing opens a dedicated COM connection for the handler. Unsubscribing closes that
    /// connection and, if it was the last helper of any event, releases the connection point. Every
    /// event below repeats this add and remove logic and differs only in which delegate field of
    /// the helper it sets and compares.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ApplicationConnectingEventHandler ApplicationConnecting
    {
        // Worked first subscription: connectionPoint is null, so Init fetches the point and
        // creates an empty list. Advise returns a cookie chosen by the source, say 1. The helper
        // then stores cookie 1 and the handler, and the list Count becomes 1.
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            // Locks on this instance, and every accessor of every event takes the same lock, so
            // Init, Advise, Unadvise and list changes from different threads never interleave.
            // Monitor is reentrant, and any other code that locks this object contends for the
            // same lock.
            Monitor.Enter(this);
            try
            {
                // Null both before the first add and after the last remove, so this is where the
                // connection point is fetched for the first time or fetched again.
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                // A new helper is made for each subscription, even when the same handler is added
                // twice. Each helper gets exactly one delegate field set by this class.
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Registers the helper with the source. If Advise throws, the helper is never
                // listed and the exception leaves after the finally block unlocks, but the
                // connection point Init may have fetched stays cached, so the next add skips Init.
                this.connectionPoint.Advise(item, out pdwCookie);
                // The cookie is the only handle Unadvise accepts for this connection, so it is
                // stored on the helper that the remove loop will find.
                item.m_dwCookie = pdwCookie;
                // Only the ApplicationConnecting field of this helper is set here, and the remove
                // accessor of this event matches helpers by that field alone.
                item.m_ApplicationConnectingDelegate = value;
                // Listed only after Advise has returned, so every listed helper carries the cookie
                // of a live connection.
                this.sinkHelpers.Add(item);
            }
            finally
            {
                // Monitor.Enter sits before the try, so this Exit runs only for a lock actually
                // taken, including when Init or Advise threw.
                Monitor.Exit(this);
            }
        }
        // Finds the first helper whose ApplicationConnecting delegate equals the given one,
        // unadvises it and drops it. If nothing matches, nothing changes. Delegate equality
        // compares target and method, so a new delegate built from the same method on the same
        // object matches an earlier subscription.
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                // Null before any add and after the last remove, which makes removal at those
                // times a no-op.
                if (this.sinkHelpers != null)
                {
                    // This is the number of helpers for all events, read before anything is
                    // removed. It serves both as the loop bound and as the last-subscription test
                    // below.
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // The null check keeps Equals from being called on an unset field. Passing
                        // a null handler matches nothing here, since the stored delegate must be
                        // non-null and Equals(null) is false.
                        if ((helper.m_ApplicationConnectingDelegate != null) && helper.m_ApplicationConnectingDelegate.Equals(value))
                        {
                            // Removing by index while looping to a captured count works only
                            // because the loop breaks right after. At most one helper goes per
                            // call, so a handler added twice needs two removals.
                            this.sinkHelpers.RemoveAt(i);
                            // Ends this helper's COM connection with the cookie saved at add time.
                            // The helper has already left the list, so if Unadvise throws, the
                            // list no longer holds it.
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before removal, so 1 means the list is now empty,
                            // whichever event that helper belonged to. Example: one
                            // ApplicationConnecting and one Error helper give count 2 on the first
                            // removal and the point is kept; removing the other then sees count 1
                            // and releases it.
                            if (count == 1)
                            {
                                // Drops the runtime callable wrapper's reference to the connection
                                // point now rather than leaving it to garbage collection.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                // Both fields return to null together, which is the state every
                                // add reads as uninitialised, so the next subscription of any
                                // event calls Init again.
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            // Stops after the first match, since the list has shrunk and further
                            // indexing up to the old count would run past its end.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ApplicationDatagramDelegate. Adding one handler twice gives two helpers, two
    /// Advise calls and two cookies, so the source holds two connections for it until both are
    /// removed.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ApplicationDatagramEventHandler ApplicationDatagram
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // When any earlier subscription of any event is still listed, connectionPoint is
                // already set, Init is skipped, and this Advise reuses the cached point.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ApplicationDatagramDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // The first match wins. If the same handler is listed twice, the helper
                        // added earlier is the one unadvised, and the later one stays connected.
                        if ((helper.m_ApplicationDatagramDelegate != null) && helper.m_ApplicationDatagramDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Shares the connection point and helper list with every other event here, so a subscription
    /// to this event keeps the point alive for the others, and the reverse.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ApplicationReceivingEventHandler ApplicationReceiving
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise runs while the lock is held, so a second thread adding or removing a
                // handler of any event waits until this call returns.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ApplicationReceivingDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    // Worked case: the list holds an ApplicationReceiving helper for h1 and an
                    // ApplicationSending helper for h2. Removing h1 matches at index 0 with count
                    // 2, so Unadvise runs, the point stays for h2, and the list becomes just the
                    // h2 helper.
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ApplicationReceivingDelegate != null) && helper.m_ApplicationReceivingDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Removing a handler that was never added here, or that was added only to a different event,
    /// finds no helper with a matching ApplicationSending field and leaves the list and the point
    /// as they were.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ApplicationSendingEventHandler ApplicationSending
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                // The delegate is set after Advise has returned, and the helper joins the list
                // only after that.
                item.m_ApplicationSendingDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ApplicationSendingDelegate != null) && helper.m_ApplicationSendingDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: a lone ApplicationSending subscription gives count 1 here,
                            // so removing it also releases the connection point and clears both
                            // fields.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Subscribe, unsubscribe, subscribe again: the second add finds connectionPoint null after the
    /// release, so Init asks the container for the point afresh and starts a new list.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ApplicationStreamsEventHandler ApplicationStreams
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The out parameter receives whatever cookie the source assigns; the value means
                // something only to that source's Unadvise.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ApplicationStreamsDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ApplicationStreamsDelegate != null) && helper.m_ApplicationStreamsDelegate.Equals(value))
                        {
                            // Taken out of the list before Unadvise, so from here on no later
                            // search can find this helper again.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_AsyncSearchUsersFinishedDelegate. A multicast delegate added here is stored whole
    /// in one helper, and Equals later matches it only against a delegate with the same invocation
    /// list, not against one of its parts.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_AsyncSearchUsersFinishedEventHandler AsyncSearchUsersFinished
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                // No check is made against existing helpers, so duplicates are allowed and each
                // costs its own connection.
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_AsyncSearchUsersFinishedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_AsyncSearchUsersFinishedDelegate != null) && helper.m_AsyncSearchUsersFinishedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Reached only when this removal empties the list. A remaining
                                // helper of any event keeps the point referenced.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// If the constructor was given null, the first add of this or any event fails inside Init with
    /// a NullReferenceException. The lock is then released and nothing is stored.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_AttachmentStatusEventHandler AttachmentStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // If this throws, the helper is discarded, but the point from Init in this call
                // stays cached, so the next add goes straight to Advise.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_AttachmentStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // Only helpers whose AttachmentStatus field is set reach Equals, and the
                        // handler passed in is compared against that field.
                        if ((helper.m_AttachmentStatusDelegate != null) && helper.m_AttachmentStatusDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Within each add the steps run in a fixed order: lock, optional Init, Advise, record the
    /// cookie and delegate, list, unlock. No other lock is taken, so this instance's monitor is the
    /// only one these accessors need.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_AutoAwayEventHandler AutoAway
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_AutoAwayDelegate = value;
                // ArrayList grows as needed, so the list holds one entry per live subscription
                // with no fixed limit.
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_AutoAwayDelegate != null) && helper.m_AutoAwayDelegate.Equals(value))
                        {
                            // The loop bound still holds the old size after this removal, which is
                            // why the break follows directly after the cleanup.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Subscriptions are counted per handler, not per event. Three handlers here and none elsewhere
    /// make three helpers, and only the third removal releases the point.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallDtmfReceivedEventHandler CallDtmfReceived
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each call hands a different helper to the same cached point and gets a different
                // cookie back.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallDtmfReceivedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallDtmfReceivedDelegate != null) && helper.m_CallDtmfReceivedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            // With three CallDtmfReceived helpers and no others, successive
                            // removals see count 3, 2 and 1, so only the last one releases.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Each handler subscribed here holds its own connection, independent of handlers on other
    /// events, and it is closed only by removal through this event.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallHistoryEventHandler CallHistory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallHistoryDelegate = value;
                // Helpers are appended, so list order is add order, and the remove loop searches
                // in that same order.
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallHistoryDelegate != null) && helper.m_CallHistoryDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // ReleaseComObject runs while the lock is still held, so no add on
                                // another thread can observe the released point before the field
                                // is nulled.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_CallInputStatusChangedDelegate. A handler is removed only by passing a delegate
    /// equal to the one added.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallInputStatusChangedEventHandler CallInputStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The source keeps its reference to the helper until the matching Unadvise, and
                // the list also keeps it reachable on the managed side.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallInputStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallInputStatusChangedDelegate != null) && helper.m_CallInputStatusChangedDelegate.Equals(value))
                        {
                            // After this RemoveAt, the helpers that followed shift down one index,
                            // which matters only because the loop stops right after.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Handlers live in separate helpers rather than one combined multicast field, so the order in
    /// which handlers were added is both the list order and the search order on removal.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallSeenStatusChangedEventHandler CallSeenStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                // The cookie and delegate are both set before the lock is released, and removals
                // read helpers only under the same lock, so a removal never sees a half-filled
                // helper.
                item.m_dwCookie = pdwCookie;
                item.m_CallSeenStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallSeenStatusChangedDelegate != null) && helper.m_CallSeenStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Example: after adds of CallSeenStatusChanged h1 and then
                                // UserStatus h2, and a removal of h2, the list holds only h1.
                                // Removing h1 now sees count 1 and lands here.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Subscribing one handler to both CallStatus and CallVideoStatusChanged makes two helpers with
    /// different fields set. Removing it from one event leaves the other subscription intact, since
    /// each remove compares only its own field.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallStatusEventHandler CallStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallStatusDelegate = value;
                // This line is not reached if Advise threw, so the list never holds a helper
                // without a cookie.
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // An empty but non-null list can remain when Init succeeded and the
                        // following Advise failed. Then count is 0, the loop body never runs, and
                        // the point stays cached.
                        if ((helper.m_CallStatusDelegate != null) && helper.m_CallStatusDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_CallTransferStatusChangedDelegate. Its remove accessor passes over helpers added
    /// through other events even when they hold the same handler.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallTransferStatusChangedEventHandler CallTransferStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each Advise on the shared point returns its own cookie, so several helpers can
                // be connected at once and undone one at a time.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallTransferStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallTransferStatusChangedDelegate != null) && helper.m_CallTransferStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // The wrapper is released before the fields are cleared, and by
                                // the time the lock is released both fields are null and the
                                // reference is gone.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Same add and remove logic. A handler added here can be removed only through this event's
    /// remove accessor.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallVideoReceiveStatusChangedEventHandler CallVideoReceiveStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                // The helper is fully constructed before Advise hands it to the source, and its
                // delegate is filled in only once the connection exists.
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallVideoReceiveStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallVideoReceiveStatusChangedDelegate != null) && helper.m_CallVideoReceiveStatusChangedDelegate.Equals(value))
                        {
                            // Index i is valid because i is below count and nothing has been
                            // removed yet in this call.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Removing a handler one time more than it was added is harmless: the extra call finds no
    /// match, or finds a null list if the earlier removal emptied it, and returns without changes.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallVideoSendStatusChangedEventHandler CallVideoSendStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise is passed the helper itself as the sink object, and the source connects
                // to that object.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallVideoSendStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CallVideoSendStatusChangedDelegate != null) && helper.m_CallVideoSendStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Example: one CallVideoSendStatusChanged handler and nothing else
                                // subscribed gives count 1. After Unadvise the point is released,
                                // and the next subscription of any event queries the container
                                // again.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Shares all of its logic with the two other video events above except the helper field it
    /// sets and compares.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CallVideoStatusChangedEventHandler CallVideoStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The out variable starts at zero, and Advise overwrites it whenever it returns
                // without throwing.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CallVideoStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // Compares only the CallVideoStatusChanged field, so helpers for the
                        // receive and send video events are passed over.
                        if ((helper.m_CallVideoStatusChangedDelegate != null) && helper.m_CallVideoStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ChatMemberRoleChangedDelegate. Between its add and its remove, no code in this
    /// class changes a helper's cookie or delegate.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ChatMemberRoleChangedEventHandler ChatMemberRoleChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                // After this assignment the helper is complete, and listing it next makes it
                // visible to removals.
                item.m_ChatMemberRoleChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ChatMemberRoleChangedDelegate != null) && helper.m_ChatMemberRoleChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // ReleaseComObject returns the wrapper's remaining reference
                                // count. That value is not used here, and the field is nulled
                                // either way.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ChatMembersChangedDelegate. A subscription here counts toward the shared list
    /// just like any other event's.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ChatMembersChangedEventHandler ChatMembersChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Once the point is cached, Advise is the only step of an add that calls into the
                // COM source.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ChatMembersChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // The stored delegate is compared with Equals rather than by reference, so
                        // a handler recreated from the same method and target still finds its
                        // helper.
                        if ((helper.m_ChatMembersChangedDelegate != null) && helper.m_ChatMembersChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_CommandDelegate. Removing a Command handler releases the point only when its
    /// helper is the last one listed for any event.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_CommandEventHandler Command
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie comes back only when Advise succeeds, and it is copied onto the
                // helper on the next line.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_CommandDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_CommandDelegate != null) && helper.m_CommandDelegate.Equals(value))
                        {
                            // On a match the order is: take the helper out of the list, unadvise
                            // its cookie, then release the point if the list had a single entry.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ConnectionStatusDelegate. Like every event here, the first subscription after
    /// construction or after the last removal triggers Init.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ConnectionStatusEventHandler ConnectionStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Throws if the source refuses the connection. The helper is then referenced by
                // nothing in this class, and the list is unchanged.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ConnectionStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ConnectionStatusDelegate != null) && helper.m_ConnectionStatusDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // The point is released only on the removal path. An add that
                                // fails never releases it, even when the list is still empty.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ContactsFocusedDelegate. Each add and remove runs wholly under the instance lock,
    /// so the pair behaves atomically toward other accessors.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ContactsFocusedEventHandler ContactsFocused
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Reuses the point cached in the field. Init ran above only if the field was null.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ContactsFocusedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ContactsFocusedDelegate != null) && helper.m_ContactsFocusedDelegate.Equals(value))
                        {
                            // The helper is removed by position, found by the loop index rather
                            // than by a second search.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ErrorDelegate. This event has no special handling: an Error subscription opens
    /// and closes its connection the same way as any other.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ErrorEventHandler Error
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Any exception from Advise leaves this add without listing the helper, and the
                // finally block still releases the lock.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ErrorDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ErrorDelegate != null) && helper.m_ErrorDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                // With sinkHelpers null, later removals return at the null check
                                // until an add runs Init again.
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_FileTransferStatusChangedDelegate. Add and remove must receive equal delegates
    /// for the subscription to be undone.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_FileTransferStatusChangedEventHandler FileTransferStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // One Advise per add. No connection is shared between handlers, even when they are
                // the same delegate.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_FileTransferStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // A helper from another event fails the null check here without Equals
                        // being called.
                        if ((helper.m_FileTransferStatusChangedDelegate != null) && helper.m_FileTransferStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_GroupDeletedDelegate. Unsubscribing during a mix of subscriptions keeps the point
    /// alive as long as any helper remains.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_GroupDeletedEventHandler GroupDeleted
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Called on the cached point; a point released by an earlier last removal has
                // already been replaced through Init.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_GroupDeletedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_GroupDeletedDelegate != null) && helper.m_GroupDeletedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            // With no break, the loop would go on reading indexes up to the old
                            // count on a list that is one shorter.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_GroupExpandedDelegate. Each subscription adds exactly one entry to the shared
    /// list.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_GroupExpandedEventHandler GroupExpanded
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // A second thread adding to another event at the same moment waits on the lock, so
                // the two Advise calls happen one after the other.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_GroupExpandedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_GroupExpandedDelegate != null) && helper.m_GroupExpandedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // The list was a single entry before this removal, so nothing else
                                // depends on the point.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_GroupUsersDelegate. Subscribing the same handler to GroupUsers twice needs two
    /// removals before its connections are both gone.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_GroupUsersEventHandler GroupUsers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The cookie written here pairs with the Unadvise in the remove accessor below.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_GroupUsersDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // With two equal handlers listed, this removes the one added first and
                        // leaves the other connected.
                        if ((helper.m_GroupUsersDelegate != null) && helper.m_GroupUsersDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_GroupVisibleDelegate. Removal takes effect toward the source once Unadvise
    /// returns.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_GroupVisibleEventHandler GroupVisible
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The helper is advised before it is listed, so a failed Advise leaves no trace in
                // the list.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_GroupVisibleDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_GroupVisibleDelegate != null) && helper.m_GroupVisibleDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            // count greater than 1 means other helpers remain, so only this
                            // helper's connection is closed and the point is kept.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_MuteDelegate. Subscriptions to Mute are tracked in the same list, under the same
    /// lock, as all other events.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_MuteEventHandler Mute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each Mute subscription gets a distinct cookie from the source, which the helper
                // keeps for its own removal.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_MuteDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_MuteDelegate != null) && helper.m_MuteDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Example: subscribe Mute h1, subscribe Reply h2, remove h2,
                                // remove h1. The removals see counts 2 and 1, so only the removal
                                // of h1 reaches here.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_MessageHistoryDelegate. A handler removed here no longer has a connection once
    /// Unadvise has returned.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_MessageHistoryEventHandler MessageHistory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // If the point was just fetched by Init in this same call, this is the first
                // connection made on it.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_MessageHistoryDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // Equals is called on the stored delegate with the incoming handler as its
                        // argument, so a null incoming handler simply fails to match.
                        if ((helper.m_MessageHistoryDelegate != null) && helper.m_MessageHistoryDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_MessageStatusDelegate. The add and remove accessors never touch the container
    /// directly; only Init does.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_MessageStatusEventHandler MessageStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise takes the helper as the sink object; its cookie is unique among the
                // connections currently open on this point.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_MessageStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_MessageStatusDelegate != null) && helper.m_MessageStatusDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // After this release, the old wrapper is not used again, because
                                // the field is cleared before the lock is released.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_OnlineStatusDelegate. The number of live OnlineStatus subscriptions is the number
    /// of helpers with this field set.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_OnlineStatusEventHandler OnlineStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The lock held around this call keeps the cookie assignment and listing from
                // racing with a removal on another thread.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_OnlineStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_OnlineStatusDelegate != null) && helper.m_OnlineStatusDelegate.Equals(value))
                        {
                            // The list shrinks by one here, and every later helper moves down one
                            // position.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_PluginEventClickedDelegate. An add after the point was released works the same as
    /// the very first add.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_PluginEventClickedEventHandler PluginEventClicked
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each handler gets its own Advise, so adding n handlers makes n calls to the
                // source.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_PluginEventClickedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_PluginEventClickedDelegate != null) && helper.m_PluginEventClickedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Taken only when this removal leaves the list empty. Any later
                                // add sees null and re-runs Init.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_PluginMenuItemClickedDelegate. Removal matches by delegate equality, not by the
    /// order in which handlers were added.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_PluginMenuItemClickedEventHandler PluginMenuItemClicked
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise is called on the point stored in the field, which Init set if it was null
                // on entry.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_PluginMenuItemClickedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // Skips helpers whose field for this event is null and compares the rest
                        // with the given handler.
                        if ((helper.m_PluginMenuItemClickedDelegate != null) && helper.m_PluginMenuItemClickedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_ReplyDelegate. The add path creates the list through Init, and the remove path
    /// can set it back to null.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_ReplyEventHandler Reply
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise returns the cookie through the out parameter, and the next line copies it
                // onto the helper.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_ReplyDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_ReplyDelegate != null) && helper.m_ReplyDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Example: a single Reply subscription gives count 1, so this
                                // removal releases the point, and a later Reply add queries the
                                // container again.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_SilentModeStatusChangedDelegate. Like all events here, it allows any number of
    /// subscriptions, each with its own connection.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_SilentModeStatusChangedEventHandler SilentModeStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The cached point is shared by every event, so this call adds one more connection
                // to it.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_SilentModeStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_SilentModeStatusChangedDelegate != null) && helper.m_SilentModeStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Runs only after this helper's connection has been closed, so the
                                // point is released with no helper still listed.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_SmsMessageStatusChangedDelegate. A remove that matches nothing leaves even an
    /// empty list and the cached point untouched.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_SmsMessageStatusChangedEventHandler SmsMessageStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // A failure here is reported as an exception to the code that subscribed, and the
                // lock is released on the way out.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_SmsMessageStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_SmsMessageStatusChangedDelegate != null) && helper.m_SmsMessageStatusChangedDelegate.Equals(value))
                        {
                            // Removal is confined to one helper; other SmsMessageStatusChanged
                            // subscriptions keep their connections.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_SmsTargetStatusChangedDelegate. The remove accessor only reads the list while the
    /// lock is held.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_SmsTargetStatusChangedEventHandler SmsTargetStatusChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each subscription reuses the same point, whichever event it is for.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_SmsTargetStatusChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_SmsTargetStatusChangedDelegate != null) && helper.m_SmsTargetStatusChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Releases the point once this removal leaves no helper of any
                                // event listed.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_UILanguageChangedDelegate. Adding fetches the point lazily, and removing the last
    /// helper gives it up.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_UILanguageChangedEventHandler UILanguageChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The helper becomes a connected sink at this call, before its delegate is set on
                // the following lines.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_UILanguageChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // The handler passed to remove must equal the one passed to add; a
                        // different delegate instance over a different target will not match.
                        if ((helper.m_UILanguageChangedDelegate != null) && helper.m_UILanguageChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_UserAuthorizationRequestReceivedDelegate. The lifetime of a subscription runs
    /// from a successful Advise here to the matching Unadvise in remove.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_UserAuthorizationRequestReceivedEventHandler UserAuthorizationRequestReceived
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The source now holds a connection for this helper; the cookie below is what
                // identifies it.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_UserAuthorizationRequestReceivedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_UserAuthorizationRequestReceivedDelegate != null) && helper.m_UserAuthorizationRequestReceivedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // count is compared before any other helper could be added,
                                // because the lock is still held.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_UserMoodDelegate. Each add costs one Advise and one list entry; each matching
    /// remove costs one Unadvise.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_UserMoodEventHandler UserMood
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // After Init on this call, or reusing the cached point, Advise connects this
                // helper.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_UserMoodDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        // The loop visits helpers in add order, and the earliest equal UserMood
                        // delegate is removed.
                        if ((helper.m_UserMoodDelegate != null) && helper.m_UserMoodDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_UserStatusDelegate. A UserStatus subscription can be the one whose removal
    /// releases the shared point, if it is the last helper left.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_UserStatusEventHandler UserStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // Each call gets a fresh cookie, so two UserStatus handlers are unadvised
                // independently.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_UserStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_UserStatusDelegate != null) && helper.m_UserStatusDelegate.Equals(value))
                        {
                            // Only this one entry goes; the for loop ends right after the cleanup.
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_VoicemailStatusDelegate. Subscribing and unsubscribing follow exactly the add and
    /// remove steps described for the first event.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_VoicemailStatusEventHandler VoicemailStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // A failure here leaves the list as it was and the point cached for the next
                // attempt.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_VoicemailStatusDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_VoicemailStatusDelegate != null) && helper.m_VoicemailStatusDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // When this releases the point, sinkHelpers is nulled too, so a
                                // later remove of any event returns at the null check.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Keyed on m_WallpaperChangedDelegate. Of all the events it is declared last, but it shares
    /// the same lock, list and point as the others.
    /// </summary>
    public event CYVOTRA4COMLib._ICyvotraEvents_WallpaperChangedEventHandler WallpaperChanged
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        add
        {
            Monitor.Enter(this);
            try
            {
                if (this.connectionPoint == null)
                {
                    this.Init();
                }
                CYVOTRA4COMLib._ICyvotraEvents_SinkHelper item = new CYVOTRA4COMLib._ICyvotraEvents_SinkHelper();
                int pdwCookie = 0;
                // The same shared point as every other event, and a separate connection for this
                // handler.
                this.connectionPoint.Advise(item, out pdwCookie);
                item.m_dwCookie = pdwCookie;
                item.m_WallpaperChangedDelegate = value;
                this.sinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        remove
        {
            Monitor.Enter(this);
            try
            {
                if (this.sinkHelpers != null)
                {
                    int count = this.sinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        CYVOTRA4COMLib._ICyvotraEvents_SinkHelper helper = (CYVOTRA4COMLib._ICyvotraEvents_SinkHelper) this.sinkHelpers[i];
                        if ((helper.m_WallpaperChangedDelegate != null) && helper.m_WallpaperChangedDelegate.Equals(value))
                        {
                            this.sinkHelpers.RemoveAt(i);
                            this.connectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Example: with only this subscription listed, count is 1, so the
                                // point is released and both fields are cleared before the lock is
                                // released.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Only stores the container; nothing is fetched or advised until the first add. An object that
    /// does not implement IConnectionPointContainer fails this cast with InvalidCastException,
    /// while null passes the cast and fails later in Init.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public CyvotraEventSink(object container)
    {
        this.connectionPointContainer = (IConnectionPointContainer) container;
    }

    /// <summary>
    /// Runs the finalizer synchronously and then tells the runtime not to run it again. Looking up
    /// Finalize from this type returns the override when the class declares a finalizer, and
    /// otherwise Object.Finalize, whose body does nothing. Calling Dispose twice invokes Finalize
    /// twice, since nothing records that it already ran.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
        // C# does not allow calling Finalize directly, so it is called through reflection.
        this.GetType().GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
        // Because this comes after the Finalize call, an exception from that call, reported by
        // reflection as TargetInvocationException, skips it and the object stays registered for
        // finalization. On success it keeps the garbage collector from finalizing the object a
        // second time.
        GC.SuppressFinalize(this);
    }
}
