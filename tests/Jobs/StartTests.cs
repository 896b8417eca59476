/*
 * Drives the app's first screens on the device host. One test finds the single activity marked as
 * main launcher, checks that it is Splash, starts it and expects every activity to be gone, with a
 * toast containing the checked text. The other goes from the welcome screen to login, where a
 * phone number alone must not get past the login button, then back and on to sign-up. Each test
 * boots the host and resets the device first, so activities left by earlier tests in the shared
 * "Device" collection do not leak in.
 */
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Host;
using Android.Widget;
using com.solredex;
using Xunit;
using Xunit.Abstractions;

namespace Obvono.Tests.Jobs
{
    /// <summary>The start, and the welcome screen's way to login and sign-up.</summary>
    [Collection("Device")]
    public class StartTests
    {
        readonly ITestOutputHelper output;
        public StartTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Splash_refuses_an_unsigned_install_and_leaves_no_activity()
        {
            AppHost.Boot();
            Device.Reset();
            // Single throws when no type, or more than one, carries MainLauncher = true, so the
            // test fails here rather than start the wrong activity; the null-conditional maps
            // types with no ActivityAttribute to null, which never equals true.
            var launcher = typeof(Splash).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);
            Assert.Equal(typeof(Splash), launcher);
            Device.Start(launcher);
            Assert.True(Device.WaitUntilNoActivity(10000), Device.Dump());
            Assert.Contains(Device.Toasts, t => t.Contains("病毒"));
        }

        [Fact]
        public void Welcome_opens_login_and_sign_up()
        {
            AppHost.Boot();
            Device.Reset();
            var welcome = Device.Start(typeof(Activity_Base_Act));
            Device.Run(() => welcome.FindViewById<Button>(Resource.Id.btn_login).PerformClick());
            Assert.True(Device.WaitFor(() => Device.Current is Activity_Login_Act), Device.Dump());
            var login = Device.Current;
            // The button is looked up once and kept, so the Enabled check after the click reads
            // that same view instance.
            var button = Device.Run(() => login.FindViewById<Button>(Resource.Id.btn_login));
            Device.Run(() => login.FindViewById<EditText>(Resource.Id.etphone).Text = "13840000001");
            Device.Run(() => button.PerformClick());
            output.WriteLine(Device.Dump());
            // After a click with only a phone number typed, the test expects the button to be
            // disabled and the login activity to stay on top.
            Assert.False(Device.Run(() => button.Enabled));
            Assert.Same(login, Device.Current);

            Device.Back();
            // Reference equality with the saved activity shows that Back returned to the very
            // welcome instance, which opening login therefore left in place.
            Assert.True(Device.WaitFor(() => Device.Current == welcome), Device.Dump());
            Device.Run(() => welcome.FindViewById<Button>(Resource.Id.btn_signup).PerformClick());
            Assert.True(Device.WaitFor(() => Device.Current is Activity_Register_Frist_Act), Device.Dump());
            output.WriteLine(Device.Dump());
        }
    }
}
