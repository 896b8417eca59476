using ObvoNo.Messages;
using Obvono.Shared.Messages;

namespace com.solredex
{
    /// <summary>
    /// Message types msg_fragment registers for. Each equals the SeriaTypeId of the message class
    /// it stands for, so LocalMsgCenter delivers those messages here. The system-notice names
    /// carry the type of the notice they refresh row 0 for.
    /// </summary>
    public enum MessageTypeConst
    {
        NotiyNewTaskMsg = Obvono.Shared.Messages.NotiyNewTaskMsg.SeriaTypeId,
        NewVersionNotification = NoticeMessage.SeriaTypeId,
        SetUserLevel = AttentionMessage.SeriaTypeId,
        GoExchangeReword = AccountChangeMessage.SeriaTypeId,
        ClearXianJin = 9001,
        YanZhengUserId = NameAuditMessage.SeriaTypeId,
        RoomJoin_Msg_Id = NotifyRoomTimeMessage.SeriaTypeId,
        ShowServerUserReponse = HiMessage.SeriaTypeId,
        NewTaskPubed = NewTaskPubedMessage.SeriaTypeId,
        EntryRoomMsg = EntryRoomMessage.SeriaTypeId,
        LeaveRoomMsg = LeaveRoomMessage.SeriaTypeId,
        RoomSelectMsg = RoomSelectMessage.SeriaTypeId,
        RoomStateMsg = RoomStateMessage.SeriaTypeId,
        RemindRoomMsg = RemindRoomMessage.SeriaTypeId,
        NewTaskMsg = NewTaskPushMessage.SeriaTypeId,
        TextChatMsg = TextChatMessage.SeriaTypeId,
        VoiceChatMsg = VoiceChatMessage.SeriaTypeId,
        EmotionChatMsg = FaceChatMessage.SeriaTypeId,
        VideoChatMsg = VideoChatMessage.SeriaTypeId,
        GpsShareChatMsg = GpsShareChatMessage.SeriaTypeId,
        PhotoChatMsg = PhotoChatMessage.SeriaTypeId,
        SystemChatMsg = SysChatNotifyMessage.SeriaTypeId,
        CancelApplyTaskMsg = CancelApplyTaskMessage.SeriaTypeId,
        CancelApplyTaskResualtMsg = CancelApplyTaskResualtMessage.SeriaTypeId,
        KickUserApplyMsg = KickUserApplyMessage.SeriaTypeId,
        KickUserApplyResualtMsg = KickUserApplyResualtMessage.SeriaTypeId,
        UserLeaveApplyMsg = UserLeaveApplyMessage.SeriaTypeId,
        UserLeaveApplyResualtMsg = UserLeaveApplyResualtMessage.SeriaTypeId,
        VoteMsg = VoteMessage.SeriaTypeId,
        TaskCompleteMsg = FinishChatMessage.SeriaTypeId,
        LocalMessageId = (int)EMessageType.AppUpdateCaches,
    }

    /// <summary>
    /// Room message types the room screens register for; QUIT_APP is the forced-logout alert.
    /// </summary>
    public enum XmMessageType
    {
        ENTRY_ROOM = EntryRoomMessage.SeriaTypeId,
        LEAVE_ROOM = LeaveRoomMessage.SeriaTypeId,
        ROOM_SELECT_CHANGE = RoomSelectMessage.SeriaTypeId,
        ROOM_STATE_CHANGE = RoomStateMessage.SeriaTypeId,
        REMIND_ROOM = RemindRoomMessage.SeriaTypeId,
        QUIT_APP = 10001,
    }

    /// <summary>
    /// Local message types sent by the app itself.
    /// </summary>
    public static class MsgTypeEnum
    {
        /// <summary>
        /// A newer version exists; Data is whether it is compatible (Activity_Base_Act listens).
        /// </summary>
        public const int NewVersionMsg = 10002;
    }

    /// <summary>
    /// Chat line types as MyChatAdapter switches on them (ChatMsgRecord.MsgType).
    /// </summary>
    public enum MessageType
    {
        SysChatNotify = SysChatNotifyMessage.SeriaTypeId,
        TextChat = TextChatMessage.SeriaTypeId,
        PhotoChat = PhotoChatMessage.SeriaTypeId,
        VoiceChat = VoiceChatMessage.SeriaTypeId,
        GpsShareChat = GpsShareChatMessage.SeriaTypeId,
        FinishChat = FinishChatMessage.SeriaTypeId,
        UserLeaveApply = UserLeaveApplyMessage.SeriaTypeId,
        KickUserApply = KickUserApplyMessage.SeriaTypeId,
        CancelApply = CancelApplyTaskMessage.SeriaTypeId,
        VoteMessage = ObvoNo.Messages.VoteMessage.SeriaTypeId,
        Notify_CancelSucc = UserLeaveApplyResualtMessage.SeriaTypeId,
        Notify_KickSucc = KickUserApplyResualtMessage.SeriaTypeId,
        Notify_Agree = CancelApplyTaskResualtMessage.SeriaTypeId,
    }
}
