/*
 * Gives each chat message class's SeriaTypeId a name, so a stored or pushed type code casts
 * straight to EMsgType, and each value follows its class's constant when that constant changes.
 */
using ObvoNo.Messages;

namespace Obvono.Enums
{
    /// <summary>
    /// Chat line types; each equals the SeriaTypeId of its message class.
    /// </summary>
    public enum EMsgType
    {
        TextNotifySysMsg = SysChatNotifyMessage.SeriaTypeId,
        TextMsg = TextChatMessage.SeriaTypeId,
        PhotoMsg = PhotoChatMessage.SeriaTypeId,
        /// <summary>
        /// Takes FaceChatMessage's id, so 1553 casts to SiliaoTaskMsg.
        /// </summary>
        SiliaoTaskMsg = FaceChatMessage.SeriaTypeId,
        VoiceMsg = VoiceChatMessage.SeriaTypeId,
        VideoMsg = VideoChatMessage.SeriaTypeId,
        GpsShareMsg = GpsShareChatMessage.SeriaTypeId,
        NCardShareMsg = NCardShareChatMessage.SeriaTypeId,
        FinishNotifyMsg = FinishChatMessage.SeriaTypeId,
        /// <summary>
        /// Room types such as EntryRoomMessage's 1501 have no member here, so casting them yields
        /// an unnamed value.
        /// </summary>
        VoteMsg = VoteMessage.SeriaTypeId,
        UserLeaveApplyMsg = UserLeaveApplyMessage.SeriaTypeId,
        KickUserApplyMsg = KickUserApplyMessage.SeriaTypeId,
        CancelApplyTaskMsg = CancelApplyTaskMessage.SeriaTypeId,
        UserLeaveApplyResualtMsg = UserLeaveApplyResualtMessage.SeriaTypeId,
        KickUserApplyResualtMsg = KickUserApplyResualtMessage.SeriaTypeId,
        CancelApplyTaskResualtMsg = CancelApplyTaskResualtMessage.SeriaTypeId,
    }
}
