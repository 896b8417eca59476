using System;
using System.IO;
using System.Threading;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Enums;
using Android.Host;
using Obvono.Server;
using Xunit;

namespace Obvono.Tests
{
    /// <summary>Tests that drive the one device stand-in run one at a time.</summary>
    [CollectionDefinition("Device")]
    public class DeviceCollection { }

    /// <summary>
    /// One server stand-in on a free port and one booted app for the whole test process, as a user's phone
    /// with OBVONO_SERVER pointing at the server. Tests start their screen behind Splash's genuineness check.
    /// </summary>
    static class AppHost
    {
        static readonly object gate = new object();
        static RunningServer server;

        public static RunningServer Server { get { Boot(); return server; } }

        public static ServerState State { get { return Server.State; } }

        public static void Boot()
        {
            lock (gate)
            {
                if (server != null)
                    return;
                // The server shares this process with the app, whose push client blocks pool threads while it
                // connects; enough threads are kept ready that the server still answers on a two-core machine.
                ThreadPool.SetMinThreads(64, 64);
                var data = Path.Combine(Path.GetTempPath(), "obvono-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(data);
                Environment.SetEnvironmentVariable("ANDROID_DATA_DIR", data);
                if (Environment.GetEnvironmentVariable("DEVICE_GPS") == null)
                    Environment.SetEnvironmentVariable("DEVICE_GPS", "31.2304,121.4737");
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                var url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Environment.SetEnvironmentVariable("OBVONO_SERVER", url);
                server = ServerHost.Start(url);
                Device.Boot(typeof(com.solredex.ObvonoApplication).Assembly);
            }
        }

        /// <summary>
        /// A user the server knows (made on its side when new), logged in on this device through Obvono's own
        /// UserService.Login, as the login screen does.
        /// </summary>
        public static SUser SignIn(string phone, string nickName = null, ESex sex = ESex.Male)
        {
            Boot();
            var user = State.FindByPhone(phone) ?? State.AddUser(phone, "abc123", nickName ?? "u" + phone.Substring(phone.Length - 4), sex);
            var result = Device.Run(() => BusinessManager.UserServiceInstance().Login(phone, "abc123", null, CancellationToken.None))
                .GetAwaiter().GetResult();
            Assert.True(result.Successed, "login of " + phone + ": " + result.ErrorMessage);
            return user;
        }
    }
}
