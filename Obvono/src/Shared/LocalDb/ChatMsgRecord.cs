/*
 * Defines the row types of a local SQLite cache: activity caches, chat messages, task records and
 * task members. Object graphs and lists cannot live in columns. They are marked [Ignore], and
 * their data is kept as JSON strings that Load methods turn back into objects after a row is read.
 * Because ignored properties stay empty on a freshly read row, callers must run LoadChatMsg,
 * LoadSelectedUsers or LoadPraisedHistory before using ChatMsg, SelectedUsers or PraisedHistory.
 * The reverse direction is not automatic either: changing a list does not update its JSON column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using Obvono.Enums;
using Obvono.Core;
using ObvoNo.Messages;

namespace Obvono.Shared.LocalDb
{
    /// <summary>
    /// ActivityName is the primary key, so each name holds at most one cached JSON value together
    /// with the time it was cached.
    /// </summary>
    public class ActivityCache
    {
        [PrimaryKey]
        public string ActivityName { set; get; }
        public DateTime LastCacheTime { set; get; }
        public string ValueJson { set; get; }
    }

    public class ChatMsgRecord
    {
        /// <summary>
        /// SQLite assigns MsgId on insert, so a new record's value is only meaningful after it has
        /// been stored.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long MsgId { set; get; }

        /// <summary>
        /// TaskId and OnTime get non-unique indexes because many messages share a task, and
        /// messages are looked up by task and time.
        /// </summary>
        [Indexed(Unique = false)]
        public string TaskId { set; get; }
        public string ServerId { set; get; }
        public long UserId { set; get; }
        [Indexed(Unique = false)]
        public DateTime OnTime { set; get; }

        /// <summary>
        /// 消息状态
        /// </summary>
        public TransState TransState { set; get; }

        /// <summary>
        /// 消息方向
        /// </summary>
        public bool ReceiveOrSend { set; get; }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { set; get; }

        /// <summary>
        /// 已读时间
        /// </summary>
        public DateTime ReadTime { set; get; }

        /// <summary>
        /// 消息类型
        /// </summary>
        public int MsgType { set; get; }

        /// <summary>
        /// JSON of the message body. Its concrete type is chosen from MsgType inside LoadChatMsg.
        /// </summary>
        public string MsgData { set; get; }

        /// <summary>
        /// ChatMsg is kept out of both the table and JSON output. LoadChatMsg makes the message
        /// point back to this record, so the two objects refer to each other.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public ChatMessage ChatMsg { set; get; }

        public void LoadChatMsg() {

            // Deserialization happens only while ChatMsg is null, so repeated calls reuse the same
            // object. A MsgType with no matching case leaves ChatMsg null.
            if (this.ChatMsg == null) {
                switch ((EMsgType)MsgType)
                {
                    case EMsgType.TextNotifySysMsg:
                        ChatMsg = this.MsgData.ToObject<SysChatNotifyMessage>();
                        break;
                    case EMsgType.TextMsg:
                        ChatMsg = this.MsgData.ToObject<TextChatMessage>();
                        break;
                    case EMsgType.PhotoMsg:
                        ChatMsg = this.MsgData.ToObject<PhotoChatMessage>();
                        break;
                    case EMsgType.VoiceMsg:
                        ChatMsg = this.MsgData.ToObject<VoiceChatMessage>();
                        break;
                    case EMsgType.VideoMsg:
                        ChatMsg = this.MsgData.ToObject<VideoChatMessage>();
                        break;
                    case EMsgType.SiliaoTaskMsg:
                        ChatMsg = this.MsgData.ToObject<FaceChatMessage>();
                        break;
                    case EMsgType.GpsShareMsg:
                        ChatMsg = this.MsgData.ToObject<GpsShareChatMessage>();
                        break;
                    case EMsgType.NCardShareMsg:
                        ChatMsg = this.MsgData.ToObject<NCardShareChatMessage>();
                        break;
                    case EMsgType.UserLeaveApplyMsg:
                        ChatMsg = this.MsgData.ToObject<UserLeaveApplyMessage>();
                        break;
                    case EMsgType.UserLeaveApplyResualtMsg:
                        ChatMsg = this.MsgData.ToObject<UserLeaveApplyResualtMessage>();
                        break;
                    case EMsgType.KickUserApplyMsg:
                        ChatMsg = this.MsgData.ToObject<KickUserApplyMessage>();
                        break;
                    case EMsgType.KickUserApplyResualtMsg:
                        ChatMsg = this.MsgData.ToObject<KickUserApplyResualtMessage>();
                        break;
                    case EMsgType.CancelApplyTaskMsg:
                        ChatMsg = this.MsgData.ToObject<CancelApplyTaskMessage>();
                        break;
                    case EMsgType.CancelApplyTaskResualtMsg:
                        ChatMsg = this.MsgData.ToObject<CancelApplyTaskResualtMessage>();
                        break;
                    case EMsgType.VoteMsg:
                        ChatMsg = this.MsgData.ToObject<VoteMessage>();
                        break;
                    case EMsgType.FinishNotifyMsg:
                        ChatMsg = this.MsgData.ToObject<FinishChatMessage>();
                        break;
                }
            }

            //将本地消息作为其成员
            if (ChatMsg != null) {
                // The back-link is set even when ChatMsg was assigned before this call, so the
                // message can always reach its stored row.
                ChatMsg.LocalMsgRecord = this;
            }
        }
    }
    public class MyTaskRecord
    {
        /// <summary>
        /// TaskId is the primary key, giving one cached row per task.
        /// </summary>
        [PrimaryKey]
        public string TaskId { set; get; }

        
        public long ObvoNoId { set; get; }
        public string ClassifyStr { set; get; }

        public int HelperNum { get; set; }

        private string _latestNickName;


        public double RemainTime { get; set; }
        /// <summary>
        /// NickName and HeadImg are derived from Master and are not stored. They return an empty
        /// string until Master is assigned.
        /// </summary>
        [Ignore]
        public string NickName { get {
                if (Master != null)
                {
                    return Master.NickName;
                }
                return string.Empty;
            } }

        [Ignore]
        public string HeadImg
        {
            get
            {
                if (Master != null)
                {
                    return Master.HeadImg;
                }
                return string.Empty;
            }
        }

        [Ignore]
        public NearyByUser Master { set; get; }
        [Ignore]
        public IList<NearyByUser> Users { set; get; }

        [Ignore]
        public IList<long> SelectedUsers { set; get; }
        /// <summary>
        /// Stored form of SelectedUsers. Assigning SelectedUsers does not rewrite this JSON, so it
        /// must be updated before the row is saved.
        /// </summary>
        public string SelectedUserJson { set; get; }
        [Ignore]
        public IList<long> PraisedHistory { set; get; }
        public string PraisedHistoryJson { set; get; }
        public bool Started { get; set; }

        public ETaskState TaskState { set; get; }

        public bool IsLeavel { set; get; }

        public DateTime StartTime { set; get; }

        public int Hits { get; set; }

        [Indexed(Unique = false)]
        public DateTime LastTime { set; get; }
        /// <summary>
        /// The name is resolved in this order: a zero LastestUserId gives an empty string;
        /// otherwise a cached name wins, then the cached user, then a search of Users. Since this
        /// property is public with a getter and setter and has no [Ignore], it is also a stored
        /// column, and reading a row fills _latestNickName through the setter.
        /// </summary>
        public string LatestNickName { get{
                // For example, with LastestUserId 0 the getter returns an empty string even after
                // a name was set.
                if (LastestUserId == 0)
                {
                    return string.Empty;
                }
                if (!string.IsNullOrEmpty(_latestNickName))
                {
                    return _latestNickName;
                }
                if (_lastestUser != null)
                {
                    _latestNickName = _lastestUser.NickName;
                    return _latestNickName;
                }

                // The long ObvoNoId is compared with the int LastestUserId. A found user is
                // cached, so later changes to Users do not change a name already resolved.
                if (_lastestUser == null && Users != null)
                {
                    _lastestUser = Users.FirstOrDefault(o=>o.ObvoNoId == this.LastestUserId);
                    if (_lastestUser != null)
                    {
                        _latestNickName = _lastestUser.NickName;
                        return _latestNickName;
                    }
                }

                return string.Empty;
            }
            set {
                _latestNickName = value;
            }
        }
        
        public void LoadSelectedUsers()
        {
            // Null or empty JSON yields an empty list rather than null, so callers can enumerate
            // the result without a null check.
            if (string.IsNullOrEmpty(SelectedUserJson))
            {
                SelectedUsers = new List<long>();
                return;
            }
            SelectedUsers = SelectedUserJson.ToObject<List<long>>();
        }

        public void LoadPraisedHistory()
        {
            if (string.IsNullOrEmpty(PraisedHistoryJson))
            {
                PraisedHistory =new List<long>();
                return;
            }
            PraisedHistory = PraisedHistoryJson.ToObject<List<long>>();
        }

        /// <summary>
        /// The list and Master references are copied, not cloned, so the TaskRoom and this record
        /// share them. The HelperNum int is cast straight to the enum with no range check.
        /// </summary>
        public TaskRoom ToTaskRoom() {
            return new TaskRoom() { 
                Master = Master,
                Users = Users,
                TaskId = TaskId,
                TaskState = TaskState,
                StartTime = StartTime,
                SelectedUsers = SelectedUsers,
                ClassifyStr = ClassifyStr,
                RemainTime = RemainTime,
                HelperNum = (Obvono.Enums.HelperNum)HelperNum,
                PraisedHistory = PraisedHistory,
                Started = Started,
                Hits = Hits
            };
        }
        /// <summary>
        /// Caches the user matched to LastestUserId, which LatestNickName uses to avoid searching
        /// Users again.
        /// </summary>
        private NearyByUser _lastestUser { get; set; }

        public int LastestUserId { get; set; }
        public string LatestMsg { get; set; }
    }

    /// <summary>
    /// 任务群成员缓存表
    /// </summary>
    public class LocalTaskUser
    {
        /// <summary>
        /// 自增id
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public long Id { set; get; }

        /// <summary>
        /// 任务id
        /// </summary>
        [Indexed(Unique = false)]
        public string TaskId { set; get; }

        /// <summary>
        /// 成员号
        /// </summary>
        [Indexed(Unique = false)]
        public long XmUserId { set; get; }

        /// <summary>
        /// 是群主吗
        /// </summary>
        [Indexed(Unique = false)]
        public bool IsMaster { get; set; }

        /// <summary>
        /// 用户json
        /// </summary>
        public string UserJson { set; get; }
    }
}
