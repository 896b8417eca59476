/*
 * Tests for the main screen, task publishing, nearby tasks and people, followed tasks and task
 * detail, run through the Device and AppHost test host. Each test starts with Device.Reset, seeds
 * users, balances and tasks in AppHost.State or through Publish, and signs someone in. It then
 * starts an activity, drives its views with the Screen helpers and checks the dumped screen, the
 * current activity, the toasts and the stored state. The environment variables DEVICE_GPS and
 * DEVICE_PICK_FILE are shared process state, so each test restores or clears them when it is done.
 * The "Device" collection keeps these tests from running in parallel with the others in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using Android.Views;
using Android.Widget;
using com.solredex;
using Obvono.AndroidDriver;
using Obvono.Enums;
using Obvono.Shared;
using Obvono.TransModel;
using Xunit;
using Xunit.Abstractions;
using static Obvono.Tests.Jobs.Screen;

namespace Obvono.Tests.Jobs
{
    /// <summary>Main screen, publishing, nearby tasks and people, followed tasks, detail and join.</summary>
    [Collection("Device")]
    public class TaskJobsTests
    {
        /// <summary>
        /// Receives screen dumps so that a passing test still records what the device showed.
        /// </summary>
        readonly ITestOutputHelper output;
        public TaskJobsTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>
        /// Clicks an adapter row on the UI thread with no row view, passing the position as both
        /// position and id, so positions count any header rows.
        /// </summary>
        static void TapRow(int listId, int position) { Device.Run(() => Device.Current.FindViewById<AdapterView>(listId).PerformItemClick(null, position, position)); }
        /// <summary>The list position (after the header) of the first dumped row showing the text.</summary>
        static int RowOf(string text)
        {
            // Starting at -2 means text found before any "row N:" marker returns -1, the same as
            // text that was never found.
            int row = -2;
            foreach (var line in Device.Dump().Split('\n'))
            {
                // A "row N:" line starts row N of the dump; the later lines belong to it, and row
                // + 1 skips the header, so text under "row 3:" gives position 4.
                var m = System.Text.RegularExpressions.Regex.Match(line, @"row (\d+):");
                if (m.Success) row = int.Parse(m.Groups[1].Value);
                else if (line.Contains(text)) return row + 1;
            }
            // The text is not on screen.
            return -1;
        }
        /// <summary>
        /// Polls the dump until the text shows up; on timeout the message carries the whole current
        /// dump.
        /// </summary>
        void See(string text) { Assert.True(Device.WaitFor(() => Device.Dump().Contains(text)), text + " not in\n" + Device.Dump()); }

        /// <summary>Runs the body with the device at another place, away from the other tests' users and tasks.</summary>
        static void At(double lat, double lng, Action body)
        {
            // Keeps the previous value, which may be null, and restores it in finally, so a
            // failing body never leaves the next test at this place.
            var gps = Environment.GetEnvironmentVariable("DEVICE_GPS");
            // Invariant formatting keeps '.' as the decimal separator in any culture; latitude
            // comes first here, while Location2D below takes longitude first.
            Environment.SetEnvironmentVariable("DEVICE_GPS", FormattableString.Invariant($"{lat},{lng}"));
            try { body(); }
            finally { Environment.SetEnvironmentVariable("DEVICE_GPS", gps); }
        }

        /// <summary>A task published by its owner (who was last seen there) through Obvono's HelpTaskService, paid from the balance.</summary>
        static string Publish(string phone, string nick, ESex sex, string text, double lat = 30.2741, double lng = 120.1551)
        {
            // Gives the owner a balance of 500, which is exactly the Amount below, so the owner's
            // balance pays this task.
            var owner = AppHost.SignIn(phone, nick, sex);
            AppHost.State.GiveBalance(owner.Id, 500);
            // The owner's own location matches the task's, so the owner is found near it.
            owner.Location = new Location2D(lng, lat);
            var info = new HelpTaskAddInfo
            {
                Description = new List<HelpSegment> { new HelpSegment { SegType = HelpSegment.Text, Content = text } },
                ClassifyStr = "跑腿", TaskTime = "1h", Amount = 500, HelperNum = HelperNum.Single, PayType = PayType.ObvoNo,
                Location = new Location2D(lng, lat)
            };
            // Device.Run only starts the call on the UI thread; the returned task is awaited
            // outside it, and GetResult rethrows a failure without wrapping it.
            var r = Device.Run(() => BusinessManager.HelpTaskServiceInstance().AddHelpTask(info)).GetAwaiter().GetResult();
            // On failure the service's error message becomes the assertion message.
            Assert.True(r.Successed, r.ErrorMessage);
            return r.TaskId;
        }

        [Fact]
        public void Main_screen_switches_between_its_tabs()
        {
            Device.Reset();
            AppHost.SignIn("13810000101", "main0101");
            Device.Start(typeof(MainActivity));
            // The pager is looked up once and read on the UI thread after each tap.
            var pager = View<Android.Support.V4.View.ViewPager>(Resource.Id.mainpager);
            // The personal-center button selects page 3, the messages button page 2 and the find
            // button page 0.
            Tap(Resource.Id.btn_percenter);
            Assert.Equal(3, Device.Run(() => pager.CurrentItem));
            Assert.True(View<View>(Resource.Id.btn_percenter).Selected);
            See("main0101");
            Tap(Resource.Id.btn_msg);
            Assert.Equal(2, Device.Run(() => pager.CurrentItem));
            Tap(Resource.Id.btn_find);
            Assert.Equal(0, Device.Run(() => pager.CurrentItem));
            See("附近求助");
            output.WriteLine(Device.Dump());
        }

        [Fact]
        public void Publish_task_with_text_voice_photo_class_time_helpers_and_reward()
        {
            Device.Reset();
            // This user stands a few metres from the publishing place, so the publish should leave
            // her exactly one pending message (checked at the end).
            var near = AppHost.State.AddUser("13810000202", "abc123", "near0202", ESex.Famale);
            near.Location = new Location2D(120.1555, 30.2745);
            var owner = AppHost.SignIn("13810000201", "pub0201");
            // Enough balance for the reward of 12 typed below, which is stored as 1200 and leaves
            // 5000 - 1200 = 3800.
            AppHost.State.GiveBalance(owner.Id, 5000);
            // Sets DEVICE_PICK_FILE, which the finally block below clears even if a step fails.
            PickablePhoto();
            try
            {
                At(30.2741, 120.1551, () =>
                {
                    Device.Start(typeof(MainActivity));
                    Tap(Resource.Id.btn_helpme);
                    Assert.True(Device.WaitFor(() => Device.Current is activity_helpme_new));
                    See("搬运");
                    Type(Resource.Id.et_content, "帮我搬个箱子");
                    var rec = View<AudioRecorderButtonH>(Resource.Id.btnrecorder);
                    // Pressing, waiting 1300 ms (a WaitFor whose condition is never true simply
                    // runs out its time) and releasing records a voice clip, after which the sound
                    // layout becomes visible.
                    Device.Run(() => rec.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0)));
                    Device.WaitFor(() => false, 1300);
                    Device.Run(() => rec.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0)));
                    Assert.True(Device.WaitFor(() => View<View>(Resource.Id.layout_sound).Visibility == ViewStates.Visible), Device.Dump());
                    // The photo button goes through the picker and back, after which the grid
                    // holds the one picked image.
                    Tap(Resource.Id.pphoto);
                    Assert.True(Device.WaitFor(() => Device.Current is activity_helpme_new && View<GridView>(Resource.Id.gv_imgs).Adapter.Count == 1), Device.Dump());
                    // Row 1 of the classification grid selects 搬运; with quotes the dump must show
                    // that exact quoted text, not just a substring of something longer.
                    TapRow(Resource.Id.gvc, 1);
                    See("\"搬运\"");
                    // Row 1 of the time grid is stored as "2h", and the switch makes
                    // HelperNum.Multi.
                    TapRow(Resource.Id.gvtime, 1);
                    Device.Run(() => View<Switch>(Resource.Id.switchnum).Checked = true);
                    Type(Resource.Id.etreward, "12");
                    Tap(Resource.Id.btnpub);
                    Assert.True(Device.WaitFor(() => Device.Current is activity_room), Device.Dump());
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_PICK_FILE", null);
            }
            output.WriteLine(Device.Dump());
            // Single also checks that the owner published exactly one task.
            var task = AppHost.State.Tasks.Values.Single(t => t.MasterId == owner.Id);
            Assert.Equal(ETaskState.Bidding, task.State);
            Assert.Equal(new[] { HelpSegment.Text, HelpSegment.Voice, HelpSegment.Picture }, task.Info.Description.Select(d => d.SegType));
            Assert.Equal("帮我搬个箱子", task.Info.Description[0].Content);
            // The voice and picture segments hold paths; with the leading '/' removed, each must
            // be a key of the stored objects, which shows both uploads reached the store.
            Assert.All(task.Info.Description.Skip(1), d => Assert.True(AppHost.State.Objects.ContainsKey(d.Content.TrimStart('/')), d.Content));
            Assert.Equal("搬运", task.Info.ClassifyStr);
            Assert.Equal("2h", task.Info.TaskTime);
            Assert.Equal(HelperNum.Multi, task.Info.HelperNum);
            Assert.Equal(1200, task.Info.Amount);
            Assert.Equal(5000 - 1200, owner.Balance);
            Assert.Equal(1, AppHost.State.Hub.PendingCount(near.Id));
        }

        [Fact]
        public void Nearby_task_opens_its_detail()
        {
            Device.Reset();
            // Published far from the other tests' places, and the device is then reset before a
            // different user signs in.
            Publish("13810000301", "own0301", ESex.Male, "帮我取快递", 23.1291, 113.2644);
            Device.Reset();
            AppHost.SignIn("13810000302", "help0302", ESex.Famale);
            At(23.1291, 113.2644, () =>
            {
                Device.Start(typeof(MainActivity));
                See("帮我取快递");
                // The tapped position comes from the dump, so the test does not rely on where the
                // task sorts in the list.
                TapRow(Resource.Id.lv_tasklist, RowOf("帮我取快递"));
                Assert.True(Device.WaitFor(() => Device.Current is task_detail));
            });
            See("own0301");
            // A viewer who is not the owner is offered the help button.
            See("\"去帮TA\"");
            output.WriteLine(Device.Dump());
        }

        [Fact]
        public void Task_detail_follows_and_reports_the_owner_and_joins_the_room()
        {
            Device.Reset();
            var taskId = Publish("13810000401", "own0401", ESex.Male, "帮我修电脑");
            var owner = AppHost.State.FindByPhone("13810000401");
            Device.Reset();
            var helper = AppHost.SignIn("13810000402", "help0402", ESex.Famale);
            // Both the helper and, later, the owner open the detail through this same intent.
            var intent = new Android.Content.Intent();
            intent.PutExtra("taskid", taskId);
            Device.Start(typeof(task_detail), intent);
            See("帮我修电脑");
            Tap(Resource.Id.rightmenu);
            // The right menu opens a popup; its content view is kept here and used again for the
            // report after the second menu tap.
            var menu = ((PopupWindow)Device.TopDialog).ContentView;
            Device.Run(() => menu.FindViewById(Resource.Id.payattention).PerformClick());
            Assert.True(Device.WaitFor(() => helper.Attention.ContainsKey(owner.Id)));
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("你已关注own0401")), string.Join("|", Device.Toasts));
            Tap(Resource.Id.rightmenu);
            Device.Run(() => menu.FindViewById(Resource.Id.reprot).PerformClick());
            Assert.True(Device.WaitFor(() => owner.Reports.Any(r => r.From == helper.Id)));
            // For a helper, grabbing joins the task's users and opens the user room; for the
            // owner, the same button opens the owner's room.
            Tap(Resource.Id.grab);
            Assert.True(Device.WaitFor(() => Device.Current is activity_userroom), Device.Dump());
            Assert.Contains(helper.Id, AppHost.State.Tasks[taskId].Users);

            Device.Reset();
            AppHost.SignIn("13810000401");
            Device.Start(typeof(task_detail), intent);
            See("帮我修电脑");
            Tap(Resource.Id.grab);
            Assert.True(Device.WaitFor(() => Device.Current is activity_room), Device.Dump());
        }

        [Fact]
        public void Task_detail_ignores_a_tap_made_before_its_detail_is_read()
        {
            Device.Reset();
            var taskId = Publish("13810000403", "own0403", ESex.Male, "帮我搬箱子");
            Device.Reset();
            AppHost.SignIn("13810000404", "help0404", ESex.Famale);
            var intent = new Android.Content.Intent();
            intent.PutExtra("taskid", taskId);
            // Opened and tapped in one turn of the UI thread, before the worker has read the detail.
            Device.Run(() => Device.Start(typeof(task_detail), intent).FindViewById(Resource.Id.imgheader).PerformClick());
            See("帮我搬箱子");
            Tap(Resource.Id.imgheader);
            Assert.True(Device.WaitFor(() => Device.Current is look_other_info), Device.Dump());
        }

        [Fact]
        public void Nearby_people_are_listed_page_by_page()
        {
            Device.Reset();
            // Sixteen users, 0.0001 degrees of latitude apart, with nicknames peo0500 to peo0515
            // ("D2" pads 5 to "05").
            for (int i = 0; i < 16; i++)
                AppHost.State.AddUser("138100005" + i.ToString("D2"), "abc123", "peo05" + i.ToString("D2"), ESex.Famale).Location = new Location2D(114.0579, 22.5431 + i * 0.0001);
            AppHost.SignIn("13810000599", "me0599");
            At(22.5431, 114.0579, () =>
            {
                Device.Start(typeof(MainActivity));
                Tap(Resource.Id.text3);
                See("peo0500");
                var list = View<ListView>(Resource.Id.lv_peolist);
                // The first page lists 15 people, the first load-more adds the sixteenth, and the
                // next one only shows the no-more-data toast.
                Assert.Equal(15, Device.Run(() => list.Adapter.Count));
                Assert.DoesNotContain("peo0515", Device.Dump());
                Device.Run(() => list.FindViewById(Resource.Id.btn_loadmore).PerformClick());
                See("peo0515");
                Assert.Equal(16, Device.Run(() => list.Adapter.Count));
                Device.Run(() => list.FindViewById(Resource.Id.btn_loadmore).PerformClick());
                Assert.True(Device.WaitFor(() => Device.Toasts.Contains("没有更多数据啦")));
            });
        }

        [Fact]
        public void Tasks_of_followed_users_are_listed()
        {
            Device.Reset();
            Publish("13810000601", "idol0601", ESex.Male, "帮我遛狗");
            var idol = AppHost.State.FindByPhone("13810000601");
            Device.Reset();
            var fan = AppHost.SignIn("13810000602", "fan0602");
            // Following is set directly on the stored user, with the current time as its value.
            fan.Attention[idol.Id] = DateTime.UtcNow;
            Device.Start(typeof(MainActivity));
            Tap(Resource.Id.text2);
            See("帮我遛狗");
            output.WriteLine(Device.Dump());
        }

        [Fact]
        public void Followed_tasks_placeholder_row_opens_no_task()
        {
            Device.Reset();
            AppHost.SignIn("13810000603", "fan0603");
            // A refresh a moment ago: opening the page shows its stored (empty) list without refreshing again.
            BusinessManager.HelpTaskServiceInstance().FreshAttentionTask(new Location2D(114.0579, 22.5431)).GetAwaiter().GetResult();
            Device.Start(typeof(MainActivity));
            Tap(Resource.Id.text2);
            // Takes the list of the third page (index 2) of the inner pager in the view returned
            // by MineJobsTests.Tab(0).
            var list = Device.Run(() => ((Android.Support.V4.App.FragmentPagerAdapter)MineJobsTests.Tab(0).FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.vPager).Adapter)
                .GetItem(2).View.FindViewById<ListView>(Resource.Id.lv_listtask));
            // The adapter is only set once the page has shown its list, so the click waits for it.
            Assert.True(Device.WaitFor(() => Device.Run(() => list.Adapter != null)), Device.Dump());
            // Position 1 is the placeholder row shown for the empty list.
            Device.Run(() => list.PerformItemClick(null, 1, 1));
            // Assert.False on a 1000 ms wait passes only if the main screen stays current for the
            // whole second.
            Assert.False(Device.WaitFor(() => !(Device.Current is MainActivity), 1000), Device.Dump());
        }

        [Fact]
        public void Publishing_refuses_a_reward_above_the_balance()
        {
            Device.Reset();
            var owner = AppHost.SignIn("13810000701", "pub0701");
            AppHost.State.GiveBalance(owner.Id, 500);
            Device.Start(typeof(activity_helpme_new));
            // The stored balance of 500 is shown as 5, so the typed reward of 12 (1200) exceeds
            // it.
            See("\"5\"");
            Type(Resource.Id.et_content, "帮我买菜");
            Type(Resource.Id.etreward, "12");
            Tap(Resource.Id.btnpub);
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("余额不足,请选择其它支付方式!")), string.Join("|", Device.Toasts));
            Assert.IsType<activity_helpme_new>(Device.Current);
            // A refused publish stores no task and takes nothing from the balance.
            Assert.DoesNotContain(AppHost.State.Tasks.Values, t => t.MasterId == owner.Id);
            Assert.Equal(500, owner.Balance);
        }

        [Fact]
        public void Publishing_paid_with_Alipay_waits_unpaid_until_paid()
        {
            Device.Reset();
            var owner = AppHost.SignIn("13850000001", "pub5001");
            Device.Start(typeof(activity_helpme_new));
            See("搬运");
            Type(Resource.Id.et_content, "帮我寄快递");
            Type(Resource.Id.etreward, "8");
            Tap(Resource.Id.paymore_layout_alipay);
            Tap(Resource.Id.btnpub);
            // Without a preset result the payment ends cancelled, yet a task is already stored in
            // the Paying state.
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("付款已取消")), string.Join("|", Device.Toasts));
            Assert.IsType<activity_helpme_new>(Device.Current);
            var unpaid = AppHost.State.Tasks.Values.Single(t => t.MasterId == owner.Id);
            Assert.Equal(ETaskState.Paying, unpaid.State);

            // This preset result lets the next payment go through, as the asserts below show.
            Com.Alipay.Sdk.App.PayTask.NextResult = "resultStatus={9000};memo={};result={}";
            Tap(Resource.Id.btnpub);
            Assert.True(Device.WaitFor(() => Device.Current is activity_room), Device.Dump());
            // Publishing again stores a second task, which goes to Bidding, while the cancelled
            // one stays Paying; the balance stays 0 because Alipay paid.
            Assert.Equal(ETaskState.Bidding, AppHost.State.Tasks.Values.Single(t => t.MasterId == owner.Id && t != unpaid).State);
            Assert.Equal(ETaskState.Paying, unpaid.State);
            Assert.Equal(0, owner.Balance);
        }

        [Fact]
        public void Nearby_lists_filter_by_sex_and_certification_and_leave_out_far_tasks()
        {
            Device.Reset();
            // Only the first owner gets a certificate, so the certification filter keeps task 甲
            // and drops 乙.
            Publish("13810000801", "cert0801", ESex.Male, "任务甲0801", 30.5728, 104.0668);
            AppHost.State.FindByPhone("13810000801").Cert = new CertificateApplyRet();
            Publish("13810000802", "girl0802", ESex.Famale, "任务乙0802", 30.5728, 104.0668);
            // This task lies far from the viewer's place, so no nearby list shows it.
            Publish("13810000803", "far0803", ESex.Famale, "任务丙0803", 39.9042, 116.4074);
            Device.Reset();
            AppHost.SignIn("13810000804", "look0804");
            At(30.5728, 104.0668, () =>
            {
                Device.Start(typeof(MainActivity));
                See("任务甲0801");
                See("任务乙0802");
                Assert.DoesNotContain("任务丙0803", Device.Dump());

                Tap(Resource.Id.ib_query);
                Tap(Resource.Id.female);
                Tap(Resource.Id.query_ok);
                Assert.True(Device.WaitFor(() => !Device.Dump().Contains("任务甲0801")), Device.Dump());
                See("任务乙0802");

                // Switches the sex filter back to all and taps ok before confirming; afterwards
                // only the certified owner's task remains.
                Tap(Resource.Id.ib_query);
                Tap(Resource.Id.all);
                Tap(Resource.Id.ok);
                Tap(Resource.Id.query_ok);
                Assert.True(Device.WaitFor(() => !Device.Dump().Contains("任务乙0802")), Device.Dump());
                See("任务甲0801");

                // The people tab gets its own query: filtering for men hides girl0802 and keeps
                // cert0801.
                Tap(Resource.Id.text3);
                See("girl0802");
                Tap(Resource.Id.ib_query);
                Tap(Resource.Id.male);
                Tap(Resource.Id.query_ok);
                Assert.True(Device.WaitFor(() => !Device.Dump().Contains("girl0802")), Device.Dump());
                See("cert0801");
            });
        }
    }
}
