/*
 * Drives the chat-room screens, messages and the push client against the host server, with one
 * user on the device and every other user acting through the server. Publish and Join use the
 * app's own task service to create a task and enter its room, while Api posts as any user straight
 * to the server's HTTP API on a fresh session. Online signs in the device's user and forces the
 * push service to reconnect until the hub shows that user online with nothing pending. Tests
 * therefore call Online last, so the screens act as that user. Each test first calls Start, which
 * boots the host, resets the device and logs the push client out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;
using com.solredex;
using com.solredex.androidservice;
using Resource = com.solredex.Resource;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Enums;
using Obvono.Server;
using Obvono.Shared;
using Obvono.Shared.Business;
using Obvono.Shared.LocalDb;
using Obvono.TransModel;
using Obvono.TcpMessage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;
using static Obvono.Tests.Jobs.Screen;

namespace Obvono.Tests.Jobs
{
    /// <summary>Rooms, chat, votes, finishing, messages tab, image viewer, background service.</summary>
    [Collection("Device")]
    public class RoomChatTests
    {
        readonly ITestOutputHelper output;
        /// <summary>
        /// Kept so tests can write screen dumps to the xUnit output.
        /// </summary>
        public RoomChatTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>Row <paramref name="row"/> of a list or gallery on the current screen.</summary>
        static View Row(int listId, int row)
        {
            // The wait's result is not asserted: if the list never gets enough children,
            // GetChildAt is still called, and Android returns null for an index past the end.
            Device.WaitFor(() => Device.Run(() => Device.Current.FindViewById<ViewGroup>(listId).ChildCount > row));
            return Device.Run(() => Device.Current.FindViewById<ViewGroup>(listId).GetChildAt(row));
        }

        /// <summary>
        /// Same check as a dump match, but the failure message names the missing text before the
        /// dump.
        /// </summary>
        static void See(string text) { Assert.True(Device.WaitFor(() => Device.Dump().Contains(text)), "no " + text + " in\n" + Device.Dump()); }

        /// <summary>A task published by a new owner through Obvono's HelpTaskService, as activity_helpme_new does.</summary>
        static string Publish(string phone, int amount = 1000, HelperNum num = HelperNum.Single)
        {
            // Substring(7) of an 11-digit phone keeps its last four digits: "13820003001" gives
            // the owner the name "主3001", which tests later look for in room titles.
            var owner = AppHost.SignIn(phone, "主" + phone.Substring(7));
            // The balance equals the task amount, so the payment type used below can cover the
            // reward.
            AppHost.State.GiveBalance(owner.Id, amount);
            var info = new HelpTaskAddInfo
            {
                Description = new List<HelpSegment> { new HelpSegment { SegType = HelpSegment.Text, Content = "帮我取快递" } },
                ClassifyStr = "跑腿", TaskTime = "1h", Amount = amount, HelperNum = num, PayType = PayType.ObvoNo,
                Location = new Location2D(121.4737, 31.2304)
            };
            // The task's mark location is set to the same point as its location.
            info.TaskMarkLocation = info.Location;
            var service = BusinessManager.HelpTaskServiceInstance();
            // AddHelpTaskSucess needs the TaskId from the server's answer, so the two calls must
            // run in this order.
            var rst = service.AddHelpTask(info).GetAwaiter().GetResult();
            Assert.True(rst.Successed, rst.ErrorMessage);
            service.AddHelpTaskSucess(rst.TaskId, info);
            // It stores the owner's My-task record in the background: let it finish before the login changes.
            Assert.True(Device.WaitFor(() => ComponentManager.ObvonoDbInstance(owner.Id).GetMyTaskRecord(rst.TaskId) != null));
            return rst.TaskId;
        }

        /// <summary>A new helper joins the room through HelpTaskService, as task_detail does.</summary>
        static SUser Join(string phone, string taskId)
        {
            // The helper's nickname is "帮" plus the phone's last four digits, for example "帮3002".
            var user = AppHost.SignIn(phone, "帮" + phone.Substring(7));
            var service = BusinessManager.HelpTaskServiceInstance();
            // TryEnterRoom takes the full task info, so the info is fetched first.
            var detail = service.GetTaskFullInfo(taskId).GetAwaiter().GetResult();
            Assert.True(service.TryEnterRoom(detail).GetAwaiter().GetResult().Successed);
            return user;
        }

        /// <summary>Signs in and brings up the push link as the login screen does (XmTcpTxService, reconnect).</summary>
        static SUser Online(string phone)
        {
            var me = AppHost.SignIn(phone);
            // Each attempt sends ForceReConnection to the push service, then waits up to 4 s for
            // the hub to show the user online with no pending pushes; attempts repeat for up to 20
            // s. The failure message reports the hub and client state.
            Assert.True(Device.WaitFor(() =>
            {
                var start = new Intent(Android.App.Application.Context, typeof(XmTcpTxService));
                start.PutExtra("cmd", (int)XmStartCmd.ForceReConnection);
                Android.App.Application.Context.StartService(start);
                return Device.WaitFor(() => AppHost.State.Hub.IsOnline(me.Id) && AppHost.State.Hub.PendingCount(me.Id) == 0, 4000);
            }, 20000), "push link of " + phone + ": online " + AppHost.State.Hub.IsOnline(me.Id) + ", pending " + AppHost.State.Hub.PendingCount(me.Id) + ", connected " + XmMessageClient.Instance.IsConnected + ", keep " + XmMessageClient.Instance.KeepConnection);
            return me;
        }

        /// <summary>Another user's call straight to the server's HTTP API (their own phone, not this device).</summary>
        static JObject Api(long userId, string api, object body)
        {
            // Bare names get the HelpTask/ prefix, so "SelectUser" posts to
            // /Api/HelpTask/SelectUser, while "UserManage/AttentionFor" is posted as given.
            if (!api.Contains("/")) api = "HelpTask/" + api;
            string sid;
            // The session is opened for userId under the state lock, and its id is sent in the
            // "sid" header.
            lock (AppHost.State.Sync)
                sid = AppHost.State.NewSession(userId);
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Add("sid", sid);
                // The body is the anonymous object serialized as JSON, and the call blocks until
                // the reply text has been read.
                var text = http.PostAsync(AppHost.Server.Url + "/Api/" + api, new StringContent(JsonConvert.SerializeObject(body)))
                    .Result.Content.ReadAsStringAsync().Result;
                var j = JObject.Parse(text);
                // Every call must report Successed; the whole reply is returned, so callers can
                // read fields under Data such as VoteId.
                Assert.True(j.Value<bool>("Successed"), api + ": " + text);
                return j;
            }
        }

        /// <summary>A started task: owner (phone) and helpers (phone+1, phone+2, …) selected; returns the task id.</summary>
        static string Running(long phone, int helpers = 1, int amount = 1000)
        {
            // More than one helper makes the task multi-helper.
            var taskId = Publish(phone.ToString(), amount, helpers > 1 ? HelperNum.Multi : HelperNum.Single);
            var owner = AppHost.State.FindByPhone(phone.ToString());
            for (int i = 1; i <= helpers; i++)
                Api(owner.Id, "SelectUser", new { taskId, userId = Join((phone + i).ToString(), taskId).Id });
            // The task is started only after all the selections.
            Api(owner.Id, "StartTask", new { taskId });
            return taskId;
        }

        /// <summary>
        /// Yields the view itself first, then its descendants depth first, in child order.
        /// </summary>
        static IEnumerable<View> Tree(View v)
        {
            yield return v;
            var g = v as ViewGroup;
            for (int i = 0; g != null && i < g.ChildCount; i++)
                foreach (var c in Tree(g.GetChildAt(i)))
                    yield return c;
        }

        /// <summary>The view with this id in the last chat row showing the text.</summary>
        static View ChatRow(string text, int id)
        {
            View found = null;
            // found is assigned inside the wait, so the row from the last lookup is the one used.
            // The row is the last one that has a view with this id and a TextView containing the
            // text; a null Text counts as empty.
            Assert.True(Device.WaitFor(() => (found = Device.Run(() =>
            {
                var list = Device.Current.FindViewById<ViewGroup>(Resource.Id.lv_chat);
                return Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i))
                    .LastOrDefault(r => r.FindViewById<View>(id) != null && Tree(r).OfType<TextView>().Any(t => (t.Text ?? "").Contains(text)));
            })) != null), "no chat row " + text + " in\n" + Device.Dump());
            return Device.Run(() => found.FindViewById<View>(id));
        }

        /// <summary>A view in the popup on top of the screen.</summary>
        static View InPopup(int id)
        {
            // Returns null when the top dialog is not a PopupWindow or has no such view, which
            // keeps the wait polling.
            Func<View> find = () => Device.Run(() => (Device.TopDialog as PopupWindow)?.ContentView?.FindViewById<View>(id));
            Assert.True(Device.WaitFor(() => find() != null), "no such view in a popup on\n" + Device.Dump());
            return find();
        }

        static void Start()
        {
            AppHost.Boot();
            Device.Reset();
            // Logging the push client out keeps the previous test's link from carrying over into
            // this test.
            XmMessageClient.Instance.ClientLogout();
        }

        [Fact]
        public void Owner_selects_a_helper_and_starts_the_task_in_activity_room()
        {
            Start();
            var taskId = Publish("13820003001");
            var helper = Join("13820003002", taskId);
            Join("13820003003", taskId);
            // The owner signs in last, so the room screen is driven as the owner.
            var owner = Online("13820003001");

            Device.Start(typeof(activity_room), new Intent().PutExtra("taskid", taskId));
            See("帮3002");
            See("帮3003");
            // Only gallery rows 1 and 2 are searched for the helper named "帮3002"; row 0 is
            // skipped.
            var row = Enumerable.Range(1, 2).Select(i => Row(Resource.Id.gallery, i))
                .First(r => Device.Run(() => r.FindViewById<TextView>(Resource.Id.tvnickname).Text) == "帮3002");
            Tap(Device.Run(() => row.FindViewById<View>(Resource.Id.btnchosehime)));
            // Choosing the helper is checked on the server before the screen goes on.
            Assert.True(Device.WaitFor(() => AppHost.State.Tasks[taskId].Selected.Contains(helper.Id)));
            Tap(View<Button>(Resource.Id.btnextend));
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("等待时间已延长")));
            // One tap on extend counts as exactly one extension.
            Assert.Equal(1, AppHost.State.Tasks[taskId].ExtendTimes);
            Tap(View<Button>(Resource.Id.btnstart));
            Assert.True(Device.WaitFor(() => Device.Current is activity_chat
                && View<TextView>(Resource.Id.tvTitle).Text == "主3001/跑腿/单人"));
            Assert.Equal(ETaskState.Running, AppHost.State.Tasks[taskId].State);
            // Only the selected helper becomes a task user; the other helper who joined is left
            // out.
            Assert.Equal(new[] { helper.Id }, AppHost.State.Tasks[taskId].Users);
            output.WriteLine(Device.Dump());
            Assert.Equal(ViewStates.Visible, View<View>(Resource.Id.linearLayoutChat).Visibility);
            // The chat input is shown and the closed-chat panel is hidden, so the chat is open for
            // sending.
            Assert.Equal(ViewStates.Gone, View<View>(Resource.Id.layoutchatClosed).Visibility);
        }
    
        /// <summary>A list hands a row made for one message back for another, as on scrolling: the row shows the new one.</summary>
        [Fact]
        public void Chat_rows_handed_back_for_another_kind_of_message_show_that_message()
        {
            Start();
            Device.Start(typeof(Activity_Base_Act));
            // Writes a 240x180 JPEG to the cache path for "a.jpg" in task "rows", so the first
            // photo row can show a bitmap.
            var photo = ComponentManager.MediaResProvider().TaskPhotoCacheFile("a.jpg", "rows", 240);
            using (var bitmap = Android.Graphics.Bitmap.CreateBitmap(240, 180, Android.Graphics.Bitmap.Config.Argb8888))
            using (var file = System.IO.File.Create(photo))
                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, file);
            // Every row belongs to task "rows", and UserId 2 matches the single nearby user's
            // ObvoNoId, so rows can resolve a sender name.
            Func<bool, ObvoNo.Messages.ChatMessage, TransState, ChatMsgRecord> row = (received, m, state) =>
            {
                m.TaskId = "rows";
                m.TaskUserId = 1;
                return new ChatMsgRecord { MsgType = m.MessageType, ReceiveOrSend = received, UserId = 2, ChatMsg = m, TransState = state, OnTime = DateTime.UtcNow };
            };
            // The first set: a received photo, a received vote and a sent vote.
            var rows = new List<ChatMsgRecord>
            {
                row(true, new ObvoNo.Messages.PhotoChatMessage { Url = "a.jpg" }, TransState.Done),
                row(true, new ObvoNo.Messages.VoteMessage { NotiMsg = "同意离开" }, TransState.Done),
                row(false, new ObvoNo.Messages.VoteMessage { NotiMsg = "我也同意" }, TransState.Done),
            };
            MyChatAdapter adapter = null;
            Device.Run(() =>
            {
                adapter = new MyChatAdapter(Device.Current, new List<NearyByUser> { new NearyByUser { ObvoNoId = 2, NickName = "帮手" } }, rows);
                Device.Current.SetContentView(new ListView(Device.Current) { Adapter = adapter });
            });
            // The cached photo appears as a bitmap before the rows are swapped.
            See("image bitmap");
            Device.Run(() =>
            {
                // Each position gets a different kind of message; the new photo has no cached file
                // and is still in transfer.
                rows[0] = row(true, new ObvoNo.Messages.PhotoChatMessage { Url = "b.jpg" }, TransState.Transing);
                rows[1] = row(true, new ObvoNo.Messages.TextChatMessage { Content = "收到" }, TransState.Done);
                rows[2] = row(false, new ObvoNo.Messages.TextChatMessage { Content = "马上到" }, TransState.Done);
                adapter.NotifyDataSetChanged();
            });
            See("马上到");
            var screen = Device.Dump();
            Assert.Contains("收到", screen);
            // The old bitmap must be gone, so the row made for the cached photo no longer shows
            // it.
            Assert.DoesNotContain("image bitmap", screen);
        }

        [Fact]
        public void Helper_opens_a_waiting_room_of_ten_helpers()
        {
            Start();
            var taskId = Publish("13820003501");
            // i from 2 to 11 with D2 gives phones 13820003502 to 13820003511, which makes ten
            // helpers.
            for (int i = 2; i <= 11; i++)
                Join("138200035" + i.ToString("D2"), taskId);
            Device.Start(typeof(activity_userroom), new Intent().PutExtra("taskid", taskId));
            See("主3501/跑腿/单人");
            // Passes when the screen is still the waiting room after 1.5 s; WaitFor must time out.
            Assert.False(Device.WaitFor(() => !(Device.Current is activity_userroom), 1500), Device.Dump());
        }

        [Fact]
        public void Helper_waits_nudges_leaves_and_moves_to_chat_when_started()
        {
            Start();
            var taskId = Publish("13820003101");
            var owner = AppHost.State.FindByPhone("13820003101");
            // Another helper joins before me, and Online then makes me the device's user.
            Join("13820003103", taskId);
            var me = Join("13820003102", taskId);
            Online("13820003102");

            Device.Start(typeof(activity_userroom), new Intent().PutExtra("taskid", taskId));
            See("主3101/跑腿/单人");
            Tap(View<Button>(Resource.Id.btnurge));
            See("已提醒房主开始任务");
            Assert.Equal(3, AppHost.State.Hub.PendingCount(owner.Id)); // two entries, then the nudge

            // Leaving goes through the operate popup, its exit item and a confirm dialog.
            Tap(View<View>(Resource.Id.iboperate));
            Tap(Device.Run(() => ((PopupWindow)Device.TopDialog).ContentView.FindViewById<View>(Resource.Id.layoutexit)));
            Device.TapDialogButton("离开");
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("你已退出房间")));
            // Leaving takes me off the task's users on the server.
            Assert.DoesNotContain(me.Id, AppHost.State.Tasks[taskId].Users);

            var service = BusinessManager.HelpTaskServiceInstance();
            // Re-entering uses the service directly, then the waiting room is opened again.
            Assert.True(service.TryEnterRoom(service.GetTaskFullInfo(taskId).GetAwaiter().GetResult()).GetAwaiter().GetResult().Successed);
            Device.Start(typeof(activity_userroom), new Intent().PutExtra("taskid", taskId));
            See("主3101/跑腿/单人");
            // The helper waits until the room has stored its local task record; the start is pushed into that record.
            var db = ComponentManager.ObvonoDbInstance(me.Id);
            Assert.True(Device.WaitFor(() => db.GetMyTaskRecord(taskId) != null));
            // The owner selects me and starts the task through the API, and the pushed start moves
            // the device from the waiting room into the chat.
            Api(owner.Id, "SelectUser", new { taskId, userId = me.Id });
            Api(owner.Id, "StartTask", new { taskId });
            Assert.True(Device.WaitFor(() => Device.Current is activity_chat
                && View<TextView>(Resource.Id.tvTitle).Text == "主3101/跑腿/单人"));
            output.WriteLine(Device.Dump());
            Assert.Equal(ViewStates.Visible, View<View>(Resource.Id.linearLayoutChat).Visibility);
            Assert.Equal(ViewStates.Gone, View<View>(Resource.Id.layoutchatClosed).Visibility);
            var record = db.GetMyTaskRecord(taskId, false, true);
            // The local record now shows the task running with me among its selected users.
            Assert.Equal(ETaskState.Running, record.TaskState);
            Assert.Contains(me.Id, record.SelectedUsers);
        }
    
        [Fact]
        public void Helper_chats_with_text_emoji_photo_and_voice_and_likes_the_owner()
        {
            Start();
            var taskId = Running(13820003201);
            var owner = AppHost.State.FindByPhone("13820003201");
            var me = Online("13820003202");
            Device.Start(typeof(activity_chat), new Intent().PutExtra("taskid", taskId));
            See("房主已选择了你们");

            // Baseline of the owner's pending pushes; each of my messages should add exactly one.
            int heard = AppHost.State.Hub.PendingCount(owner.Id);
            Type(Resource.Id.et_sendtxt, "你好");
            // Clicks the first emoticon on the first emoticon page, which appends it to the typed
            // text.
            Device.Run(() => ((GridView)Device.Current.FindViewById<ViewGroup>(Resource.Id.emoticonsviewpager).GetChildAt(0)).PerformItemClick(null, 0, 0));
            var typed = Device.Run(() => Device.Current.FindViewById<EditText>(Resource.Id.et_sendtxt).Text);
            // "你好" is two chars, so the emoji must start at index 2, and it begins with a
            // surrogate char.
            Assert.True(typed.Length > 2 && char.IsSurrogate(typed[2]), typed);
            Tap(View<Button>(Resource.Id.btn_send));
            See("\"" + typed + "\"");
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(owner.Id) == heard + 1));

            // A text from the owner, sent through the server, must appear in my chat.
            Api(owner.Id, "SendTextMessage", new { taskId, message = "马上到" });
            See("马上到");

            // The picked photo is uploaded, which adds one stored object and one pending push for
            // the owner.
            PickablePhoto();
            int objects = AppHost.State.Objects.Count;
            Tap(View<View>(Resource.Id.ib_add));
            Tap(View<View>(Resource.Id.layoutPhoto));
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(owner.Id) == heard + 2));
            Assert.Equal(objects + 1, AppHost.State.Objects.Count);

            Tap(View<View>(Resource.Id.ibsound));
            var rec = View<AudioRecorderButton>(Resource.Id.id_recorder_button);
            // Holding the recorder for 1.2 s between Down and Up records a voice message, which is
            // uploaded like the photo.
            Device.Run(() => rec.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0)));
            System.Threading.Thread.Sleep(1200);
            Device.Run(() => rec.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0)));
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(owner.Id) == heard + 3));
            Assert.Equal(objects + 2, AppHost.State.Objects.Count);

            Tap(View<View>(Resource.Id.ivchatuser1));
            // Row 0 of the user gallery is the owner's card; liking it is recorded under the
            // owner's id as praised by me.
            var card = Row(Resource.Id.gachatuser, 0);
            Tap(Device.Run(() => card.FindViewById<View>(Resource.Id.btnlike)));
            Assert.True(Device.WaitFor(() => AppHost.State.Tasks[taskId].Praises.TryGetValue(owner.Id, out var by) && by.Contains(me.Id)));
            output.WriteLine(Device.Dump());
        }
    
        [Fact]
        public void Helper_requests_leave_withdraws_votes_on_cancel_and_kick_and_forces_leave()
        {
            Start();
            var taskId = Running(13820003301, 2);
            var owner = AppHost.State.FindByPhone("13820003301");
            var other = AppHost.State.FindByPhone("13820003303");
            var me = Online("13820003302");
            Device.Start(typeof(activity_chat), new Intent().PutExtra("taskid", taskId));
            See("房主已选择了你们");

            // Menu, cancel, the first reason, then confirm: this proposes my leave vote.
            Tap(View<View>(Resource.Id.menu));
            Tap(InPopup(Resource.Id.layoutcancel));
            Tap(InPopup(Resource.Id.btnfirst));
            Tap(InPopup(Resource.Id.btnsure));
            // The newest vote of this task that is still open, read again on each call.
            Func<SVote> open = () => AppHost.State.Votes.Values.LastOrDefault(v => v.TaskId == taskId && !v.Closed);
            Assert.True(Device.WaitFor(() => open() != null && open().Kind == ETaskVoteType.UserLeave && open().Proposer == me.Id));
            var leave = open();
            Tap(ChatRow("有紧急的事", Resource.Id.layoutbg));
            // Voting again on my own request withdraws it, which closes the vote and leaves me in
            // the task.
            Tap(InPopup(Resource.Id.vote_again));
            Assert.True(Device.WaitFor(() => leave.Closed));
            Assert.Contains(me.Id, AppHost.State.Tasks[taskId].Users);

            // The owner asks to cancel: I agree, the other helper does not; one of two is no majority.
            var cancel = Api(owner.Id, "ApplyCancelTask", new { taskId, reason = "下雨了" })["Data"].Value<string>("VoteId");
            Tap(ChatRow("下雨了", Resource.Id.layoutbg));
            Tap(InPopup(Resource.Id.btnagree));
            Assert.True(Device.WaitFor(() => AppHost.State.Votes[cancel].Votes.ContainsKey(me.Id)));
            // The other helper votes against the cancel through the API.
            Api(other.Id, "VoteApply", new { voteId = cancel, agree = false });
            See("取消任务申请未通过");
            Assert.Equal(ETaskState.Running, AppHost.State.Tasks[taskId].State);

            // The owner asks to put the other helper out: the one put out does not vote, so my yes is all of the votes.
            var kick = Api(owner.Id, "ApplyForKickOut", new { taskId, userId = other.Id, reason = "不认真" })["Data"].Value<string>("VoteId");
            Tap(ChatRow("不认真", Resource.Id.layoutbg));
            Tap(InPopup(Resource.Id.btnagree));
            See("请出申请通过");
            Assert.DoesNotContain(other.Id, AppHost.State.Tasks[taskId].Users);

            // The same path with the second reason proposes a new leave vote, which must differ
            // from the one withdrawn earlier.
            Tap(View<View>(Resource.Id.menu));
            Tap(InPopup(Resource.Id.layoutcancel));
            Tap(InPopup(Resource.Id.btnsecond));
            Tap(InPopup(Resource.Id.btnsure));
            Assert.True(Device.WaitFor(() => open() != null && open().Id != leave.Id && open().Kind == ETaskVoteType.UserLeave));
            Tap(ChatRow("房主不够友善", Resource.Id.layoutbg));
            // Forcing the leave takes me out of the task without waiting on votes.
            Tap(InPopup(Resource.Id.btnforced));
            Assert.True(Device.WaitFor(() => !AppHost.State.Tasks[taskId].Users.Contains(me.Id)));
            See("离开申请通过");
        }

        [Fact]
        public void Owner_finishes_and_the_settlement_pays_the_selected_helpers_only()
        {
            Start();
            // 1001 cents on a multi-helper task; a, b and c join, but only a and b are selected.
            var taskId = Publish("13820003401", 1001, HelperNum.Multi);
            var owner = AppHost.State.FindByPhone("13820003401");
            var a = Join("13820003402", taskId);
            var b = Join("13820003403", taskId);
            var c = Join("13820003404", taskId);
            Api(owner.Id, "SelectUser", new { taskId, userId = a.Id });
            Api(owner.Id, "SelectUser", new { taskId, userId = b.Id });
            Api(owner.Id, "StartTask", new { taskId });
            // a gets one praise, so a's weight is 2 and b's is 1 in the settlement.
            Api(owner.Id, "PraiseSomeBody", new { taskId, userId = a.Id, praise = true });
            Online("13820003401");
            Device.Start(typeof(activity_chat), new Intent().PutExtra("taskid", taskId));
            See("主3401/跑腿/多人");

            Tap(View<View>(Resource.Id.menu));
            // The menu's confirm item and the dialog's finish button complete the task.
            Tap(InPopup(Resource.Id.layoutconfirm));
            Device.TapDialogButton("完成");
            Assert.True(Device.WaitFor(() => AppHost.State.Tasks[taskId].State == ETaskState.Finished));
            // Weights 1 + praises: a 2, b 1 of 1001 cents; the rounding rest goes to the first.
            Assert.Equal(new[] { 668, 333, 0 }, new[] { a.Balance, b.Balance, c.Balance });

            // The finish message in the chat opens the payment share screen.
            Tap(ChatRow("收工", Resource.Id.layoutbg));
            Assert.True(Device.WaitFor(() => Device.Current is activity_payment_share));
            // 10.01 yuan is the 1001 cents, 2 people are paid, and 6.68 is a's 668 cents.
            See("10.01元");
            See("2人");
            See("帮3402");
            See("6.68");
            Tap(View<View>(Resource.Id.share));
            // The share popup's friend option sends the request; the screen stays with its popup
            // gone.
            Tap(InPopup(Resource.Id.layoutfriend));
            // The WeChat stand-in takes the request and answers false: the screen just stays.
            Assert.True(Device.WaitFor(() => Device.TopDialog == null));
            Assert.IsType<activity_payment_share>(Device.Current);
            output.WriteLine(Device.Dump());
        }
    
        [Fact]
        public void Messages_tab_shows_my_rooms_with_unread_counts_and_the_notices_which_clear()
        {
            Start();
            var taskId = Running(13820003501);
            var owner = AppHost.State.FindByPhone("13820003501");
            var me = Online("13820003502");
            // Two texts from the owner and a follow, all to be delivered before the tab opens.
            Api(owner.Id, "SendTextMessage", new { taskId, message = "在吗" });
            Api(owner.Id, "SendTextMessage", new { taskId, message = "马上到" });
            Api(owner.Id, "UserManage/AttentionFor", new { attentionFor = me.Id });
            // Zero pending pushes means the device has received all three.
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(me.Id) == 0));

            Device.Start(typeof(MainActivity));
            Tap(View<View>(Resource.Id.btn_msg));
            See("主3501关注了你");
            See("马上到");
            // The room row is found by the last text it shows, and read again on each call because
            // the list can rebuild its rows.
            Func<View> room = () => Device.Run(() =>
            {
                var list = Device.Current.FindViewById<ViewGroup>(Resource.Id.lvscoure);
                return Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i)).First(r => Tree(r).OfType<TextView>().Any(t => (t.Text ?? "").Contains("马上到")));
            });
            // The welcome line and the two texts.
            Assert.Equal("3", Device.Run(() => room().FindViewById<TextView>(Resource.Id.textview_unreadnum).Text));

            // Position 0 opens the notices screen, as the next wait checks.
            Device.Run(() => Device.Current.FindViewById<ListView>(Resource.Id.lvscoure).PerformItemClick(null, 0, 0));
            Assert.True(Device.WaitFor(() => Device.Current is activity_system_chat));
            See("主3501关注了你");
            Tap(View<View>(Resource.Id.menu));
            // Clearing the notices removes the follow notice from the screen.
            Tap(InPopup(Resource.Id.layoutclear));
            Assert.True(Device.WaitFor(() => !Device.Dump().Contains("主3501关注了你")));
            Device.Back();

            Device.Run(() =>
            {
                var list = Device.Current.FindViewById<ListView>(Resource.Id.lvscoure);
                // Clicks the room row at its child index, so the click reaches the row the text
                // was found in.
                list.PerformItemClick(room(), Enumerable.Range(0, list.ChildCount).First(i => list.GetChildAt(i) == room()), 0);
            });
            Assert.True(Device.WaitFor(() => Device.Current is activity_chat));
            See("马上到");
            Device.Back();
            // After the room has been read, its unread badge is hidden.
            Assert.True(Device.WaitFor(() => Device.Run(() => room().FindViewById<TextView>(Resource.Id.textview_unreadnum).Visibility) == ViewStates.Gone));
        }
    
        static byte[] Jpeg(int w, int h)
        {
            // Encodes a blank w×h bitmap as JPEG at quality 90, so server objects have known
            // sizes.
            using (var bitmap = Android.Graphics.Bitmap.CreateBitmap(w, h, Android.Graphics.Bitmap.Config.Argb8888))
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, ms);
                return ms.ToArray();
            }
        }

        [Fact]
        public void Photos_of_the_chat_open_full_screen_and_page()
        {
            Start();
            var taskId = Running(13820003601);
            var owner = AppHost.State.FindByPhone("13820003601");
            var me = Online("13820003602");
            lock (AppHost.State.Sync)
            {
                // Stored under the state lock, so the server sees both objects before the messages
                // refer to them.
                AppHost.State.Objects["p3601/a"] = Jpeg(640, 480);
                AppHost.State.Objects["p3601/b"] = Jpeg(480, 640);
            }
            Api(owner.Id, "SendPhotoMessage", new { taskId, url = "p3601/a" });
            Api(owner.Id, "SendPhotoMessage", new { taskId, url = "p3601/b" });
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(me.Id) == 0));
            Device.Start(typeof(activity_chat), new Intent().PutExtra("taskid", taskId));
            // Waits for two rows that have the tv_sendlayout view, one for each photo.
            Assert.True(Device.WaitFor(() => Device.Run(() =>
            {
                var list = Device.Current.FindViewById<ViewGroup>(Resource.Id.lv_chat);
                return Enumerable.Range(0, list.ChildCount).Count(i => list.GetChildAt(i).FindViewById<View>(Resource.Id.tv_sendlayout) != null) == 2;
            })), Device.Dump());
            Tap(Device.Run(() =>
            {
                var list = Device.Current.FindViewById<ViewGroup>(Resource.Id.lv_chat);
                // Tapping the last of them opens the viewer on the second photo, shown as "2/2".
                return Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<View>(Resource.Id.tv_sendlayout)).Last(v => v != null);
            }));
            Assert.True(Device.WaitFor(() => Device.Current is ImagePagerActivity));
            See("2/2");
            var pager = View<HackyViewPager>(Resource.Id.pager);
            // Moving to page 0 shows "1/2" and the 640x480 photo.
            Device.Run(() => pager.CurrentItem = 0);
            See("1/2");
            See("image bitmap 640x480");
            // Tapping the image closes the viewer and returns to the chat.
            Tap(Device.Run(() => Tree(pager).OfType<Com.Privaren.Android.GestureImageView>().First()));
            Assert.True(Device.WaitFor(() => Device.Current is activity_chat));
        }

        [Fact]
        public void Background_service_notifies_unhandled_messages_and_reconnects_on_boot_and_alarm()
        {
            Start();
            var taskId = Running(13820003701);
            var owner = AppHost.State.FindByPhone("13820003701");
            var me = Online("13820003702");
            var context = Android.App.Application.Context;

            Api(owner.Id, "SendTextMessage", new { taskId, message = "第一条" });
            // With the link up, a text from the owner shows up as a notification.
            Assert.True(Device.WaitFor(() => Device.Notifications.Any(n => n.Contains("第一条"))));

            // The link drops while the login stays (KeepConnection as Login left it); the next message waits on the server.
            XmMessageClient.Instance.ClientLogout();
            XmMessageClient.Instance.KeepConnection = true;
            Assert.True(Device.WaitFor(() => !AppHost.State.Hub.IsOnline(me.Id)));
            Api(owner.Id, "SendTextMessage", new { taskId, message = "第二条" });
            // Boot broadcasts are repeated, each followed by a wait of up to 2 s, until the second
            // text arrives or 15 s pass.
            Assert.True(Device.WaitFor(() =>
            {
                context.SendBroadcast(new Intent(Intent.ActionBootCompleted));
                return Device.WaitFor(() => Device.Notifications.Any(n => n.Contains("第二条")), 2000);
            }, 15000));

            XmMessageClient.Instance.ClientLogout();
            XmMessageClient.Instance.KeepConnection = true;
            Assert.True(Device.WaitFor(() => !AppHost.State.Hub.IsOnline(me.Id)));
            Api(owner.Id, "SendTextMessage", new { taskId, message = "第三条" });
            // This time the keep-alive alarm is fired through a PendingIntent for the push
            // service; it reconnects and delivers the third text.
            var alarm = new Intent(context, typeof(XmTcpTxService)).PutExtra("cmd", (int)XmStartCmd.KeepAlive);
            Android.App.PendingIntent.GetService(context, 8008, alarm, Android.App.PendingIntentFlags.UpdateCurrent).Send();
            Assert.True(Device.WaitFor(() => Device.Notifications.Any(n => n.Contains("第三条"))));
            Assert.Equal(3 + 1, Device.Run(() => Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetInt32("TaskMsgCount" + taskId, me.Id)));
        }

        [Fact]
        public void A_text_that_failed_to_send_is_resent_from_its_row()
        {
            Start();
            var taskId = Running(13820003801);
            var owner = AppHost.State.FindByPhone("13820003801");
            Online("13820003802");
            Device.Start(typeof(activity_chat), new Intent().PutExtra("taskid", taskId));
            See("房主已选择了你们");
            // While the task is Appealing, sending fails and the row shows its resend icon.
            lock (AppHost.State.Sync)
                AppHost.State.Tasks[taskId].State = ETaskState.Appealing;
            int heard = AppHost.State.Hub.PendingCount(owner.Id);
            Type(Resource.Id.et_sendtxt, "等我一下");
            Tap(View<Button>(Resource.Id.btn_send));
            var resend = ChatRow("等我一下", Resource.Id.iv_resending);
            Assert.True(Device.WaitFor(() => Device.Run(() => resend.Visibility) == ViewStates.Visible));
            // Back to Running, so the resend goes through: the owner gets one more push and the
            // icon is hidden.
            lock (AppHost.State.Sync)
                AppHost.State.Tasks[taskId].State = ETaskState.Running;
            Tap(resend);
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.PendingCount(owner.Id) == heard + 1));
            Assert.True(Device.WaitFor(() => Device.Run(() => ChatRow("等我一下", Resource.Id.iv_resending).Visibility) == ViewStates.Gone));
        }
    
        /// <summary>The push client's sequence handling, fed frames as the socket would hand them over.</summary>
        class FedConnector : WebSocketConnector
        {
            /// <summary>
            /// The content of each delivered message, in delivery order.
            /// </summary>
            public readonly List<string> Delivered = new List<string>();

            /// <summary>
            /// The client is set up, but frames reach it only through Frame.
            /// </summary>
            public FedConnector() { InitClient(WebSocket4Net.WebSocketVersion.Rfc6455, "ws://127.0.0.1:1"); }

            /// <summary>
            /// Records only the content of each delivered message, so the test can check delivery
            /// order.
            /// </summary>
            protected override void ProcessMessage(int cmd, string message) { Delivered.Add(message.ToObject<ObvoNo.Messages.TextChatMessage>().Content); }

            /// <summary>
            /// Builds a broadcast-message frame that carries seq, predict and min sequences and a
            /// text "m"+seq, then hands its UTF-8 text to the receive handler as the socket would.
            /// </summary>
            public void Frame(long seq, long predict, long min)
            {
                var r = new RawRequest();
                r.Header.Method = LogicRequestHeader.CMD_BC_MSG_S;
                r.Header.CurSequence = seq;
                r.Header.PredictSequence = predict;
                r.Header.MinSequence = min;
                r.Body = new RequestBody { { "MessageType", "1551" }, { "Message", new ObvoNo.Messages.TextChatMessage { Content = "m" + seq }.ToJson() } }.ToJson();
                webSocketClient_MessageReceived(null, new WebSocket4Net.MessageReceivedEventArgs(System.Text.Encoding.UTF8.GetString(r.GetMessageRequestBytes())));
            }
        }

        [Fact]
        public void Push_frames_out_of_order_wait_for_the_gap_duplicates_drop_and_a_trimmed_server_skips_ahead()
        {
            Start();
            AppHost.SignIn("13820003901");
            var c = new FedConnector();
            // 1 is delivered at once. 3 is held because 2 is missing. When 2 arrives, 2 and then 3
            // go out, and the repeated 2 is dropped. Frame 6 with min 5 means nothing below 5 is
            // kept, so 4 is skipped; 6 waits for 5, and then 5 and 6 go out, leaving
            // ClientSequence at 6.
            c.Frame(1, 1, 1);
            c.Frame(3, 3, 1);
            Assert.Equal(new[] { "m1" }, c.Delivered);
            c.Frame(2, 3, 1);
            c.Frame(2, 3, 1);
            Assert.Equal(new[] { "m1", "m2", "m3" }, c.Delivered);
            c.Frame(6, 6, 5);
            c.Frame(5, 6, 5);
            Assert.Equal(new[] { "m1", "m2", "m3", "m5", "m6" }, c.Delivered);
            Assert.Equal(6, c.ClientSequence);
        }
    }
}
