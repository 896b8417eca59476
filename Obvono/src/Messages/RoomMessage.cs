using System;
using System.Collections.Generic;
using Obvono.Enums;
using Obvono.Messages;
using Obvono.Shared;

namespace ObvoNo.Messages
{
    /// <summary>
    /// A change in a task's waiting room.
    /// </summary>
    public abstract class RoomMessage : MessageBase
    {
        public string TaskId { get; set; }
    }

    public class EntryRoomMessage : RoomMessage
    {
        public const int SeriaTypeId = 1501;
        public EntryRoomMessage() { MessageType = SeriaTypeId; }

        public NearyByUser EntryUser { get; set; }
    }

    public class LeaveRoomMessage : RoomMessage
    {
        public const int SeriaTypeId = 1502;
        public LeaveRoomMessage() { MessageType = SeriaTypeId; }

        public long LeaveUserId { get; set; }
    }

    /// <summary>
    /// The owner selected (or unselected) a helper.
    /// </summary>
    public class RoomSelectMessage : RoomMessage
    {
        public const int SeriaTypeId = 1503;
        public RoomSelectMessage() { MessageType = SeriaTypeId; }

        public long TargetUserId { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// The task's state changed (wait extended, started, cancelled ...); also kept as a notice.
    /// </summary>
    public class RoomStateMessage : RoomMessage
    {
        public const int SeriaTypeId = 1504;
        public RoomStateMessage() { MessageType = SeriaTypeId; }

        public ETaskState ToState { get; set; }
        public DateTime StartTime { get; set; }
        public double RemainTime { get; set; }
        public IList<long> SelectedUsers { get; set; }
    }

    /// <summary>
    /// A member hurries the owner.
    /// </summary>
    public class RemindRoomMessage : RoomMessage
    {
        public const int SeriaTypeId = 1506;
        public RemindRoomMessage() { MessageType = SeriaTypeId; }

        public long RemindUserId { get; set; }
    }

    /// <summary>
    /// The server checked (reviewed) a task.
    /// </summary>
    public class TaskBeCheckMessage : RoomMessage
    {
        public const int SeriaTypeId = 1420;
        public TaskBeCheckMessage() { MessageType = SeriaTypeId; }
    }

    /// <summary>
    /// My task is published and its room is open.
    /// </summary>
    public class NewTaskPubedMessage : MessageBase
    {
        public const int SeriaTypeId = 1400;
        public NewTaskPubedMessage() { MessageType = SeriaTypeId; }

        public TaskRoom TaskRoom { get; set; }
    }

    /// <summary>
    /// A new task nearby is pushed to this user; also kept as a notice.
    /// </summary>
    public class NewTaskPushMessage : MessageBase
    {
        public const int SeriaTypeId = 1410;
        public NewTaskPushMessage() { MessageType = SeriaTypeId; }

        public string TaskId { get; set; }
    }
}
