/*
 * Holds a received notice as a SQLite row: the message is stored as JSON text with an integer type
 * code, a read flag and an indexed time. MsgId is assigned by the database on insert. MsgObj is
 * neither stored nor serialized, so after a row is read it stays empty until LoadMsgObj rebuilds
 * it from MsgJson and NoticeMsgType.
 */
using Newtonsoft.Json;
using SQLite;
using Obvono.Core;
using Obvono.Messages;
using Obvono.Shared.Messages;
using ObvoNo.Messages;


namespace Obvono.Shared.LocalDb
{
    /// <summary>
    /// 收到的消息通知缓存类型
    /// </summary>
    public class SysNoticeCache
    {
        /// <summary>
        /// 本地唯一ID
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long MsgId { get; set; }
        /// <summary>
        /// 消息时间
        /// </summary>
        [Indexed(Unique = false)]
        public System.DateTime OnTime { get; set; }
        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead { get; set; }
        /// <summary>
        /// 通知消息类型
        /// </summary>
        public int NoticeMsgType { get; set; }
        /// <summary>
        /// 本地消息序列化的内容
        /// </summary>
        public string MsgJson { get; set; }
        /// <summary>
        /// 从Json反序列化出来的消息对象
        /// </summary>
        [Ignore, JsonIgnore]
        public MessageBase MsgObj { get; set; }

        /// <summary>
        /// Picks the concrete message class from NoticeMsgType and deserializes MsgJson into it,
        /// storing the result in MsgObj.
        /// </summary>
        public void LoadMsgObj()
        {
            // Null or empty JSON returns early and leaves MsgObj as it was.
            if (string.IsNullOrEmpty(MsgJson))
            {
                return;
            }
            // A code with no matching case changes nothing, so MsgObj keeps its prior value, which
            // is null on a row just read. For example, NoticeMsgType 1504 deserializes MsgJson as
            // RoomStateMessage.
            switch (NoticeMsgType)
            {
                case 1500:
                    MsgObj = MsgJson.ToObject<AttentionMessage>(true);
                    break;
                case 1504:
                    MsgObj = MsgJson.ToObject<RoomStateMessage>(true);
                    break;
                case 1505:
                    MsgObj = MsgJson.ToObject<NotifyRoomTimeMessage>(true);
                    break;
                case 1600:
                    // The type is fully qualified so this resolves to the Obvono.Shared.Messages
                    // class among the imported namespaces.
                    MsgObj = MsgJson.ToObject<Obvono.Shared.Messages.NoticeMessage>(true);
                    break;
                case 9000:
                    // This type is also fully qualified to select the Obvono.Shared.Messages
                    // class.
                    MsgObj = MsgJson.ToObject<Obvono.Shared.Messages.AccountChangeMessage>(true);
                    break;
                case 1410:
                    MsgObj = MsgJson.ToObject<NewTaskPushMessage>(true);
                    break;
                case 7007:
                    MsgObj = MsgJson.ToObject<HiMessage>(true);
                    break;
                case 8000:
                    MsgObj = MsgJson.ToObject<NameAuditMessage>(true);
                    break;
            }

        }
    }
}
