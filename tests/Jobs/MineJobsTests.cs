using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.solredex;
using com.solredex.Activitys.HelpMe;
using Obvono.Enums;
using Xunit;
using static Obvono.Tests.Jobs.Screen;

namespace Obvono.Tests.Jobs
{
    /// <summary>Contacts, profiles, block list, settings, about, verification, credit, map.</summary>
    [Collection("Device")]
    public class MineJobsTests
    {
        /// <summary>The view of a main-screen tab's fragment (MainActivity keeps all four alive).</summary>
        internal static View Tab(int position)
        {
            // Views are read on the device's UI thread. The fragment comes straight from the pager
            // adapter, so a tab can be reached without swiping to it. Position 1 is the contacts
            // tab and position 3 is the Me tab, as used below.
            return Device.Run(() => ((Android.Support.V4.App.FragmentPagerAdapter)Device.Current
                .FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.mainpager).Adapter).GetItem(position).View);
        }

        /// <summary>
        /// Polls until the current activity is of type T and its dump contains the text. It returns
        /// false on timeout, so callers assert on the result.
        /// </summary>
        internal static bool Shows<T>(string text) { return Device.WaitFor(() => Device.Current is T && Device.Dump().Contains(text)); }

        internal static void Row(int listId, int position)
        {
            // Clicks the list row at that position on the UI thread. No row view is passed, and
            // the position doubles as the row id.
            Device.Run(() => Device.Current.FindViewById<AdapterView>(listId).PerformItemClick(null, position, position));
        }

        [Fact]
        public void Contacts_show_friends_following_and_fans()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830001501", "me1501");
            var friend = AppHost.State.AddUser("13830001502", "abc123", "friend1502");
            var idol = AppHost.State.AddUser("13830001503", "abc123", "idol1503");
            var fan = AppHost.State.AddUser("13830001504", "abc123", "fan1504");
            me.Attention[friend.Id] = DateTime.UtcNow; friend.Attention[me.Id] = DateTime.UtcNow;
            me.Attention[idol.Id] = DateTime.UtcNow; fan.Attention[me.Id] = DateTime.UtcNow;

            Device.Start(typeof(MainActivity));
            Tap(View<View>(Resource.Id.btn_attention));
            Assert.True(Device.WaitFor(() => Device.Dump().Contains("friend1502")), Device.Dump());
            Assert.DoesNotContain("idol1503", Device.Dump());
            var contacts = Tab(1);
            Tap(contacts.FindViewById(Resource.Id.text2));
            Assert.True(Device.WaitFor(() => Device.Dump().Contains("idol1503")), Device.Dump());
            Tap(contacts.FindViewById(Resource.Id.text3));
            Assert.True(Device.WaitFor(() => Device.Dump().Contains("fan1504")), Device.Dump());
        }
    
        [Fact]
        public void Me_tab_profile_and_editing_it()
        {
            Device.Reset();
            PickablePhoto();
            var me = AppHost.SignIn("13830001701", "me1701");
            Device.Start(typeof(MainActivity));
            Tap(Tab(3).FindViewById(Resource.Id.layouttop));
            Assert.True(Shows<activity_profile>("me1701"), Device.Dump());
            Tap(Resource.Id.tvedit);
            Assert.True(Device.WaitFor(() => Device.Current is activity_modifyuserinfo), Device.Dump());
            Type(Resource.Id.edusername, "new1701");
            Type(Resource.Id.edsingsture, "hello there");
            Tap(Resource.Id.layoutliveaddress);
            // Each list loads asynchronously, so the test waits for rows before clicking the first
            // province and then the first city.
            Assert.True(Device.WaitFor(() => Device.Current is activity_select_province && View<AdapterView>(Resource.Id.lv_switchprovince).Count > 0), Device.Dump());
            Row(Resource.Id.lv_switchprovince, 0);
            Assert.True(Device.WaitFor(() => Device.Current is activity_select_city && View<AdapterView>(Resource.Id.lv).Count > 0), Device.Dump());
            Row(Resource.Id.lv, 0);
            Assert.True(Device.WaitFor(() => Device.Current is activity_modifyuserinfo && View<TextView>(Resource.Id.livecity).Text != ""), Device.Dump());
            Tap(Resource.Id.ivaddwall);
            // layout1 becomes visible once the picked picture is added to the wall.
            Assert.True(Device.WaitFor(() => Device.Current is activity_modifyuserinfo && View<View>(Resource.Id.layout1).Visibility == ViewStates.Visible), Device.Dump());
            Tap(Resource.Id.btnok);
            Assert.True(Shows<activity_profile>("new1701"), Device.Dump());
            Assert.Contains("资料更新成功", Device.Toasts);
            // The saved edits are checked on the server's user object, not only on screen.
            Assert.Equal("hello there", me.Signature);
            // The city shown on the profile must equal the one the server stored.
            Assert.Equal(View<TextView>(Resource.Id.tvlivecity).Text, me.LiveCity);
            Assert.Single(me.ImageWall);
        }
    
        /// <summary>
        /// Builds the extras a profile screen for another user is started with: the user's id under
        /// obvonoid and the nickname.
        /// </summary>
        static Intent Other(Server.SUser u)
        {
            var b = new Bundle();
            b.PutLong("obvonoid", u.Id);
            b.PutString("nickname", u.NickName);
            return new Intent().PutExtras(b);
        }

        [Fact]
        public void Another_users_profile_follow_say_hi_tasks_report_block()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830001801", "me1801");
            var other = AppHost.State.AddUser("13830001802", "abc123", "other1802", ESex.Famale);
            // The other user already follows me, so my follow below turns the relation into
            // Friend.
            other.Attention[me.Id] = DateTime.UtcNow;
            var task = new Server.STask
            {
                Id = AppHost.State.NewId("T"), MasterId = other.Id, State = ETaskState.Finished, PublishTime = DateTime.UtcNow,
                Info = new Shared.HelpTaskAddInfo { Amount = 500, ClassifyStr = "其它", Description = new System.Collections.Generic.List<Shared.HelpSegment> { new Shared.HelpSegment { SegType = Shared.HelpSegment.Text, Content = "carry a sofa" } } }
            };
            // Tasks is shared with the in-process server, so the test adds to it under the state's
            // Sync lock.
            lock (AppHost.State.Sync) AppHost.State.Tasks[task.Id] = task;

            Device.Start(typeof(look_other_info), Other(other));
            Assert.True(Shows<look_other_info>("other1802"), Device.Dump());
            Tap(Resource.Id.layoutpayattention);
            Assert.True(Device.WaitFor(() => Device.Toasts.Any(t => t.Contains("你已关注"))), Device.Dump());
            Assert.Equal(ERelationShip.Friend, AppHost.State.Relation(me, other));
            Assert.True(Shows<look_other_info>("#tvrelationship \"好友\""), Device.Dump());

            Tap(Resource.Id.layoutsayhi);
            Assert.True(Device.WaitFor(() => Device.Toasts.Any(t => t.Contains("打招呼"))), Device.Dump());

            Tap(Resource.Id.layoutdynamic);
            Assert.True(Shows<activity_usertask>("carry a sofa"), Device.Dump());
            Device.Back();
            // Back returns to the profile, which the more-menu steps below need.
            Assert.True(Device.WaitFor(() => Device.Current is look_other_info));

            Tap(Resource.Id.btnmore);
            Device.TapDialogButton("举报");
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("举报成功,我们会尽快处理！")), Device.Dump());
            Assert.Single(other.Reports);
            Tap(Resource.Id.btnmore);
            Device.TapDialogButton("加入黑名单");
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("拉黑成功")), Device.Dump());
            // Blocking shows up on the server as InMyBlackList from my side.
            Assert.Equal(ERelationShip.InMyBlackList, AppHost.State.Relation(me, other));

            // A blocked user leaves the contact lists.
            var svc = AndroidDriver.BusinessManager.UserServiceInstance();
            // Location2D takes longitude first. 121.4737, 31.2304 is the DEVICE_GPS point AppHost
            // sets, which is given latitude first.
            var here = new TransModel.Location2D(121.4737, 31.2304);
            // The service is called directly on the test thread, and the blocked user must be
            // absent from all three lists even though follows existed.
            foreach (var list in new[] { svc.FreshFriend(here), svc.FreshAttention(here), svc.FreshFans(here) })
                Assert.DoesNotContain(list.GetAwaiter().GetResult(), p => p.ObvoNoId == other.Id);
        }
    
        [Fact]
        public void Block_list_unblock()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830001901", "me1901");
            var bad = AppHost.State.AddUser("13830001902", "abc123", "bad1902");
            me.Black[bad.Id] = DateTime.UtcNow;
            Device.Start(typeof(activity_black));
            Assert.True(Shows<activity_black>("bad1902"), Device.Dump());
            // Child 1 is the row for the blocked user. The next test shows that, on an empty list,
            // child 1 is a placeholder row.
            Device.Run(() => View<AdapterView>(Resource.Id.black_lv).GetChildAt(1).PerformLongClick());
            Device.TapDialogButton("移除黑名单");
            Assert.True(Device.WaitFor(() => !Device.Dump().Contains("bad1902")), Device.Dump());
            Assert.Equal(ERelationShip.None, AppHost.State.Relation(me, bad));
        }

        [Fact]
        public void Block_list_placeholder_row_opens_no_profile()
        {
            Device.Reset();
            AppHost.SignIn("13830001903", "me1903");
            Device.Start(typeof(activity_black));
            Assert.True(Device.WaitFor(() => Device.Run(() => View<AdapterView>(Resource.Id.black_lv).ChildCount > 1)), Device.Dump());
            Row(Resource.Id.black_lv, 1);
            // WaitFor with a 1000 ms limit must time out, meaning the screen stayed on the block
            // list for that whole second.
            Assert.False(Device.WaitFor(() => !(Device.Current is activity_black), 1000), Device.Dump());
        }

        [Fact]
        public void Location_visibility_hides_me_from_strangers_nearby()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830002001", "me2001");
            Device.Start(typeof(activity_invisible));
            // ivone marks the default choice before any tap. After the tap, ivtwo replaces it and
            // the server stores HidingToStranger.
            Assert.True(Device.WaitFor(() => View<View>(Resource.Id.ivone).Visibility == ViewStates.Visible), Device.Dump());
            Tap(Resource.Id.layoutstrangerhide);
            Assert.True(Device.WaitFor(() => View<View>(Resource.Id.ivtwo).Visibility == ViewStates.Visible
                && View<View>(Resource.Id.ivone).Visibility == ViewStates.Gone), Device.Dump());
            Assert.Equal(ELocationVisible.HidingToStranger, me.LocationVisible);

            // Because of this unique spot, the nearby results hold only users this test places
            // there.
            var here = new TransModel.Location2D(100.2001, 40.2001); // a spot no other test uses
            me.Location = here;
            var friend = AppHost.State.AddUser("13830002002", "abc123", "friend2002");
            me.Attention[friend.Id] = DateTime.UtcNow; friend.Attention[me.Id] = DateTime.UtcNow;
            // FreshNearBy runs as whoever is signed in at that moment, so the same query answers
            // for the stranger and then for the friend.
            Func<bool> seesMe = () => Device.Run(() => AndroidDriver.BusinessManager.UserServiceInstance().FreshNearBy(here)).GetAwaiter().GetResult().Any(p => p.ObvoNoId == me.Id);
            AppHost.SignIn("13830002003", "stranger2003");
            Assert.False(seesMe());
            // SignIn finds the existing friend by phone instead of making a new user.
            AppHost.SignIn(friend.Phone);
            Assert.True(seesMe());
        }

        [Fact]
        public void Notification_settings_and_push_filters()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830002101", "me2101");
            Device.Start(typeof(activity_newmsgremind));
            // The first push switch starts checked.
            Assert.True(Device.WaitFor(() => View<Switch>(Resource.Id.switchpush1).Checked), Device.Dump());
            Tap(Resource.Id.btnsexfemale);
            Tap(Resource.Id.btnrealnametrue);
            Tap(Resource.Id.switchpush1);
            // The three taps map onto the server's config: the push switch disables
            // AttensionRecConfig, and the female and real-name buttons set the nearby filter's Sex
            // to Famale and OnlyCert to true.
            Assert.True(Device.WaitFor(() => !me.TaskRec.AttensionRecConfig.Enabled && me.TaskRec.NearByRecConfig.OnlyCert
                && me.TaskRec.NearByRecConfig.Sex == ESex.Famale), Device.Dump());
            Tap(Resource.Id.switchVoice);
        }
    
        [Fact]
        public void About_check_for_update_and_feature_page()
        {
            Device.Reset();
            AppHost.SignIn("13830002201", "me2201");
            Device.Start(typeof(activity_about));
            Assert.StartsWith("小芒 ", View<TextView>(Resource.Id.tv_about_version).Text);
            Tap(Resource.Id.about_version);
            // With the server's LastVersion unset, the check reports the app as up to date.
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("当前已是最新版本")), Device.Dump());
            try
            {
                // 9999 is above the app's version, so the check offers an update. The finally
                // block clears it so later tests see no update.
                AppHost.State.LastVersion = 9999;
                Tap(Resource.Id.about_version);
                Assert.True(Device.WaitFor(() => Device.Dump().Contains("发现新版本")), Device.Dump());
                Device.TapDialogButton("稍候更新");
            }
            finally { AppHost.State.LastVersion = null; }
            Tap(Resource.Id.about_fun);
            // The browser screen's dump shows the page URL it was opened with.
            Assert.True(Shows<activity_browser>("url http://www.appsite.example/AppPage/FunIntroduce"), Device.Dump());
            Assert.Equal("功能介绍", View<TextView>(Resource.Id.tv_about_title).Text);
        }

        [Fact]
        public void Real_name_verification_waits_for_review()
        {
            Device.Reset();
            PickablePhoto();
            var me = AppHost.SignIn("13830002301", "me2301");
            Device.Start(typeof(MainActivity));
            Tap(Tab(3).FindViewById(Resource.Id.layoutrealname));
            Assert.True(Device.WaitFor(() => Device.Current is verified_realname), Device.Dump());
            Tap(Resource.Id.iv_takephoto);
            // The picked photo must appear as a bitmap in the ID-card image view before
            // submitting.
            Assert.True(Device.WaitFor(() => Device.Current is verified_realname && Device.Dump().Contains("#iv_idcardphoto \"image bitmap")), Device.Dump());
            Type(Resource.Id.etname, "张三");
            Type(Resource.Id.etcard, "11010519491231002X");
            Tap(Resource.Id.btn_submitverifiedidcard);
            Assert.True(Device.WaitFor(() => Device.Current is MainActivity && Device.Toasts.Contains("提交成功，请等待审核")), Device.Dump());
            // Submitting leaves the server's certificate in the certificating state, and the Me
            // tab then opens the pending screen.
            Assert.True(me.Cert.IsCertificating);
            Tap(Tab(3).FindViewById(Resource.Id.layoutrealname));
            Assert.True(Shows<verified_realname>("审核中"), Device.Dump());
            Device.Back();

            // Auditing with null is what the test expects to pass the certificate, as the success
            // layout checked below shows.
            AppHost.State.AuditCert(me.Id, null);
            Tap(Tab(3).FindViewById(Resource.Id.layoutrealname));
            Assert.True(Device.WaitFor(() => Device.Current is verified_realname && View<View>(Resource.Id.layout_auditsuccessed).Visibility == ViewStates.Visible), Device.Dump());
        }

        [Fact]
        public void Real_name_verification_shows_a_passed_15_digit_id()
        {
            Device.Reset();
            // A certificate with CertifiTime set counts as already passed, with a 15-digit number.
            AppHost.State.AddUser("13830002302", "abc123", "me2302").Cert = new Obvono.Shared.CertificateApplyRet
            {
                CertificateInfo = new Obvono.Shared.CertificateInfo { RealName = "李四", CertNum = "110105800115001" }, CertifiTime = DateTime.UtcNow
            };
            AppHost.SignIn("13830002302");
            Device.Start(typeof(verified_realname));
            // The number is masked to 18 characters: 110 followed by 12 asterisks and then 001,
            // even though the number has only 15 digits.
            Assert.True(Shows<verified_realname>("110************001"), Device.Dump());
        }

        [Fact]
        public void Credit_mine_anothers_and_the_rules()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830002401", "me2401");
            me.Points = 250;
            Device.Start(typeof(MainActivity));
            Tap(Tab(3).FindViewById(Resource.Id.layoutstars));
            // With 250 points the screen shows level M4 and says 50 points are missing, which puts
            // the next level at 300.
            Assert.True(Shows<personalcredit>("M4"), Device.Dump());
            Assert.Contains("还差50分", Device.Dump());
            Tap(Resource.Id.txt_creadit_up);
            Assert.True(Device.WaitFor(() => Device.Current is activity_incress_credit), Device.Dump());
            Device.Back();
            // txt_creadit_down opens the page that explains lowering credit, just as
            // txt_creadit_up opens the one for raising it.
            Tap(Resource.Id.txt_creadit_down);
            Assert.True(Device.WaitFor(() => Device.Current is activity_reduce_credit), Device.Dump());

            var other = AppHost.State.AddUser("13830002402", "abc123", "other2402");
            Device.Start(typeof(look_other_info), Other(other));
            Assert.True(Shows<look_other_info>("other2402"), Device.Dump());
            Tap(Resource.Id.layoutstars);
            Assert.True(Device.WaitFor(() => Device.Current is activity_lookothercredit), Device.Dump());
            Tap(Resource.Id.lookothercredit_tvupstar);
            Assert.True(Device.WaitFor(() => Device.Current is activity_incress_credit), Device.Dump());
        }
    
        [Fact]
        public void Pick_a_place_on_the_map_and_view_a_shared_place()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830003601", "me3601");
            Device.Start(typeof(MarkLocationActivity));
            var map = View<Com.Amap.Api.Maps2d.MapView>(Resource.Id.map).Map;
            // The map centres within 0.01 degrees of the DEVICE_GPS latitude 31.2304 once the
            // camera position is set.
            Assert.True(Device.WaitFor(() => map.CameraPosition != null && Math.Abs(map.CameraPosition.Target.Latitude - 31.2304) < 0.01), Device.Dump());
            Tap(Resource.Id.btnsubmit);
            // Submitting finishes the screen, and with nothing under it the current activity
            // becomes null.
            Assert.True(Device.WaitFor(() => Device.Current == null), Device.Dump());

            var place = new Intent();
            place.PutExtra("lat", 31.2304);
            place.PutExtra("lng", 121.4737);
            place.PutExtra("address", "上海@上海@人民广场");
            Device.Start(typeof(MarkLocationActivity), place);
            // The stored address separates its parts with @, and the screen shows them joined by
            // ·.
            Assert.Equal("上海·上海·人民广场", View<TextView>(Resource.Id.tvlocation).Text);
            Tap(Resource.Id.btnsubmit);
            Assert.True(Device.WaitFor(() => Device.Current == null), Device.Dump());

            var b = new Bundle();
            b.PutString("address", "上海@上海@人民广场");
            b.PutString("username", "me3601");
            b.PutLong("userid", me.Id);
            b.PutDouble("lat", 31.2304);
            b.PutDouble("lng", 121.4737);
            // The viewing screen takes its place, name and user from a bundle whose keys differ
            // from the picking screen's extras.
            Device.Start(typeof(ViewLocationActivity), new Intent().PutExtras(b));
            Assert.True(Shows<ViewLocationActivity>("人民广场"), Device.Dump());
        }
    }
}
