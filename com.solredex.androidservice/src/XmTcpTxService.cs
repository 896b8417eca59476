/*
 * A started (unbound) Android service that keeps the XmMessageClient connection alive and turns
 * incoming messages into status-bar notifications. OnCreate prepares shared state:
 * ComponentManager, the client, a LocalMsgCenter registration and a PendingIntent that restarts
 * this service with KeepAlive. OnStart dispatches the "cmd" extra. Most paths re-arm an
 * AlarmManager wakeup 180000 ms (3 minutes) ahead using that PendingIntent, so each KeepAlive
 * schedules the next one. ReceiveMsg picks a title and text per message type, and NotifyMsg posts
 * them under the single id NotifyID, so a new notification replaces the previous one.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;

using System.Runtime;

using Obvono.Shared;
using Obvono.Shared.Messages;
using Android.Text;
using Obvono.Shared.Business;
using Obvono.Shared.LocalDb;
using Obvono.AndroidDriver;
using System.Threading.Tasks;
using Obvono.Core;
using ObvoNo.Messages;

namespace com.solredex.androidservice
{
    [Service(Name = "com.solredex.txservice",Label ="小芒通讯服务")]
    public class XmTcpTxService : Service, IMsgReceiver
    {
        /// <summary>
        /// Serves both as the notification id and as the request code of the notification's content
        /// PendingIntent.
        /// </summary>
        public const int NotifyID = 7007;
        /// <summary>Older name of a start command, kept for callers that pass it as the "cmd" extra.</summary>
        public enum TcpCommand { ReconnectServer = XmStartCmd.ForceReConnection }
        /// <summary>
        /// Read from preferences on every access. NotifyMsg passes it alongside each notification
        /// setting it reads.
        /// </summary>
        public long LoginXmUserId
        {
            get
            {
                return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId");
            }
        }

        /// <summary>
        /// Registration handle returned by RegistMsgReceiver. Guid.Empty means this instance is not
        /// registered, and OnDestroy uses it to unregister.
        /// </summary>
        Guid msgRedID;
        NotificationManager notiManager;

        /// <summary>
        /// Every Cancel and Set below uses this same PendingIntent. AlarmManager matches alarms by
        /// intent, so a Set replaces the single pending keep-alive alarm instead of adding another.
        /// </summary>
        PendingIntent keepAliveIntent;
        public override void OnCreate()
        {
            base.OnCreate();
            // Runs first because the preference reads and the client setup below go through
            // ComponentManager.
            ComponentManager.InitContext(this.ApplicationContext);
            var refereeV = ComponentManager.PreferenceProviderInstance().GetString("RefereeKey");
            if (refereeV != null)
            {
                var referee = refereeV.ToObject<ServiceReferees>();
            }
            // The IsInited check means a recreated service does not initialize the process-wide
            // client a second time.
            if (!XmMessageClient.Instance.IsInited)
            {
                XmMessageClient.Instance.Init(string.Format("ws://msg-api.example:{0}", 5555));
            }

            // Guards against registering this instance twice.
            if (msgRedID == Guid.Empty)
            {
                msgRedID = RegisterMsg();
            }

            notiManager = NotificationManager.FromContext(this);
            // An explicit intent back to this service. When the alarm fires, the service is
            // started and OnStart sees cmd KeepAlive.
            var jobIntent = new Intent(this.ApplicationContext, typeof(XmTcpTxService));
            jobIntent.AddFlags(ActivityFlags.BroughtToFront);
            jobIntent.PutExtra("cmd", (int)XmStartCmd.KeepAlive);//KeepAlive

            // Request code 8008 with UpdateCurrent yields the same PendingIntent on each OnCreate,
            // with its extras refreshed.
            keepAliveIntent = PendingIntent.GetService(this, 8008, jobIntent, PendingIntentFlags.UpdateCurrent);
        }

        private Guid RegisterMsg()
        {
            // These type ids are passed, together with this service as the receiver, to
            // RegistMsgReceiver. Messages carrying them are then delivered to ReceiveMsg.
            var msgList = new List<int>()
            {
                NewTaskPubedMessage.SeriaTypeId, EntryRoomMessage.SeriaTypeId, LeaveRoomMessage.SeriaTypeId,RoomSelectMessage.SeriaTypeId,
                RoomStateMessage.SeriaTypeId,RemindRoomMessage.SeriaTypeId,SysChatNotifyMessage.SeriaTypeId,
                TextChatMessage.SeriaTypeId,VoiceChatMessage.SeriaTypeId,VideoChatMessage.SeriaTypeId,FaceChatMessage.SeriaTypeId,
                GpsShareChatMessage.SeriaTypeId,PhotoChatMessage.SeriaTypeId,NCardShareChatMessage.SeriaTypeId,
                CancelApplyTaskMessage.SeriaTypeId,CancelApplyTaskResualtMessage.SeriaTypeId,KickUserApplyMessage.SeriaTypeId,
                KickUserApplyResualtMessage.SeriaTypeId,UserLeaveApplyMessage.SeriaTypeId,UserLeaveApplyResualtMessage.SeriaTypeId,
                VoteMessage.SeriaTypeId, FinishChatMessage.SeriaTypeId,AttentionMessage.SeriaTypeId,
                NameAuditMessage.SeriaTypeId,NoticeMessage.SeriaTypeId,NotifyRoomTimeMessage.SeriaTypeId,NotifyID,
                AccountChangeMessage.SeriaTypeId,NewTaskPushMessage.SeriaTypeId
            };
            // The returned Guid is what OnDestroy later hands to RemoveReceiver.
            return LocalMsgCenter.Instance.RegistMsgReceiver(this, msgList.ToArray());
        }

        #region 生命周期相关
        /// <summary>
        /// Returns null, so clients cannot bind. The service is driven only through StartService
        /// and the "cmd" extra.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        /// <summary>
        /// A null intent or a missing or 0 "cmd" extra falls back to CheckAndConnection. Other
        /// values are cast without checking, so an undefined value such as 9 is only logged and
        /// matches no case.
        /// </summary>
        public override void OnStart(Intent intent, int startId)
        {
            base.OnStart(intent, startId);
            var cmd2 = 0;
            XmStartCmd cmd = XmStartCmd.CheckAndConnection;
            if (intent != null)
            {
                cmd2 = intent.GetIntExtra("cmd", 0);
            }
            if (cmd2 == 0)
            {
                cmd = XmStartCmd.CheckAndConnection;
            }
            else
            {
                cmd = (XmStartCmd)cmd2;
            }
            ComponentManager.Logger.Info("OnStart", cmd.ToString());
            switch (cmd)
            {
                // Stops the keep-alive loop by cancelling the alarm. It also clears all of this
                // app's notifications and logs the client out.
                case XmStartCmd.CloseConnection://关闭连接，结束service
                    notiManager.CancelAll();
                    AlarmManager man = AlarmManager.FromContext(this);
                    man.Cancel(keepAliveIntent);
                    XmMessageClient.Instance.ClientLogout();
                    GC.Collect();
                    break;
                // Acts only when saved login info exists and the client wants to stay connected.
                // If the client is disconnected, it re-arms the alarm and reconnects. If connected
                // but idle longer than 180000 ms, it re-arms and sends a keep-alive. Otherwise it
                // leaves the existing alarm untouched.
                case XmStartCmd.CheckAndConnection://检查，联网，登陆，数据校正
                    var lastLoginInfo = ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo");
                    if (!string.IsNullOrEmpty(lastLoginInfo) && XmMessageClient.Instance.KeepConnection)
                    {
                        if (!XmMessageClient.Instance.IsConnected)
                        {
                            AlarmManager man2 = AlarmManager.FromContext(this);
                            man2.Cancel(keepAliveIntent);
                            // ElapsedRealtime keeps counting during sleep, and the Wakeup alarm
                            // type wakes the device. The 180000 ms delay matches the idle
                            // threshold above.
                            var milliseconds2 = SystemClock.ElapsedRealtime() + 180000;
                            man2.Set(AlarmType.ElapsedRealtimeWakeup, milliseconds2, keepAliveIntent);
                            XmMessageClient.Instance.ConnectorAndLogin();
                        }
                        else if ((DateTime.UtcNow - XmMessageClient.Instance.LastActiveTime).TotalMilliseconds > 180000)
                        {
                            AlarmManager man2 = AlarmManager.FromContext(this);
                            man2.Cancel(keepAliveIntent);
                            var milliseconds2 = SystemClock.ElapsedRealtime() + 180000;
                            man2.Set(AlarmType.ElapsedRealtimeWakeup, milliseconds2, keepAliveIntent);
                            XmMessageClient.Instance.SendKeepAlive();
                        }
                    }
                    break;
                case XmStartCmd.ForceReConnection://强制重连
                    // LastConTime of MinValue means no connection has been made yet. Otherwise a
                    // request within 3000 ms of the last connect is dropped; for example, boot and
                    // connectivity broadcasts arriving 1 s apart reconnect only once.
                    if (XmMessageClient.Instance.LastConTime != DateTime.MinValue)
                    {
                        if ((DateTime.UtcNow - XmMessageClient.Instance.LastConTime).TotalMilliseconds < 3000)
                        {
                            break;//3秒内的重连无效
                        }
                    }
                    AlarmManager man3 = AlarmManager.FromContext(this);
                    // The alarm is cancelled before the login check, so when there is no saved
                    // login or KeepConnection is false, the keep-alive loop ends here.
                    man3.Cancel(keepAliveIntent);
                    var lastLoginInfo3 = ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo");
                    if (!string.IsNullOrEmpty(lastLoginInfo3) && XmMessageClient.Instance.KeepConnection)
                    {
                        var milliseconds3 = SystemClock.ElapsedRealtime() + 180000;
                        man3.Set(AlarmType.ElapsedRealtimeWakeup, milliseconds3, keepAliveIntent);
                        XmMessageClient.Instance.ConnectorAndLogin();
                    }
                    break;
                case XmStartCmd.KeepAlive://无操作保活
                    // Re-arms the next alarm before sending a keep-alive or reconnecting, so the
                    // loop continues even if that call fails. When KeepConnection is false, the
                    // alarm is cancelled and the loop stops.
                    if (XmMessageClient.Instance.KeepConnection)
                    {
                        AlarmManager man1 = AlarmManager.FromContext(this);
                        man1.Cancel(keepAliveIntent);
                        var milliseconds = SystemClock.ElapsedRealtime() + 180000;
                        man1.Set(AlarmType.ElapsedRealtimeWakeup, milliseconds, keepAliveIntent);
                        if (XmMessageClient.Instance.IsConnected)
                        {
                            XmMessageClient.Instance.SendKeepAlive();
                        }
                        else
                        {
                            XmMessageClient.Instance.ConnectorAndLogin();
                        }
                    }
                    else
                    {
                        AlarmManager man2 = AlarmManager.FromContext(this);
                        man2.Cancel(keepAliveIntent);
                    }
                    break;
            }
        }
        #endregion
        public int Priority { get { return 10; } }
        /// <summary>
        /// Raises a notification only if no earlier receiver has marked the message handled. It
        /// then always sets Handled, increments HandLevel and returns null.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            string notiTitle = "新消息";
            if (!msgIntent.Handled)
            {
                switch (msgIntent.Msg.MessageType)
                {
                    case AttentionMessage.SeriaTypeId:
                        var msg2 = msgIntent.Msg as AttentionMessage;
                        NotifyMsg("新关注", msg2.NotiMsg, msg2.MessageType);
                        break;
                    case NewTaskPushMessage.SeriaTypeId:
                        var msg1 = msgIntent.Msg as NewTaskPushMessage;
                        NotifyMsg("帮小忙", msg1.NotiMsg, msg1.MessageType, msg1.TaskId.ToString());
                        break;
                    // System chat notices raise no notification but are still marked handled
                    // below.
                    case SysChatNotifyMessage.SeriaTypeId:
                        break;
                    case TextChatMessage.SeriaTypeId:
                        // Text chats show their Content rather than NotiMsg and pass the TaskId as
                        // the notification's MsgData.
                        var msgChat =  msgIntent.Msg as TextChatMessage;
                        NotifyMsg(notiTitle, msgChat.Content, msgChat.MessageType, msgChat.TaskId.ToString());
                        break;
                    case NoticeMessage.SeriaTypeId:
                        NotifyMsg("小芒提醒", msgIntent.Msg.NotiMsg, msgIntent.Msg.MessageType);
                        break;
                    // Chat and room messages pass their TaskId as MsgData. Any other registered
                    // type opens the main screen with only its MsgType.
                    default:
                        if (msgIntent.Msg is ChatMessage)
                        {
                            var msgChat2 = msgIntent.Msg as ChatMessage;
                            NotifyMsg(notiTitle, msgIntent.Msg.NotiMsg, msgIntent.Msg.MessageType, msgChat2.TaskId.ToString());
                        }
                        else if (msgIntent.Msg is RoomMessage)
                        {
                            var msgChat2 = msgIntent.Msg as RoomMessage;
                            NotifyMsg(notiTitle, msgIntent.Msg.NotiMsg, msgIntent.Msg.MessageType, msgChat2.TaskId.ToString());
                        }
                        else
                        {
                            NotifyMsg(notiTitle, msgIntent.Msg.NotiMsg, msgIntent.Msg.MessageType);
                        }
                        break;
                }
            }
            msgIntent.Handled = true;
            msgIntent.HandLevel++;
            return null;
        }

        /// <summary>
        /// Static, so it is shared by every instance in the process. NotifyMsg uses it to spot
        /// notifications that arrive in quick succession.
        /// </summary>
        static DateTime lastNoticeTime = DateTime.MinValue;
        private void NotifyMsg(string title, string msgContent, int MsgType, string msgData = null)
        {
            // The three switches are read fresh on each call, so a change in settings applies to
            // the next notification.
            var notify = ComponentManager.PreferenceProviderInstance().GetBool("NotifyMsg", LoginXmUserId);
            var voice = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithVoice", LoginXmUserId);
            var shock = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithShake", LoginXmUserId);
            var onlySahke = false;//_130需求设置的
            // A notification within 1000 ms of the previous one sets onlySahke, which silences
            // both sound and vibration. For example, messages 400 ms apart give a silent second
            // notification. The very first call is never silenced.
            if (lastNoticeTime == DateTime.MinValue)
            {
                onlySahke = false;
            }
            else if ((DateTime.UtcNow - lastNoticeTime).TotalMilliseconds < 1000)
            {
                onlySahke = true;
            }
            else
            {
                onlySahke = false;
            }
            // Updated before the notify check, so calls that post nothing still reset the 1000 ms
            // window.
            lastNoticeTime = DateTime.UtcNow;

            // A notification is built only when the "NotifyMsg" preference reads false.
            if (!notify)
            {
                if (msgContent == null)
                    msgContent = "";
                // Null content becomes an empty string before HTML parsing, so message text may
                // carry HTML markup.
                ISpanned msg = Html.FromHtml(msgContent);
                Notification notification = new Notification.Builder(this)
                    .SetContentTitle(title)
                    .SetContentText(msg)
                    .SetSmallIcon(Resource.Drawable.push)
                    .Build();
                notification.Flags |= NotificationFlags.AutoCancel;
                notification.LargeIcon = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.push);
                // Sound and vibration are each added only when their "Dont..." preference is false
                // and the call was not silenced. Otherwise the field is explicitly cleared.
                if (!voice && !onlySahke)
                {
                    notification.Defaults |= NotificationDefaults.Sound;
                }
                else
                {
                    notification.Sound = null;
                }
                if (!shock && !onlySahke)
                {
                    notification.Defaults |= NotificationDefaults.Vibrate;//震动问题
                }
                else
                {
                    notification.Vibrate = null;
                }


                // An implicit action intent opening the main app, carrying MsgType and, for
                // task-related messages, MsgData.
                var newChatIntent = new Intent("com.solredex.androidmain.startmain");
                newChatIntent.PutExtra("MsgType", MsgType);
                if (msgData != null)
                    newChatIntent.PutExtra("MsgData", msgData);
                // With a fixed request code and UpdateCurrent, every notification shares one
                // PendingIntent whose extras are overwritten by the latest message.
                notification.ContentIntent = PendingIntent.GetActivity(this, NotifyID,
                        newChatIntent, PendingIntentFlags.UpdateCurrent);

                // The fixed id means each new notification replaces the one before it, so only the
                // latest message is shown.
                notiManager.Notify(NotifyID, notification);
            }
        }

        public override void OnDestroy()
        {
            // Unregisters only if OnCreate registered, so LocalMsgCenter keeps no reference to the
            // destroyed service.
            if (msgRedID != Guid.Empty)
            {
                LocalMsgCenter.Instance.RemoveReceiver(msgRedID);
            }

            base.OnDestroy();
        }
    }
}
