/*
 * Delivers events from a COM event source to managed handlers stored in the public delegate fields
 * of _ICyvotraEvents_SinkHelper. Code in the same assembly creates the sink through its internal
 * constructor, which leaves every handler field null and m_dwCookie at 0. Handlers are then
 * assigned to the fields that matter. When the source calls an interface method, that method reads
 * its one field and, if it is set, calls it synchronously with the same arguments in the same
 * order, so the handler finishes before control returns to the source. Events that arrive before a
 * field is assigned are dropped, because nothing is queued or replayed later.
 */
namespace CYVOTRA4COMLib
{
    /// <summary>
    /// Event sink for the _ICyvotraEvents source interface: each interface method is called by the
    /// COM event source and forwards its arguments unchanged to the matching public delegate field,
    /// doing nothing when that field is null. ClassInterfaceType.None means COM callers see only
    /// the members of _ICyvotraEvents, so a method added here without a matching interface member can
    /// never be reached through COM.
    /// </summary>
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICyvotraEvents_SinkHelper : _ICyvotraEvents
    {
        /// <summary>
        /// Holds the handler for PluginMenuItemClicked. Like every delegate field here it is public
        /// and mutable. Assigning with = replaces whatever handler was there, while += combines
        /// handlers into one multicast delegate that calls each in the order added. Setting the
        /// field back to null makes the matching method a no-op again.
        /// </summary>
        public _ICyvotraEvents_PluginMenuItemClickedEventHandler m_PluginMenuItemClickedDelegate;

        /// <summary>
        /// Each field below is read by exactly one interface method with the same stem, and its
        /// delegate type fixes the parameter list that method forwards. A signature change
        /// therefore has to be made in the field's delegate type, the method and _ICyvotraEvents
        /// together.
        /// </summary>
        public _ICyvotraEvents_WallpaperChangedEventHandler m_WallpaperChangedDelegate;

        public _ICyvotraEvents_FileTransferStatusChangedEventHandler m_FileTransferStatusChangedDelegate;

        /// <summary>
        /// This field is separate from m_CallStatusDelegate even though both carry a Call and a
        /// TCallStatus. A handler stored here runs only for CallTransferStatusChanged, never for
        /// CallStatus, and the reverse also holds.
        /// </summary>
        public _ICyvotraEvents_CallTransferStatusChangedEventHandler m_CallTransferStatusChangedDelegate;

        public _ICyvotraEvents_ChatMembersChangedEventHandler m_ChatMembersChangedDelegate;

        public _ICyvotraEvents_ChatMemberRoleChangedEventHandler m_ChatMemberRoleChangedDelegate;

        public _ICyvotraEvents_CallVideoStatusChangedEventHandler m_CallVideoStatusChangedDelegate;

        public _ICyvotraEvents_CallVideoSendStatusChangedEventHandler m_CallVideoSendStatusChangedDelegate;

        public _ICyvotraEvents_CallVideoReceiveStatusChangedEventHandler m_CallVideoReceiveStatusChangedDelegate;

        public _ICyvotraEvents_SilentModeStatusChangedEventHandler m_SilentModeStatusChangedDelegate;

        public _ICyvotraEvents_UILanguageChangedEventHandler m_UILanguageChangedDelegate;

        public _ICyvotraEvents_UserAuthorizationRequestReceivedEventHandler m_UserAuthorizationRequestReceivedDelegate;

        /// <summary>
        /// m_CommandDelegate and m_ReplyDelegate both receive a Command, but they are set and
        /// invoked independently. Subscribing to one does not deliver the other.
        /// </summary>
        public _ICyvotraEvents_CommandEventHandler m_CommandDelegate;

        public _ICyvotraEvents_ReplyEventHandler m_ReplyDelegate;

        /// <summary>
        /// Receives three arguments from Error, in this order: a Command, an int and a string.
        /// </summary>
        public _ICyvotraEvents_ErrorEventHandler m_ErrorDelegate;

        public _ICyvotraEvents_AttachmentStatusEventHandler m_AttachmentStatusDelegate;

        public _ICyvotraEvents_ConnectionStatusEventHandler m_ConnectionStatusDelegate;

        public _ICyvotraEvents_UserStatusEventHandler m_UserStatusDelegate;

        public _ICyvotraEvents_OnlineStatusEventHandler m_OnlineStatusDelegate;

        public _ICyvotraEvents_CallStatusEventHandler m_CallStatusDelegate;

        public _ICyvotraEvents_CallHistoryEventHandler m_CallHistoryDelegate;

        public _ICyvotraEvents_MuteEventHandler m_MuteDelegate;

        public _ICyvotraEvents_MessageStatusEventHandler m_MessageStatusDelegate;

        public _ICyvotraEvents_MessageHistoryEventHandler m_MessageHistoryDelegate;

        public _ICyvotraEvents_AutoAwayEventHandler m_AutoAwayDelegate;

        public _ICyvotraEvents_CallDtmfReceivedEventHandler m_CallDtmfReceivedDelegate;

        public _ICyvotraEvents_VoicemailStatusEventHandler m_VoicemailStatusDelegate;

        public _ICyvotraEvents_ApplicationConnectingEventHandler m_ApplicationConnectingDelegate;

        public _ICyvotraEvents_ApplicationStreamsEventHandler m_ApplicationStreamsDelegate;

        public _ICyvotraEvents_ApplicationDatagramEventHandler m_ApplicationDatagramDelegate;

        public _ICyvotraEvents_ApplicationSendingEventHandler m_ApplicationSendingDelegate;

        public _ICyvotraEvents_ApplicationReceivingEventHandler m_ApplicationReceivingDelegate;

        public _ICyvotraEvents_ContactsFocusedEventHandler m_ContactsFocusedDelegate;

        public _ICyvotraEvents_GroupVisibleEventHandler m_GroupVisibleDelegate;

        public _ICyvotraEvents_GroupExpandedEventHandler m_GroupExpandedDelegate;

        public _ICyvotraEvents_GroupUsersEventHandler m_GroupUsersDelegate;

        public _ICyvotraEvents_GroupDeletedEventHandler m_GroupDeletedDelegate;

        public _ICyvotraEvents_UserMoodEventHandler m_UserMoodDelegate;

        public _ICyvotraEvents_SmsMessageStatusChangedEventHandler m_SmsMessageStatusChangedDelegate;

        public _ICyvotraEvents_SmsTargetStatusChangedEventHandler m_SmsTargetStatusChangedDelegate;

        public _ICyvotraEvents_CallInputStatusChangedEventHandler m_CallInputStatusChangedDelegate;

        public _ICyvotraEvents_AsyncSearchUsersFinishedEventHandler m_AsyncSearchUsersFinishedDelegate;

        public _ICyvotraEvents_CallSeenStatusChangedEventHandler m_CallSeenStatusChangedDelegate;

        public _ICyvotraEvents_PluginEventClickedEventHandler m_PluginEventClickedDelegate;

        /// <summary>
        /// The constructor sets this to 0, and the class writes it nowhere else. Because it is
        /// public, its later value is whatever code holding the sink stores in it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// NoInlining stops the JIT from folding this method into its caller, so the method keeps
        /// its own stack frame, as every event method here does. It forwards o, s, t and u
        /// unchanged to the handler and returns nothing to the event source.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PluginMenuItemClicked(PluginMenuItem o, UserCollection s, TPluginContext t, string u)
        {
            // The null check is what lets an event with no subscriber pass silently. Invoking a
            // null delegate would throw NullReferenceException back to the event source.
            if (m_PluginMenuItemClickedDelegate != null)
            {
                // The handler runs synchronously on the thread that called this method. If it
                // throws, the exception leaves this method and reaches that caller. With a
                // multicast delegate, any handlers after the failing one are skipped.
                m_PluginMenuItemClickedDelegate(o, s, t, u);
            }
        }

        /// <summary>
        /// No event method here validates its arguments. A null or empty string o is passed to the
        /// handler exactly as received.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WallpaperChanged(string o)
        {
            if (m_WallpaperChangedDelegate != null)
            {
                m_WallpaperChangedDelegate(o);
            }
        }

        /// <summary>
        /// Forwards o as the interface type IFileTransfer together with its TFileTransferStatus s.
        /// The handler therefore sees only the members that interface exposes.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileTransferStatusChanged(IFileTransfer o, TFileTransferStatus s)
        {
            if (m_FileTransferStatusChangedDelegate != null)
            {
                m_FileTransferStatusChangedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallTransferStatusChanged(Call o, TCallStatus s)
        {
            if (m_CallTransferStatusChangedDelegate != null)
            {
                m_CallTransferStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// ChatMembersChanged and ChatMemberRoleChanged use separate fields. The first carries a
        /// Chat with a UserCollection, the second an IChatMember with a TChatMemberRole.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChatMembersChanged(Chat o, UserCollection s)
        {
            if (m_ChatMembersChangedDelegate != null)
            {
                m_ChatMembersChangedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChatMemberRoleChanged(IChatMember o, TChatMemberRole s)
        {
            if (m_ChatMemberRoleChangedDelegate != null)
            {
                m_ChatMemberRoleChangedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallVideoStatusChanged(Call o, TCallVideoStatus s)
        {
            if (m_CallVideoStatusChangedDelegate != null)
            {
                m_CallVideoStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// The send and receive video events below have identical parameter types. They are told
        /// apart only by which method the source calls and which field that method reads.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallVideoSendStatusChanged(Call o, TCallVideoSendStatus s)
        {
            if (m_CallVideoSendStatusChangedDelegate != null)
            {
                m_CallVideoSendStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// The parameter is declared as TCallVideoSendStatus even though the event reports receive
        /// status. The type is kept exactly as it is because the delegate type and the
        /// _ICyvotraEvents interface member both have to match this signature.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallVideoReceiveStatusChanged(Call o, TCallVideoSendStatus s)
        {
            // This method reads its own field, not m_CallVideoSendStatusChangedDelegate. A handler
            // for send status therefore never sees receive-status events, even though the argument
            // types match.
            if (m_CallVideoReceiveStatusChangedDelegate != null)
            {
                m_CallVideoReceiveStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// SilentModeStatusChanged, Mute and AutoAway each forward one bool. The sink keeps no
        /// previous value, so a repeated true or false reaches the handler again rather than being
        /// filtered out.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SilentModeStatusChanged(bool o)
        {
            if (m_SilentModeStatusChangedDelegate != null)
            {
                m_SilentModeStatusChangedDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UILanguageChanged(string o)
        {
            if (m_UILanguageChangedDelegate != null)
            {
                m_UILanguageChangedDelegate(o);
            }
        }

        /// <summary>
        /// Forwards only User o. Any decision about the request is left entirely to the handler,
        /// since this method returns nothing to the source.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UserAuthorizationRequestReceived(User o)
        {
            if (m_UserAuthorizationRequestReceivedDelegate != null)
            {
                m_UserAuthorizationRequestReceivedDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Command(Command o)
        {
            if (m_CommandDelegate != null)
            {
                m_CommandDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Reply(Command o)
        {
            if (m_ReplyDelegate != null)
            {
                m_ReplyDelegate(o);
            }
        }

        /// <summary>
        /// Error's int s and string t are passed through without any range or null check. Zero,
        /// negative values or a null string reach the handler as given.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Error(Command o, int s, string t)
        {
            if (m_ErrorDelegate != null)
            {
                m_ErrorDelegate(o, s, t);
            }
        }

        /// <summary>
        /// AttachmentStatus, ConnectionStatus and UserStatus each forward a single enumeration
        /// value. A C# enum can hold any value of its underlying type, so a number outside the
        /// named members would still be passed through unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AttachmentStatus(TAttachmentStatus o)
        {
            if (m_AttachmentStatusDelegate != null)
            {
                m_AttachmentStatusDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConnectionStatus(TConnectionStatus o)
        {
            if (m_ConnectionStatusDelegate != null)
            {
                m_ConnectionStatusDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UserStatus(TUserStatus o)
        {
            if (m_UserStatusDelegate != null)
            {
                m_UserStatusDelegate(o);
            }
        }

        /// <summary>
        /// OnlineStatus pairs the User o with its TOnlineStatus s. UserStatus, by contrast, carries
        /// only a TUserStatus and no User.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnlineStatus(User o, TOnlineStatus s)
        {
            if (m_OnlineStatusDelegate != null)
            {
                m_OnlineStatusDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallStatus(Call o, TCallStatus s)
        {
            if (m_CallStatusDelegate != null)
            {
                m_CallStatusDelegate(o, s);
            }
        }

        /// <summary>
        /// CallHistory carries no arguments, so its handler learns only that the event fired.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallHistory()
        {
            if (m_CallHistoryDelegate != null)
            {
                // The delegate is invoked with an empty argument list, which matches the
                // parameterless interface method above.
                m_CallHistoryDelegate();
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Mute(bool o)
        {
            if (m_MuteDelegate != null)
            {
                m_MuteDelegate(o);
            }
        }

        /// <summary>
        /// MessageStatus passes a ChatMessage object with its status. MessageHistory below passes
        /// only a string, so the two events need handlers of different shapes.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MessageStatus(ChatMessage o, TChatMessageStatus s)
        {
            if (m_MessageStatusDelegate != null)
            {
                m_MessageStatusDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MessageHistory(string o)
        {
            if (m_MessageHistoryDelegate != null)
            {
                m_MessageHistoryDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AutoAway(bool o)
        {
            if (m_AutoAwayDelegate != null)
            {
                m_AutoAwayDelegate(o);
            }
        }

        /// <summary>
        /// CallDtmfReceived forwards string s untouched. The sink does not split, parse or check
        /// its characters.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallDtmfReceived(Call o, string s)
        {
            if (m_CallDtmfReceivedDelegate != null)
            {
                m_CallDtmfReceivedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void VoicemailStatus(Voicemail o, TVoicemailStatus s)
        {
            if (m_VoicemailStatusDelegate != null)
            {
                m_VoicemailStatusDelegate(o, s);
            }
        }

        /// <summary>
        /// The five Application events all pass Application o first but use five separate fields.
        /// ApplicationConnecting adds a UserCollection. ApplicationStreams, ApplicationSending and
        /// ApplicationReceiving add an ApplicationStreamCollection. ApplicationDatagram adds a
        /// single stream and a string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplicationConnecting(Application o, UserCollection s)
        {
            if (m_ApplicationConnectingDelegate != null)
            {
                m_ApplicationConnectingDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplicationStreams(Application o, ApplicationStreamCollection s)
        {
            if (m_ApplicationStreamsDelegate != null)
            {
                m_ApplicationStreamsDelegate(o, s);
            }
        }

        /// <summary>
        /// ApplicationDatagram forwards three arguments, Application o, ApplicationStream s and
        /// string t, in that order.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplicationDatagram(Application o, ApplicationStream s, string t)
        {
            if (m_ApplicationDatagramDelegate != null)
            {
                m_ApplicationDatagramDelegate(o, s, t);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplicationSending(Application o, ApplicationStreamCollection s)
        {
            if (m_ApplicationSendingDelegate != null)
            {
                m_ApplicationSendingDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplicationReceiving(Application o, ApplicationStreamCollection s)
        {
            if (m_ApplicationReceivingDelegate != null)
            {
                m_ApplicationReceivingDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ContactsFocused(string o)
        {
            if (m_ContactsFocusedDelegate != null)
            {
                m_ContactsFocusedDelegate(o);
            }
        }

        /// <summary>
        /// GroupVisible and GroupExpanded share the shape of Group plus bool but go to different
        /// fields. A handler on one is not called for the other.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GroupVisible(Group o, bool s)
        {
            if (m_GroupVisibleDelegate != null)
            {
                m_GroupVisibleDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GroupExpanded(Group o, bool s)
        {
            if (m_GroupExpandedDelegate != null)
            {
                m_GroupExpandedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GroupUsers(Group o, UserCollection s)
        {
            if (m_GroupUsersDelegate != null)
            {
                m_GroupUsersDelegate(o, s);
            }
        }

        /// <summary>
        /// GroupDeleted passes an int o rather than a Group object, unlike GroupVisible,
        /// GroupExpanded and GroupUsers, which all pass Group o.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GroupDeleted(int o)
        {
            if (m_GroupDeletedDelegate != null)
            {
                m_GroupDeletedDelegate(o);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UserMood(User o, string s)
        {
            if (m_UserMoodDelegate != null)
            {
                m_UserMoodDelegate(o, s);
            }
        }

        /// <summary>
        /// The two SMS events pass different objects, SmsMessage and SmsTarget, each with its own
        /// status enumeration, so each needs its own handler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SmsMessageStatusChanged(SmsMessage o, TSmsMessageStatus s)
        {
            if (m_SmsMessageStatusChangedDelegate != null)
            {
                m_SmsMessageStatusChangedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SmsTargetStatusChanged(SmsTarget o, TSmsTargetStatus s)
        {
            if (m_SmsTargetStatusChangedDelegate != null)
            {
                m_SmsTargetStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// CallInputStatusChanged and CallSeenStatusChanged both pass a Call and a bool. They are
        /// kept apart only by their separate fields.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallInputStatusChanged(Call o, bool s)
        {
            if (m_CallInputStatusChangedDelegate != null)
            {
                m_CallInputStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// Forwards int o together with UserCollection s. An empty or null collection goes through
        /// like any other.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AsyncSearchUsersFinished(int o, UserCollection s)
        {
            if (m_AsyncSearchUsersFinishedDelegate != null)
            {
                m_AsyncSearchUsersFinishedDelegate(o, s);
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CallSeenStatusChanged(Call o, bool s)
        {
            if (m_CallSeenStatusChangedDelegate != null)
            {
                m_CallSeenStatusChangedDelegate(o, s);
            }
        }

        /// <summary>
        /// PluginEventClicked takes a single PluginEvent. Its field is also the last one the
        /// constructor clears.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PluginEventClicked(PluginEvent o)
        {
            if (m_PluginEventClickedDelegate != null)
            {
                m_PluginEventClickedDelegate(o);
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. Code
        /// elsewhere can still assign the public fields of an instance it is given.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal _ICyvotraEvents_SinkHelper()
        {
            // Assigning 0 and null here matches the defaults the runtime already gives the fields
            // of a new object. The sink therefore starts with no handlers, and every event method
            // does nothing until a field is assigned.
            m_dwCookie = 0;
            // Each delegate field is cleared on its own line, in the same order as the field
            // declarations.
            m_PluginMenuItemClickedDelegate = null;
            m_WallpaperChangedDelegate = null;
            m_FileTransferStatusChangedDelegate = null;
            m_CallTransferStatusChangedDelegate = null;
            m_ChatMembersChangedDelegate = null;
            m_ChatMemberRoleChangedDelegate = null;
            m_CallVideoStatusChangedDelegate = null;
            m_CallVideoSendStatusChangedDelegate = null;
            m_CallVideoReceiveStatusChangedDelegate = null;
            m_SilentModeStatusChangedDelegate = null;
            m_UILanguageChangedDelegate = null;
            m_UserAuthorizationRequestReceivedDelegate = null;
            m_CommandDelegate = null;
            m_ReplyDelegate = null;
            m_ErrorDelegate = null;
            m_AttachmentStatusDelegate = null;
            m_ConnectionStatusDelegate = null;
            m_UserStatusDelegate = null;
            m_OnlineStatusDelegate = null;
            m_CallStatusDelegate = null;
            m_CallHistoryDelegate = null;
            m_MuteDelegate = null;
            m_MessageStatusDelegate = null;
            m_MessageHistoryDelegate = null;
            m_AutoAwayDelegate = null;
            m_CallDtmfReceivedDelegate = null;
            m_VoicemailStatusDelegate = null;
            m_ApplicationConnectingDelegate = null;
            m_ApplicationStreamsDelegate = null;
            m_ApplicationDatagramDelegate = null;
            m_ApplicationSendingDelegate = null;
            m_ApplicationReceivingDelegate = null;
            m_ContactsFocusedDelegate = null;
            m_GroupVisibleDelegate = null;
            m_GroupExpandedDelegate = null;
            m_GroupUsersDelegate = null;
            m_GroupDeletedDelegate = null;
            m_UserMoodDelegate = null;
            m_SmsMessageStatusChangedDelegate = null;
            m_SmsTargetStatusChangedDelegate = null;
            m_CallInputStatusChangedDelegate = null;
            m_AsyncSearchUsersFinishedDelegate = null;
            m_CallSeenStatusChangedDelegate = null;
            // A delegate field added to the class starts out null by default, whether or not a
            // matching line is added to this list.
            m_PluginEventClickedDelegate = null;
        }
    }
}
