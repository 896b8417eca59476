using System;
using System.Collections.Generic;
using Obvono.Shared;

namespace ObvoNo.Messages
{
    /// <summary>
    /// A request put to the room's vote (leave, kick, cancel). VoteId is the vote's id on the
    /// server; the stored chat row keeps it as ServerId.
    /// </summary>
    public abstract class ApplyMessage : ChatMessage
    {
        public string VoteId { get; set; }

        /// <summary>
        /// User who asked.
        /// </summary>
        public long Proposer { get; set; }
        public string ApplyReason { get; set; }

        /// <summary>
        /// This user has voted on it.
        /// </summary>
        public bool IsAnswered { get; set; }

        /// <summary>
        /// Votes counted so far.
        /// </summary>
        public int VoteNum { get; set; }

        /// <summary>
        /// The result was forced (or withdrawn) by the proposer rather than reached by vote.
        /// </summary>
        public bool IsFroce { get; set; }

        public VoteResualt VoteResualt { get; set; }
    }

    public class UserLeaveApplyMessage : ApplyMessage
    {
        public const int SeriaTypeId = 1580;
        public UserLeaveApplyMessage() { MessageType = SeriaTypeId; }
    }

    public class KickUserApplyMessage : ApplyMessage
    {
        public const int SeriaTypeId = 1581;
        public KickUserApplyMessage() { MessageType = SeriaTypeId; }

        /// <summary>
        /// User to be kicked out.
        /// </summary>
        public long UserBeKick { get; set; }
    }

    public class CancelApplyTaskMessage : ApplyMessage
    {
        public const int SeriaTypeId = 1582;
        public CancelApplyTaskMessage() { MessageType = SeriaTypeId; }
    }

    /// <summary>
    /// The outcome of a vote (forced, withdrawn or decided), for the apply with the same VoteId.
    /// </summary>
    public abstract class VoteResualtMessage : ChatMessage
    {
        public string VoteId { get; set; }
        public VoteResualt VoteResualt { get; set; }
        public bool IsFroce { get; set; }
    }

    public class UserLeaveApplyResualtMessage : VoteResualtMessage
    {
        public const int SeriaTypeId = 1590;
        public UserLeaveApplyResualtMessage() { MessageType = SeriaTypeId; }

        public long LeaveUser { get; set; }

        /// <summary>
        /// The leaving cancels the task.
        /// </summary>
        public bool CauseTaskCancel { get; set; }
    }

    public class KickUserApplyResualtMessage : VoteResualtMessage
    {
        public const int SeriaTypeId = 1591;
        public KickUserApplyResualtMessage() { MessageType = SeriaTypeId; }

        public long KitoutUser { get; set; }
        public bool CauseTaskCancel { get; set; }
    }

    public class CancelApplyTaskResualtMessage : VoteResualtMessage
    {
        public const int SeriaTypeId = 1592;
        public CancelApplyTaskResualtMessage() { MessageType = SeriaTypeId; }
    }

    /// <summary>
    /// A member's vote on the apply with the same VoteId.
    /// </summary>
    public class VoteMessage : ChatMessage
    {
        public const int SeriaTypeId = 1570;
        public VoteMessage() { MessageType = SeriaTypeId; }

        public string VoteId { get; set; }
    }

    /// <summary>
    /// The task is finished; carries the settlement.
    /// </summary>
    public class FinishChatMessage : ChatMessage, ITaskSettleInfo
    {
        public const int SeriaTypeId = 1563;
        public FinishChatMessage() { MessageType = SeriaTypeId; }

        public string MasterName { get; set; }
        public string MasterHeadImg { get; set; }
        public int TotalAmount { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime FinishTime { get; set; }
        public IList<UserSettleInfo> AllocationRet { get; set; }
        public int ServiceAmount { get; set; }
    }
}
