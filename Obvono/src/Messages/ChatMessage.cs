using System;
using Newtonsoft.Json;
using Obvono.Messages;
using Obvono.Shared.LocalDb;

namespace ObvoNo.Messages
{
    /// <summary>
    /// A line in a task room's chat. Stored per task in ChatMsgRecord (MsgType = MessageType).
    /// </summary>
    public abstract class ChatMessage : MessageBase
    {
        /// <summary>
        /// Sender's user id.
        /// </summary>
        public long FromUser { get; set; }

        public string TaskId { get; set; }

        /// <summary>
        /// Owner (publisher) of the task.
        /// </summary>
        public long TaskUserId { get; set; }

        public DateTime SendTime { get; set; }

        /// <summary>
        /// Written by the system rather than by a member.
        /// </summary>
        public bool IsSys { get; set; }

        /// <summary>
        /// Back-link to the stored row; not part of the message's JSON.
        /// </summary>
        [JsonIgnore]
        public ChatMsgRecord LocalMsgRecord { get; set; }
    }

    /// <summary>
    /// System line inside a chat, e.g. the room's welcome message.
    /// </summary>
    public class SysChatNotifyMessage : ChatMessage
    {
        public const int SeriaTypeId = 1550;
        public SysChatNotifyMessage() { MessageType = SeriaTypeId; }
    }

    public class TextChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1551;
        public TextChatMessage() { MessageType = SeriaTypeId; }

        public string Content { get; set; }
    }

    public class PhotoChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1552;
        public PhotoChatMessage() { MessageType = SeriaTypeId; }

        /// <summary>
        /// Remote object key of the picture.
        /// </summary>
        public string Url { get; set; }
        public string LocalPath { get; set; }
        public string FileName { get; set; }
    }

    public class FaceChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1553;
        public FaceChatMessage() { MessageType = SeriaTypeId; }
    }

    public class VoiceChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1554;
        public VoiceChatMessage() { MessageType = SeriaTypeId; }

        /// <summary>
        /// Remote object key of the recording.
        /// </summary>
        public string Url { get; set; }
        public string LocalPath { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Length in seconds.
        /// </summary>
        public double TSeconds { get; set; }
    }

    public class VideoChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1555;
        public VideoChatMessage() { MessageType = SeriaTypeId; }
    }

    public class GpsShareChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1556;
        public GpsShareChatMessage() { MessageType = SeriaTypeId; }

        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class NCardShareChatMessage : ChatMessage
    {
        public const int SeriaTypeId = 1557;
        public NCardShareChatMessage() { MessageType = SeriaTypeId; }
    }
}
