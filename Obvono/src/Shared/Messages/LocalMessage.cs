using Obvono.Messages;
using Obvono.Shared.LocalDb;

namespace Obvono.Shared.Messages
{
    /// <summary>
    /// Type codes of local messages the code names.
    /// </summary>
    public enum EMessageType
    {
        /// <summary>
        /// A user's profile changed; LocalMessage.Data holds the user.
        /// </summary>
        AppUpdateCaches = LocalMessage.SeriaTypeId,
    }

    /// <summary>
    /// A local notice of the type given, with Data for its receivers.
    /// </summary>
    public class LocalMessage : MessageBase
    {
        public const int SeriaTypeId = 10003;

        public LocalMessage()
        {
            MessageType = SeriaTypeId;
        }

        public LocalMessage(int msgType, string notiMsg)
        {
            MessageType = msgType;
            NotiMsg = notiMsg;
        }

        public LocalMessage(int msgType, object data)
        {
            MessageType = msgType;
            Data = data;
        }

        public object Data { get; set; }
    }

    /// <summary>
    /// A toast or alert to show; 10000 = network unavailable, 10001 = forced logout.
    /// </summary>
    public class AlertMessage : MessageBase
    {
        public const int SeriaTypeId = 10000;

        public AlertMessage()
        {
            MessageType = SeriaTypeId;
        }

        public string Content { get; set; }
        public bool ShowLong { get; set; }
    }

    /// <summary>
    /// A row of My-tasks changed and must be reloaded; ChangePosition moves it to the top.
    /// </summary>
    public class NotiyNewTaskMsg : MessageBase
    {
        public const int SeriaTypeId = 10010;

        public NotiyNewTaskMsg()
        {
            MessageType = SeriaTypeId;
        }

        public NotiyNewTaskMsg(string taskId, bool changePosition = false) : this()
        {
            TaskId = taskId;
            ChangePosition = changePosition;
        }

        public string TaskId { get; set; }
        public bool ChangePosition { get; set; }
    }

    /// <summary>
    /// An unread badge changed: 1 = follows/fans, 2 = people centre.
    /// </summary>
    public class OtherOnReadMsgChanged : MessageBase
    {
        public const int SeriaTypeId = 10011;

        public OtherOnReadMsgChanged()
        {
            MessageType = SeriaTypeId;
        }

        public OtherOnReadMsgChanged(int readType) : this()
        {
            ReadType = readType;
        }

        public int ReadType { get; set; }
    }

    /// <summary>
    /// The upload or download of a stored chat line finished with TransState.
    /// </summary>
    public class NotiyChatDoneMsg : MessageBase
    {
        public const int SeriaTypeId = 10012;

        public NotiyChatDoneMsg()
        {
            MessageType = SeriaTypeId;
        }

        public string TaskId { get; set; }
        public long LMsgId { get; set; }
        public TransState TransState { get; set; }
    }
}
