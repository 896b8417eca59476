/*
 * Turns a local broadcast into a typed message object and publishes it to the in-process
 * LocalMsgCenter. OnReceive reads an integer type id and one or two serialized strings from the
 * intent's extras. It picks the concrete message class whose SeriaTypeId equals that id and
 * deserializes the string with ToObject. A background task then attaches the chat record to chat
 * messages and calls SendMsg, where registered receivers such as XmTcpTxService.ReceiveMsg pick it
 * up.
 */
using Android.Content;
using Android.App;

using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Messages;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using ObvoNo.Messages;

namespace com.solredex.androidservice
{
    /// <summary>
    /// Receives only the "com.solredex.localmsg.send" action. Exported = false keeps other apps
    /// from delivering to it.
    /// </summary>
    [IntentFilter(new string[] { "com.solredex.localmsg.send" })]
    [BroadcastReceiver(Name = "com.solredex.localmsgreceiver", Exported = false)]
    public class XmLocalMsgReceiver : BroadcastReceiver
    {

        /** 
		 * 接收外部广播  
		 */  
        public override void OnReceive(Context context, Intent intent)
        {
            // A missing "MsgType" extra reads as 0. Any id that matches no case below leaves msg
            // null, and then nothing is published.
            int msgType =intent.GetIntExtra("MsgType",0);
            // "Msg" holds the serialized message body. "Chat" is read for every broadcast but is
            // used only when the message turns out to be a ChatMessage.
            var msgStr = intent.GetStringExtra("Msg");
            var chatRec = intent.GetStringExtra("Chat");
            MessageBase msg = null;
            // Each case deserializes into the concrete class, so later `is ChatMessage` or `is
            // RoomMessage` checks and typed casts see the real type. A new message type needs a
            // case here; to raise a notification it also needs its id in
            // XmTcpTxService.RegisterMsg.
            switch (msgType)
            {
                case AttentionMessage.SeriaTypeId:
                    msg = msgStr.ToObject<AttentionMessage>();
                    break;
                case NoticeMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NoticeMessage>();
                    break;
                case HiMessage.SeriaTypeId:
                    msg = msgStr.ToObject<HiMessage>();
                    break;
                case NotifyRoomTimeMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NotifyRoomTimeMessage>();
                    break;
                case NameAuditMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NameAuditMessage>();
                    break;
                case AccountChangeMessage.SeriaTypeId:
                    msg = msgStr.ToObject<AccountChangeMessage>();
                    break;
                case NewTaskPushMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NewTaskPushMessage>();
                    break;
                case TaskBeCheckMessage.SeriaTypeId:
                    msg = msgStr.ToObject<TaskBeCheckMessage>();
                    break;
                case NewTaskPubedMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NewTaskPubedMessage>();
                    break;
                case EntryRoomMessage.SeriaTypeId:
                    msg = msgStr.ToObject<EntryRoomMessage>();
                    break;
                case LeaveRoomMessage.SeriaTypeId:
                    msg = msgStr.ToObject<LeaveRoomMessage>();
                    break;
                case RoomSelectMessage.SeriaTypeId:
                    msg = msgStr.ToObject<RoomSelectMessage>();
                    break;
                case RoomStateMessage.SeriaTypeId:
                    msg = msgStr.ToObject<RoomStateMessage>();
                    break;
                case RemindRoomMessage.SeriaTypeId:
                    msg = msgStr.ToObject<RemindRoomMessage>();
                    break;
                case SysChatNotifyMessage.SeriaTypeId:
                    msg = msgStr.ToObject<SysChatNotifyMessage>();
                    break;
                case TextChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<TextChatMessage>();
                    break;
                case PhotoChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<PhotoChatMessage>();
                    break;
                case VoiceChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<VoiceChatMessage>();
                    break;
                case FaceChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<FaceChatMessage>();
                    break;
                case VideoChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<VideoChatMessage>();
                    break;
                case GpsShareChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<GpsShareChatMessage>();
                    break;
                case NCardShareChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<NCardShareChatMessage>();
                    break;
                case FinishChatMessage.SeriaTypeId:
                    msg = msgStr.ToObject<FinishChatMessage>();
                    break;
                case UserLeaveApplyMessage.SeriaTypeId:
                    msg = msgStr.ToObject<UserLeaveApplyMessage>();
                    break;
                case KickUserApplyMessage.SeriaTypeId:
                    msg = msgStr.ToObject<KickUserApplyMessage>();
                    break;
                case CancelApplyTaskMessage.SeriaTypeId:
                    msg = msgStr.ToObject<CancelApplyTaskMessage>();
                    break;
                case UserLeaveApplyResualtMessage.SeriaTypeId:
                    msg = msgStr.ToObject<UserLeaveApplyResualtMessage>();
                    break;
                case KickUserApplyResualtMessage.SeriaTypeId:
                    // This type alone logs its arrival, and it does so before deserializing, so
                    // the log entry appears even if ToObject then fails.
                    ComponentManager.Logger.Info("ProcessKickUserApplyResualtMessage", "1");
                    msg = msgStr.ToObject<KickUserApplyResualtMessage>();
                    break;
                case CancelApplyTaskResualtMessage.SeriaTypeId:
                    msg = msgStr.ToObject<CancelApplyTaskResualtMessage>();
                    break;
                case VoteMessage.SeriaTypeId:
                    msg = msgStr.ToObject<VoteMessage>();
                    break;
            }
            // Publishing runs on a thread-pool task, so OnReceive returns before SendMsg finishes.
            // Receivers therefore run off the broadcast thread.
            Task.Run(() =>
            {
                if (msg != null)
                {
                    // Chat messages get their local record from the "Chat" extra. The record then
                    // points back at the message, so the two objects reference each other.
                    if (msg is ChatMessage)
                    {
                        var chatMsg = msg as ChatMessage;
                        chatMsg.LocalMsgRecord = chatRec.ToObject<ChatMsgRecord>();
                        chatMsg.LocalMsgRecord.ChatMsg = chatMsg;
                    }

                    // Runs only for non-null messages. Receivers registered with LocalMsgCenter
                    // for this type id get it from here.
                    LocalMsgCenter.Instance.SendMsg(msg);
                }
            });
        }
    }
}
