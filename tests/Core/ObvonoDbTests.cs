/*
 * Writes chat lines and notices into one user's SQLite database and reads them back through
 * ObvonoDb's own queries. Each test instance picks a random user id, stores it as the logged-in id
 * in preferences, and then opens that user's database. The first test stores a received text and a
 * system notice, lists both, and clears the notices. The second stores several vote applications
 * to check which one counts as still unanswered.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using ObvoNo.Messages;
using Xunit;

namespace Obvono.Tests.Core
{
    /// <summary>
    /// The per-user SQLite file (ObvonoDb) as Obvono opens it, in the device stand-in's data folder.
    /// It shares the app's login and open database, so it runs with the device tests, not beside them.
    /// </summary>
    [Collection("Device")]
    public class ObvonoDbTests
    {
        /// <summary>
        /// Ids run from 800000000 to 800999999, so two test instances are unlikely to open the same
        /// per-user file.
        /// </summary>
        readonly long _userId = 800000000 + new Random().Next(1000000);
        readonly ObvonoDb _db;

        public ObvonoDbTests()
        {
            AppHost.Boot();
            // The logged-in id is stored before the database for that same id is opened.
            ComponentManager.PreferenceProviderInstance().SaveInt64("LoginXmUserId", _userId, 0);
            _db = ComponentManager.ObvonoDbInstance(_userId);
        }

        [Fact]
        public async Task A_received_chat_line_and_a_notice_are_stored_and_listed_back()
        {
            // Opening the database has created the per-user file at the path the device-info
            // provider gives for this id.
            Assert.True(System.IO.File.Exists(ComponentManager.DeviceInfoProviderInstance().UserDbFilePath(_userId)));
            var text = new TextChatMessage { TaskId = "t1", FromUser = 42, TaskUserId = 7, Content = "到了吗?" };
            // A received line is stored as unread with ReceiveOrSend true, and the sender's
            // FromUser becomes the record's UserId, as the assertions below check.
            await _db.InsertReceiveChatMsg("t1", text, TransState.Done, false, null);
            await _db.InsertReceiveSysMsg(new NoticeMessage { Title = "系统", NotiMsg = "欢迎" });

            var lines = await _db.MyTaskMsgRecords("t1", 20);
            var line = Assert.Single(lines);
            Assert.True(line.ReceiveOrSend);
            Assert.False(line.IsRead);
            Assert.Equal(42, line.UserId);
            Assert.Equal(TextChatMessage.SeriaTypeId, line.MsgType);
            Assert.Equal("到了吗?", Assert.IsType<TextChatMessage>(line.ChatMsg).Content);
            // The record and its message point at each other: the message's LocalMsgRecord is the
            // very record the list returned.
            Assert.Same(line, line.ChatMsg.LocalMsgRecord);

            var notice = Assert.Single(await _db.MySysMessageList(20));
            Assert.Equal(NoticeMessage.SeriaTypeId, notice.NoticeMsgType);
            var back = Assert.IsType<NoticeMessage>(notice.MsgObj);
            Assert.Equal(new[] { "系统", "欢迎" }, new[] { back.Title, back.NotiMsg });
            // Storing a notice also writes the LastSysMessage preference for this user.
            Assert.False(string.IsNullOrEmpty(ComponentManager.PreferenceProviderInstance().GetString("LastSysMessage", _userId)));

            await _db.ClearMySysMessage();
            Assert.Empty(await _db.MySysMessageList(20));
        }

        [Fact]
        public async Task Only_my_apply_still_voting_counts_as_unanswered()
        {
            var open = new KickUserApplyMessage { TaskId = "t2", VoteId = "v1", UserBeKick = 9, ApplyReason = "不来了" };
            var decided = new KickUserApplyMessage { TaskId = "t2", VoteId = "v2", UserBeKick = 10, VoteResualt = VoteResualt.Yes };
            var othersApply = new KickUserApplyMessage { TaskId = "t2", VoteId = "v3", UserBeKick = 11 };
            // The VoteId is passed as the last argument, alongside the message.
            await _db.InsertSendChatMsg("t2", open, TransState.Done, true, open.VoteId);
            await _db.InsertSendChatMsg("t2", decided, TransState.Done, true, decided.VoteId);
            await _db.InsertReceiveChatMsg("t2", othersApply, TransState.Done, false, othersApply.VoteId);
            await _db.InsertSendChatMsg("t2", new TextChatMessage { TaskId = "t2", Content = "x" }, TransState.Done);

            // Only v1 counts. v2 already has a VoteResualt, v3 was received and so is not mine,
            // and the text line has another type id.
            var found = await _db.GetUnAnswerApplyMessage<KickUserApplyMessage>("t2", KickUserApplyMessage.SeriaTypeId);

            var one = Assert.Single(found);
            // A sent message's record carries the logged-in user's id, which is _userId here.
            Assert.Equal(new object[] { "v1", 9L, "不来了", _userId }, new object[] { one.VoteId, one.UserBeKick, one.ApplyReason, one.LocalMsgRecord.UserId });
            // Asking with another application type id finds nothing, even though votes exist in
            // the task.
            Assert.Empty(await _db.GetUnAnswerApplyMessage<UserLeaveApplyMessage>("t2", UserLeaveApplyMessage.SeriaTypeId));
        }
    }
}
