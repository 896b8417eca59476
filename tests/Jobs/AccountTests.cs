/*
 * Drives the app's account screens on a simulated device and checks the result against the host
 * server's in-memory state. Each test gets a booted host, a reset device and a log forwarder from
 * the constructor, and Dispose removes that forwarder. Steps go through the Screen helpers (Tap,
 * Type, View), and every wait goes through Until, which fails with a dump of the current screen.
 * Results are read back from AppHost.State (users, sessions, SMS codes, push hub) and from the
 * app's stored preferences. Tests that log in and then need the push link call PushPause first, so
 * the push service does not drop the reconnect.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using com.solredex;
using Obvono.AndroidDriver;
using Obvono.Shared.Business;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.Messages;
using Xunit;
using Xunit.Abstractions;
using static Obvono.Tests.Jobs.Screen;

namespace Obvono.Tests.Jobs
{
    /// <summary>Guide, welcome, login and the push link, auto-login, sign-up, passwords, phone, settings.</summary>
    [Collection("Device")]
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// Kept in a field so that Dispose removes the same delegate instance it added; removing a
        /// new lambda would leave this one subscribed.
        /// </summary>
        readonly Action<string> log;

        public AccountTests(ITestOutputHelper output)
        {
            // xUnit builds a new instance for each test, so every test starts from a booted host
            // and a reset device.
            AppHost.Boot();
            Device.Reset();
            log = line => output.WriteLine(line);
            // Routes the device's log lines into this test's xUnit output.
            Device.Log += log;
        }

        /// <summary>
        /// Device.Log is reached through the type, so its handlers outlive this instance; without
        /// this, later tests' lines would also go to this test's output helper.
        /// </summary>
        public void Dispose() { Device.Log -= log; }

        /// <summary>
        /// Uses WaitFor's default timeout, and on failure puts the whole screen dump in the
        /// assertion message.
        /// </summary>
        static void Until(Func<bool> condition) { Assert.True(Device.WaitFor(condition), Device.Dump()); }
        /// <summary>
        /// Matches against the dump text, so callers pass the dump's own form, such as "#id
        /// \"text\"", or a plain fragment of it.
        /// </summary>
        static void Shows(string text) { Until(() => Device.Dump().Contains(text)); }
        static void Toasted(string text) { Until(() => Device.Toasts.Contains(text)); }
        /// <summary>
        /// Also passes for a subclass of T, because it uses an `is` check.
        /// </summary>
        static void On<T>() { Until(() => Device.Current is T); }
        /// <summary>The push link may first wait out the app's own reconnect (its keep-alive gives up on a socket after 10 s).</summary>
        static void Online(long userId) { Assert.True(Device.WaitFor(() => AppHost.State.Hub.IsOnline(userId), 25000), "push link of " + userId + " not logged in"); }
        /// <summary>
        /// Waits until the server has recorded a code for this phone, then reads it again, so the
        /// latest code is returned.
        /// </summary>
        static string Sms(string phone) { Until(() => AppHost.State.LastSmsCode(phone) != null); return AppHost.State.LastSmsCode(phone); }

        /// <summary>XmTcpTxService drops a reconnect within 3 s of the last connect (no user logs in again that fast):
        /// a test that logs in right after another waits that out.</summary>
        static void PushPause()
        {
            // The wait stops once 3000 ms have passed since LastConTime, or after 4000 ms at most;
            // its result is not asserted, so the test goes on in either case.
            Device.WaitFor(() => (DateTime.UtcNow - XmMessageClient.Instance.LastConTime).TotalMilliseconds > 3000, 4000);
        }

        [Fact]
        public void Guide_pages_lead_to_the_welcome_screen()
        {
            // The guide starts on page 0, and the loop below moves it to pages 1, 2 and 3.
            Device.Start(typeof(activity_guidepage));
            var pager = View<ViewPager>(Resource.Id.viewpager);
            for (int page = 1; page < 4; page++)
            {
                // Tap the page on screen: the pager's first child, then (one page kept either side) its second.
                Device.Run(() => pager.GetChildAt(Math.Min(pager.CurrentItem, 1)).PerformClick());
                // Waits for each page to settle before the next tap, so the next tap hits the
                // child that is now on screen.
                Until(() => pager.CurrentItem == page);
            }
            Shows("#imageView4 \"image guide_red\"");
            // The start button opens the welcome screen, and the guide must finish: only that one
            // activity may remain.
            Tap(Resource.Id.btnstart);
            On<Activity_Base_Act>();
            Assert.Single(Device.Activities);
        }

        /// <summary>What Splash does behind its genuineness check: asks the server for the latest version and,
        /// when it is newer than this app's, posts the notice (10002) to the welcome screen.</summary>
        static void CheckVersionAsSplashDoes()
        {
            // Supplies this app's version code, which is sent with the request and also compared
            // against the answer.
            var device = ComponentManager.DeviceInfoProviderInstance();
            // Blocks on the task, so the check is complete before the method returns.
            var referee = WebServiceManager.Instance.RefereeServiceApi.GetReferee("", device.GetVersionCode()).GetAwaiter().GetResult();
            Assert.True(referee.Successed, referee.ErrorMessage);
            // Only a strictly newer LastVersion posts the notice. Data carries Compatible, which
            // the welcome screen uses to choose between a notice dialog and a forced update.
            if (referee.Data.LastVersion > device.GetVersionCode())
                LocalMsgCenter.Instance.SendMsg(new LocalMessage(MsgTypeEnum.NewVersionMsg, "") { Data = referee.Data.Compatible }, null, null);
        }

        [Fact]
        public void Welcome_tells_of_a_new_version_and_forces_an_incompatible_one_and_login_leads_to_sign_up()
        {
            // Welcome, then login, then the agreement link on the login screen, which opens the
            // first sign-up screen; Back there raises a dialog whose confirm button leads back to
            // the welcome screen.
            Device.Start(typeof(Activity_Base_Act));
            Tap(Resource.Id.btn_login);
            On<Activity_Login_Act>();
            Tap(Resource.Id.xieyi);
            On<Activity_Register_Frist_Act>();
            Device.Back();
            Device.TapDialogButton("确定");
            On<Activity_Base_Act>();

            // With the server's default LastVersion, no newer version is reported and no dialog
            // appears.
            CheckVersionAsSplashDoes();
            Assert.Null(Device.TopDialog);
            // State is shared with later tests, so the finally block restores LastVersion and
            // Compatible even when an assertion fails.
            try
            {
                // With LastVersion 99 the server reports a version above the app's version code,
                // so the check posts the notice and the test expects the dialog.
                AppHost.State.LastVersion = 99;
                CheckVersionAsSplashDoes();
                Shows("发现新版本");
                // Taking the "later" button closes the dialog and leaves the welcome screen in
                // place.
                Device.TapDialogButton("稍候更新");
                Until(() => Device.TopDialog == null);
                Assert.IsType<Activity_Base_Act>(Device.Current);

                // Now the same newer version is marked incompatible: the app shows a toast and
                // closes every activity within 10 s.
                AppHost.State.Compatible = false;
                CheckVersionAsSplashDoes();
                Toasted("请更新到小芒最新版本");
                Assert.True(Device.WaitUntilNoActivity(10000), Device.Dump());
            }
            finally
            {
                AppHost.State.LastVersion = null;
                AppHost.State.Compatible = true;
            }
        }

        [Fact]
        public void Login_asks_for_the_sms_code_on_a_new_device_then_opens_main_and_the_push_link()
        {
            // The phone and password typed below must match this account.
            var me = AppHost.State.AddUser("13800000401", "abc123", "n0401");
            // The account already has a device on record, so this device counts as new and the
            // login asks for an SMS code.
            me.Devices.Add("another-phone");
            PushPause();
            Device.Start(typeof(Activity_Base_Act));
            Tap(Resource.Id.btn_login);
            On<Activity_Login_Act>();
            Type(Resource.Id.etphone, "13800000401");
            Type(Resource.Id.etpwd, "abc123");
            Tap(Resource.Id.btn_login);
            Shows("#tverror \"在新设备上登录,请输入短信验证码\"");
            Tap(Resource.Id.btngetcode);
            var code = Sms("13800000401");
            // Picks a code that cannot be the real one: if the server sent 000000, it types
            // 000001.
            Type(Resource.Id.etcode, code == "000000" ? "000001" : "000000");
            Tap(Resource.Id.btn_login);
            Shows("#tverror \"验证码错误\"");
            Type(Resource.Id.etcode, code);
            Tap(Resource.Id.btn_login);
            On<MainActivity>();
            // After login, main must be the only activity left.
            Assert.Single(Device.Activities);
            Online(me.Id);
            // The server records this device among the user's devices once the login succeeds.
            Assert.Contains(me.Devices, d => d != "another-phone");
        }

        [Fact]
        public void Login_cancelled_while_the_server_is_busy_logs_nobody_in()
        {
            var me = AppHost.State.AddUser("13800000402", "abc123", "n0402");
            Device.Start(typeof(Activity_Login_Act));
            Type(Resource.Id.etphone, "13800000402");
            Type(Resource.Id.etpwd, "abc123");
            // Holds AppHost.State.Sync while tapping login, waiting for the progress dialog and
            // pressing Back, and releases it only after the cancel.
            lock (AppHost.State.Sync)
            {
                Tap(Resource.Id.btn_login);
                Until(() => Device.TopDialog != null);
                System.Threading.Thread.Sleep(500);
                Device.Back();
            }
            // Passes only if, for 2 s, the stored LoginXmUserId never becomes this user's id;
            // WaitFor returning false is the expected outcome.
            Assert.False(Device.WaitFor(() => ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0) == me.Id, 2000));
            Assert.IsType<Activity_Login_Act>(Device.Current);
        }

        [Fact]
        public void Auto_login_uses_the_stored_login_until_the_account_logs_in_elsewhere()
        {
            var me = AppHost.SignIn("13800000501");
            var users = BusinessManager.UserServiceInstance();
            // The first auto-login reuses the login that SignIn stored, and succeeds.
            Assert.True(users.AutoLogin().GetAwaiter().GetResult().Successed);

            // A second server session for the same user stands for a login on another phone.
            AppHost.State.NewSession(me.Id);
            var again = users.AutoLogin().GetAwaiter().GetResult();
            Assert.Equal(Obvono.Shared.Core.ErrorCode.LoginOnOther, again.ErrorCode);
            // Clearing the stored login info is waited for, because it may finish after AutoLogin
            // returns.
            Until(() => string.IsNullOrEmpty(ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo")));
        }

        [Fact]
        public void Sign_up_with_sms_code_invite_code_and_photo_registers_and_logs_in()
        {
            var inviter = AppHost.State.AddUser("13800000601", "abc123", "n0601");
            PushPause();
            // The finally below clears DEVICE_PICK_FILE so that later tests do not get this photo
            // when they pick a file.
            PickablePhoto();
            try
            {
                Device.Start(typeof(Activity_Base_Act));
                Tap(Resource.Id.btn_signup);
                On<Activity_Register_Frist_Act>();
                Type(Resource.Id.et_phone, "13800000602");
                Tap(Resource.Id.bt_get_code);
                // The code is read from the server state and typed in directly.
                Type(Resource.Id.et_code, Sms("13800000602"));
                // The invite-code screen submits the inviter's code and returns to the first
                // sign-up screen.
                Tap(Resource.Id.icode);
                On<activity_invitation_code>();
                Type(Resource.Id.etcode, inviter.InviteCode);
                Tap(Resource.Id.btnsubmit);
                On<Activity_Register_Frist_Act>();
                Tap(Resource.Id.btn_agree);
                On<Activity_Register_Second_Act>();
                Type(Resource.Id.et_nickName, "新人0602");
                Type(Resource.Id.etpwd, "pw0602");
                Tap(Resource.Id.layout_male);
                Tap(Resource.Id.birth);
                // The picker is changed on the UI thread through Device.Run, then confirmed with
                // its positive button.
                Device.Run(() => ((DatePickerDialog)Device.TopDialog).DatePicker.DateTime = new DateTime(1995, 6, 20));
                Device.TapDialogButton("positive");
                // The date field shows the month and day without leading zeros.
                Shows("#birth \"1995-6-20\"");
                Tap(Resource.Id.layoutheadimg);
                Shows("#iv_headimg \"image bitmap 500x500\"");
                Tap(Resource.Id.btn_start);
                On<MainActivity>();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_PICK_FILE", null);
            }
            var me = AppHost.State.FindByPhone("13800000602");
            Assert.Equal("新人0602", me.NickName);
            Assert.Equal("pw0602", me.Password);
            Assert.Equal(Obvono.Enums.ESex.Male, me.Sex);
            // Only the date part is compared, so any time of day stored on the server is ignored.
            Assert.Equal(new DateTime(1995, 6, 20), me.BirthDay.Date);
            Assert.Equal(inviter.InviteCode, me.InvitedBy);
            // The head image key must name an object stored on the server, which shows the upload
            // happened.
            Assert.True(AppHost.State.Objects.ContainsKey(me.HeadImg), me.HeadImg);
            Online(me.Id);
        }

        [Fact]
        public void Forgotten_password_is_reset_with_an_sms_code_from_the_login_screen()
        {
            var me = AppHost.State.AddUser("13800000701", "abc123", "n0701");
            Device.Start(typeof(Activity_Login_Act));
            Tap(Resource.Id.forgetpwd);
            On<activity_pwdrecovery1>();
            Type(Resource.Id.etPhone, "13800000701");
            Tap(Resource.Id.btnCode);
            Type(Resource.Id.etCode, Sms("13800000701"));
            Tap(Resource.Id.bt_next);
            On<activity_pwdrecovery2>();
            Type(Resource.Id.et_NewPwd, "new0701");
            Tap(Resource.Id.btn_submit);
            On<Activity_Login_Act>();
            // Back on the login screen, the phone field is filled with the phone whose password
            // was reset.
            Shows("#etphone \"13800000701\"");
            Toasted("请使用新密码登录");
            Assert.Equal("new0701", me.Password);
        }

        [Fact]
        public void Sms_codes_are_refused_when_wrong_or_already_used()
        {
            AppHost.State.AddUser("13800000702", "abc123", "n0702");
            var api = WebServiceManager.Instance.UserManageServiceApi;
            // Before any code has been sent, checking a code fails.
            Assert.False(api.CheckResetPwCode("13800000702", "123456").GetAwaiter().GetResult().Successed);
            Assert.True(api.GetResetPwCode("13800000702").GetAwaiter().GetResult().Successed);
            var code = AppHost.State.LastSmsCode("13800000702");
            // Again picks a code that cannot be the real one.
            var wrong = code == "000000" ? "000001" : "000000";
            Assert.False(api.CheckResetPwCode("13800000702", wrong).GetAwaiter().GetResult().Successed);
            Assert.False(api.ResetPassWord("13800000702", "new0702", wrong).GetAwaiter().GetResult().Successed);
            Assert.True(api.ResetPassWord("13800000702", "new0702", code).GetAwaiter().GetResult().Successed);
            // A code that has been used once is refused, so the password stays at new0702.
            Assert.False(api.ResetPassWord("13800000702", "again0702", code).GetAwaiter().GetResult().Successed);
            Assert.Equal("new0702", AppHost.State.FindByPhone("13800000702").Password);
        }

        [Fact]
        public void Password_is_changed_after_the_old_one_is_checked()
        {
            var me = AppHost.SignIn("13800000801");
            Device.Start(typeof(activity_set));
            Tap(Resource.Id.layoutaccount);
            On<activity_accountwithsafe>();
            Tap(Resource.Id.layoutmodfypwd);
            On<activity_modifypassword>();
            // The wrong old password gives a toast and keeps the user on the same screen.
            Type(Resource.Id.etoldpwd, "abc999");
            Tap(Resource.Id.btnnext);
            Toasted("密码错误");
            Type(Resource.Id.etoldpwd, "abc123");
            Tap(Resource.Id.btnnext);
            On<activity_setnewpassword>();
            Type(Resource.Id.etpwd, "new0801");
            // The repeated password differs from the first, so the submit is refused with a
            // mismatch toast.
            Type(Resource.Id.etrepwd, "new0802");
            Tap(Resource.Id.btnsubmit);
            Toasted("两次输入密码不一致");
            Type(Resource.Id.etrepwd, "new0801");
            Tap(Resource.Id.btnsubmit);
            On<activity_accountwithsafe>();
            Toasted("密码修改成功");
            Assert.Equal("new0801", me.Password);
            // The stored login info is rewritten with the new password.
            Assert.Contains("new0801", ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo"));
        }

        [Fact]
        public void Bound_phone_is_changed_with_the_password_and_an_sms_code_to_the_new_phone()
        {
            var me = AppHost.SignIn("13800000901");
            Device.Start(typeof(activity_set));
            Tap(Resource.Id.layoutaccount);
            On<activity_accountwithsafe>();
            Tap(Resource.Id.layoutphonebind);
            On<activity_phonebind>();
            // The bound phone is shown masked: country prefix, the first three digits, six stars,
            // then the last two digits.
            Shows("#tvbindphone \"+86 138******01\"");
            Tap(Resource.Id.layoutmodifyphone);
            On<activity_modifyphonebind_first>();
            // Changing the phone requires the login password first, and then an SMS code sent to
            // the new phone.
            Type(Resource.Id.etloginpwd, "abc123");
            Tap(Resource.Id.btnnext);
            On<activity_setnewphone>();
            Type(Resource.Id.etphone, "13800000902");
            Tap(Resource.Id.btngetcode);
            Type(Resource.Id.etcode, Sms("13800000902"));
            Tap(Resource.Id.btnsubmit);
            On<activity_accountwithsafe>();
            Toasted("绑定成功");
            Assert.Equal("13800000902", me.Phone);
        }

        [Fact]
        public void Settings_replay_the_guides_and_log_out_to_the_welcome_screen_so_auto_login_fails()
        {
            var me = AppHost.SignIn("13800001001");
            // Main is started under settings, so the sign-out must close both activities; the
            // single-activity check below depends on this.
            Device.Start(typeof(MainActivity));
            Device.Start(typeof(activity_set));
            Tap(Resource.Id.layoutguide);
            Device.TapDialogButton("打开");
            Toasted("新手指引已打开");
            // The IsNewReg flag is stored per user id, and opening the guides sets it back to
            // true.
            Assert.True(ComponentManager.PreferenceProviderInstance().GetBool("IsNewReg", me.Id));

            // Signing out goes through two dialogs, one choosing "log out" and one confirming it.
            Tap(Resource.Id.layoutsignout);
            Device.TapDialogButton("退出当前账号");
            Device.TapDialogButton("退出");
            On<Activity_Base_Act>();
            Assert.Single(Device.Activities);
            // The server session and the stored login info are both removed, so a later auto-login
            // has nothing to use.
            Until(() => !AppHost.State.Sessions.ContainsValue(me.Id));
            Until(() => string.IsNullOrEmpty(ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo")));
            Assert.False(BusinessManager.UserServiceInstance().AutoLogin().GetAwaiter().GetResult().Successed);
        }

        [Fact]
        public void Settings_close_the_app_and_its_push_link()
        {
            var me = AppHost.SignIn("13800001002");
            PushPause();
            Device.Start(typeof(MainActivity));
            // Starts the push service with cmd 3 from the current activity, on the UI thread, then
            // waits until the hub shows the user online.
            var service = new Intent(Device.Current, typeof(com.solredex.androidservice.XmTcpTxService));
            service.PutExtra("cmd", 3);
            Device.Run(() => Device.Current.StartService(service));
            Online(me.Id);
            Device.Start(typeof(activity_set));
            Tap(Resource.Id.layoutsignout);
            // The same button label is tapped in two successive dialogs.
            Device.TapDialogButton("关闭小柚");
            Device.TapDialogButton("关闭小柚");
            // Closing the app finishes every activity within 10 s and takes the user off the push
            // hub.
            Assert.True(Device.WaitUntilNoActivity(10000), Device.Dump());
            Until(() => !AppHost.State.Hub.IsOnline(me.Id));
        }
    }
}
