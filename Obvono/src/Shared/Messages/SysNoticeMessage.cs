using Obvono.Enums;
using Obvono.Messages;

namespace Obvono.Shared.Messages
{
    /// <summary>
    /// A system notice (kept in SysNoticeCache).
    /// </summary>
    public class NoticeMessage : MessageBase
    {
        public const int SeriaTypeId = 1600;
        public NoticeMessage() { MessageType = SeriaTypeId; }

        public string Title { get; set; }
    }

    /// <summary>
    /// The balance changed.
    /// </summary>
    public class AccountChangeMessage : MessageBase
    {
        public const int SeriaTypeId = 9000;
        public AccountChangeMessage() { MessageType = SeriaTypeId; }

        public string Title { get; set; }
    }

    /// <summary>
    /// FromUser followed this user.
    /// </summary>
    public class AttentionMessage : MessageBase
    {
        public const int SeriaTypeId = 1500;
        public AttentionMessage() { MessageType = SeriaTypeId; }

        public long FromUser { get; set; }
    }

    /// <summary>
    /// A task room's waiting time is running out.
    /// </summary>
    public class NotifyRoomTimeMessage : MessageBase
    {
        public const int SeriaTypeId = 1505;
        public NotifyRoomTimeMessage() { MessageType = SeriaTypeId; }

        public string TaskId { get; set; }
    }

    /// <summary>
    /// FromUser says hi.
    /// </summary>
    public class HiMessage : MessageBase
    {
        public const int SeriaTypeId = 7007;
        public HiMessage() { MessageType = SeriaTypeId; }

        public long FromUser { get; set; }
        public ESex Sex { get; set; }
    }

    /// <summary>
    /// Result of the real-name audit.
    /// </summary>
    public class NameAuditMessage : MessageBase
    {
        public const int SeriaTypeId = 8000;
        public NameAuditMessage() { MessageType = SeriaTypeId; }
    }
}
