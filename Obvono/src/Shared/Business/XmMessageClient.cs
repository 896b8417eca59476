using System;
using System.Collections.Generic;
using WebSocket4Net;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Messages;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using Obvono.TcpMessage;
using ObvoNo.Messages;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// The app's push client. Each pushed message becomes its message class; chat lines and
    /// notices are stored in the logged-in user's ObvonoDb; then the message goes out as the
    /// "com.solredex.localmsg.send" broadcast, which com.solredex.androidservice's
    /// XmLocalMsgReceiver posts to LocalMsgCenter.
    /// </summary>
    public class XmMessageClient : WebSocketConnector
    {
        private static readonly Lazy<XmMessageClient> _instance = new Lazy<XmMessageClient>(() => new XmMessageClient());
        public static XmMessageClient Instance { get { return _instance.Value; } }

        private XmMessageClient()
        {
        }

        /// <summary>
        /// url is the push host; OBVONO_SERVER, when set, stands in for it (WebServiceManager.HostOf).
        /// </summary>
        public void Init(string url)
        {
            InitClient(WebSocketVersion.Rfc6455, WebServiceManager.HostOf(url));
        }

        private static readonly Dictionary<int, Type> MessageTypes = new Dictionary<int, Type>
        {
            { AttentionMessage.SeriaTypeId, typeof(AttentionMessage) },
            { NoticeMessage.SeriaTypeId, typeof(NoticeMessage) },
            { HiMessage.SeriaTypeId, typeof(HiMessage) },
            { NotifyRoomTimeMessage.SeriaTypeId, typeof(NotifyRoomTimeMessage) },
            { NameAuditMessage.SeriaTypeId, typeof(NameAuditMessage) },
            { AccountChangeMessage.SeriaTypeId, typeof(AccountChangeMessage) },
            { NewTaskPushMessage.SeriaTypeId, typeof(NewTaskPushMessage) },
            { TaskBeCheckMessage.SeriaTypeId, typeof(TaskBeCheckMessage) },
            { NewTaskPubedMessage.SeriaTypeId, typeof(NewTaskPubedMessage) },
            { EntryRoomMessage.SeriaTypeId, typeof(EntryRoomMessage) },
            { LeaveRoomMessage.SeriaTypeId, typeof(LeaveRoomMessage) },
            { RoomSelectMessage.SeriaTypeId, typeof(RoomSelectMessage) },
            { RoomStateMessage.SeriaTypeId, typeof(RoomStateMessage) },
            { RemindRoomMessage.SeriaTypeId, typeof(RemindRoomMessage) },
            { SysChatNotifyMessage.SeriaTypeId, typeof(SysChatNotifyMessage) },
            { TextChatMessage.SeriaTypeId, typeof(TextChatMessage) },
            { PhotoChatMessage.SeriaTypeId, typeof(PhotoChatMessage) },
            { VoiceChatMessage.SeriaTypeId, typeof(VoiceChatMessage) },
            { FaceChatMessage.SeriaTypeId, typeof(FaceChatMessage) },
            { VideoChatMessage.SeriaTypeId, typeof(VideoChatMessage) },
            { GpsShareChatMessage.SeriaTypeId, typeof(GpsShareChatMessage) },
            { NCardShareChatMessage.SeriaTypeId, typeof(NCardShareChatMessage) },
            { FinishChatMessage.SeriaTypeId, typeof(FinishChatMessage) },
            { UserLeaveApplyMessage.SeriaTypeId, typeof(UserLeaveApplyMessage) },
            { KickUserApplyMessage.SeriaTypeId, typeof(KickUserApplyMessage) },
            { CancelApplyTaskMessage.SeriaTypeId, typeof(CancelApplyTaskMessage) },
            { UserLeaveApplyResualtMessage.SeriaTypeId, typeof(UserLeaveApplyResualtMessage) },
            { KickUserApplyResualtMessage.SeriaTypeId, typeof(KickUserApplyResualtMessage) },
            { CancelApplyTaskResualtMessage.SeriaTypeId, typeof(CancelApplyTaskResualtMessage) },
            { VoteMessage.SeriaTypeId, typeof(VoteMessage) },
        };

        /// <summary>
        /// The notices SysNoticeCache keeps.
        /// </summary>
        private static readonly HashSet<int> SysNoticeTypes = new HashSet<int>
        {
            AttentionMessage.SeriaTypeId, RoomStateMessage.SeriaTypeId, NotifyRoomTimeMessage.SeriaTypeId,
            NoticeMessage.SeriaTypeId, AccountChangeMessage.SeriaTypeId, NewTaskPushMessage.SeriaTypeId,
            HiMessage.SeriaTypeId, NameAuditMessage.SeriaTypeId,
        };

        /// <summary>
        /// cmd is the message type (or CommandSet.LOGIN_SESSIONEXPIRED); message is the message's
        /// JSON. Types this app does not know are dropped.
        /// </summary>
        protected override void ProcessMessage(int cmd, string message)
        {
            if (cmd == (int)CommandSet.LOGIN_SESSIONEXPIRED)
            {
                WebServiceManager.Instance.UserManageServiceApi.LogOut("登录已过期,请重新登录", false);
                return;
            }
            Type type;
            if (!MessageTypes.TryGetValue(cmd, out type))
            {
                return;
            }
            var msg = message.ToObject(type) as MessageBase;
            if (msg == null)
            {
                return;
            }
            var userId = LoginXmUserId;
            var db = ComponentManager.ObvonoDbInstance(userId);
            string chatRec = null;
            var chatMsg = msg as ChatMessage;
            if (db != null && chatMsg != null)
            {
                // Received media is fetched first (the photo at the list's 240 size); a failed fetch is
                // stored as Error, which the chat row offers to fetch again.
                var media = ComponentManager.MediaResProvider();
                var fetched = chatMsg is PhotoChatMessage ? media.DownloadPhoto((chatMsg as PhotoChatMessage).Url, chatMsg.TaskId, 240).GetAwaiter().GetResult()
                    : chatMsg is VoiceChatMessage ? media.DownloadVoice((chatMsg as VoiceChatMessage).Url, chatMsg.TaskId).GetAwaiter().GetResult() : true;
                var record = db.InsertReceiveChatMsg(chatMsg.TaskId, chatMsg, fetched ? TransState.Done : TransState.Error, false, ServerIdOf(chatMsg)).GetAwaiter().GetResult();
                db.UpdateTaskMsg(chatMsg.TaskId, SummaryOf(chatMsg), chatMsg.FromUser, DateTime.UtcNow).GetAwaiter().GetResult();
                ComponentManager.PreferenceProviderInstance().UpadteTaskMsgCount(chatMsg.TaskId, 1, userId);
                chatRec = record.ToJson();
            }
            else if (db != null && SysNoticeTypes.Contains(cmd))
            {
                db.InsertReceiveSysMsg(msg).GetAwaiter().GetResult();
                // "-1" is the system conversation's row in My-tasks.
                LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg("-1", true));
            }
            // Pushed room changes are written into the local task record the rooms and the chat read.
            var roomState = msg as RoomStateMessage;
            if (db != null && roomState != null)
            {
                db.UpdateTaskState(roomState.TaskId, (int)roomState.ToState);
                if (roomState.SelectedUsers != null)
                {
                    db.UpdateTaskSelectUsers(roomState.TaskId, roomState.SelectedUsers);
                }
            }
            else if (db != null && msg is EntryRoomMessage)
            {
                db.AddLocalTaskUser((msg as EntryRoomMessage).TaskId, (msg as EntryRoomMessage).EntryUser);
            }
            else if (db != null && msg is LeaveRoomMessage)
            {
                db.RemoveLocalTaskUser((msg as LeaveRoomMessage).TaskId, (msg as LeaveRoomMessage).LeaveUserId);
            }
            ComponentManager.SendBroadCastMsg(cmd, message, chatRec);
        }

        /// <summary>
        /// Votes and their applies are stored under the vote's id.
        /// </summary>
        private static string ServerIdOf(ChatMessage msg)
        {
            if (msg is ApplyMessage) return (msg as ApplyMessage).VoteId;
            if (msg is VoteResualtMessage) return (msg as VoteResualtMessage).VoteId;
            if (msg is VoteMessage) return (msg as VoteMessage).VoteId;
            return null;
        }

        /// <summary>
        /// The task row's latest-message text, as ChatService writes it for sent lines.
        /// </summary>
        private static string SummaryOf(ChatMessage msg)
        {
            if (msg is TextChatMessage) return (msg as TextChatMessage).Content;
            if (msg is PhotoChatMessage) return "[图片]";
            if (msg is VoiceChatMessage) return "[语音]";
            if (msg is GpsShareChatMessage) return "[位置分享]";
            return msg.NotiMsg;
        }
    }
}
