/*
 * Tests the bridge between the Android push service and the app's in-process message bus.
 * SendAndCatch registers a receiver for one message type on LocalMsgCenter, sends a broadcast
 * through ComponentManager and waits up to 10 s for the message, then unregisters in all cases.
 * The second test starts XmTcpTxService with command extras and watches the host's hub for the
 * signed-in user going on and off line. Reconnects are spaced more than 3 s after
 * XmMessageClient's last connect time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using com.solredex.androidservice;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Messages;
using Obvono.Shared.Business;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using ObvoNo.Messages;
using Xunit;

namespace Obvono.Tests.Libs
{
    [Collection("Device")]
    public class ServiceBridgeTests
    {
        /// <summary>
        /// Completes Got with the first delivered message; TrySetResult ignores later deliveries
        /// instead of throwing.
        /// </summary>
        class Catcher : IMsgReceiver
        {
            public readonly TaskCompletionSource<MessageBase> Got = new TaskCompletionSource<MessageBase>();
            public int Priority { get { return 0; } }

            public Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
            {
                Got.TrySetResult(msgIntent.Msg);
                return Task.FromResult<Dictionary<string, object>>(null);
            }
        }

        static MessageBase SendAndCatch(int msgType, string msg, string chatRec)
        {
            var catcher = new Catcher();
            var id = LocalMsgCenter.Instance.RegistMsgReceiver(catcher, msgType);
            try
            {
                ComponentManager.SendBroadCastMsg(msgType, msg, chatRec);
                // Task.Wait returns false after 10000 ms without a result, and the assertion then
                // fails with this message.
                Assert.True(catcher.Got.Task.Wait(10000), "no message reached LocalMsgCenter");
                return catcher.Got.Task.Result;
            }
            finally
            {
                // Removing the receiver in finally, also after a timeout, keeps it from catching
                // messages of later tests.
                LocalMsgCenter.Instance.RemoveReceiver(id);
            }
        }

        [Fact]
        public void Broadcast_reaches_the_message_bus_as_its_message_class()
        {
            AppHost.Boot();

            var notice = SendAndCatch(AttentionMessage.SeriaTypeId, new AttentionMessage { FromUser = 42, NotiMsg = "new fan" }.ToJson(), null);
            var attention = Assert.IsType<AttentionMessage>(notice);
            Assert.Equal(42, attention.FromUser);
            Assert.Equal("new fan", attention.NotiMsg);

            // Only the chat record carries ServerId "s-1", so finding it on the received message
            // shows the record JSON was joined to the message.
            var record = new ChatMsgRecord { TaskId = "t-7", UserId = 5, ServerId = "s-1" };
            var chat = SendAndCatch(TextChatMessage.SeriaTypeId,
                new TextChatMessage { Content = "hello", TaskId = "t-7", FromUser = 5 }.ToJson(), record.ToJson());
            var text = Assert.IsType<TextChatMessage>(chat);
            Assert.Equal("hello", text.Content);
            Assert.Equal("t-7", text.LocalMsgRecord.TaskId);
            Assert.Equal("s-1", text.LocalMsgRecord.ServerId);
            // The record must also point back at the very message it was attached to.
            Assert.Same(text, text.LocalMsgRecord.ChatMsg);
        }

        [Fact]
        public void Service_started_with_cmd_3_connects_the_push_client_to_the_configured_server()
        {
            AppHost.Boot();
            Device.Reset();
            var me = AppHost.SignIn("13800000037");
            // HostOf must turn the configured address into the local test server's port, so the
            // push client logs in to the host.
            var target = new Uri(WebServiceManager.HostOf("ws://msg-api.example:5555"));
            Assert.Equal("ws://127.0.0.1:" + new Uri(AppHost.Server.Url).Port + "/", target.ToString());
            // The service drops a reconnect within 3 s of the last connect (another test's, here).
            Device.WaitFor(() => (DateTime.UtcNow - XmMessageClient.Instance.LastConTime).TotalMilliseconds > 3000, 4000);
            var context = Application.Context;
            var start = new Intent(context, typeof(XmTcpTxService));
            // The enum command is sent as an int extra under "cmd".
            start.PutExtra("cmd", (int)XmTcpTxService.TcpCommand.ReconnectServer);
            context.StartService(start);
            Assert.True(Device.WaitFor(() => AppHost.State.Hub.IsOnline(me.Id)), "the push client did not log in at " + target);

            var stop = new Intent(context, typeof(XmTcpTxService));
            stop.PutExtra("cmd", (int)XmStartCmd.CloseConnection);
            context.StartService(stop);
            Assert.True(Device.WaitFor(() => !AppHost.State.Hub.IsOnline(me.Id)), "the push client stayed on line");

            // A link the app closed itself comes back on the next start, and so does a link restarted while on
            // line (each reconnect takes a fresh local port; the old one may still linger).
            AppHost.SignIn("13800000037");
            // Three starts: the first after the close above, the next two while on line. Each
            // waits more than 3 s past the previous connect, and a changed LastConTime proves a
            // new connection rather than the old one still being on line.
            for (int i = 0; i < 3; i++)
            {
                var before = XmMessageClient.Instance.LastConTime;
                Device.WaitFor(() => (DateTime.UtcNow - before).TotalMilliseconds > 3000, 4000);
                context.StartService(start);
                Assert.True(Device.WaitFor(() => XmMessageClient.Instance.LastConTime != before && AppHost.State.Hub.IsOnline(me.Id)), "the push client did not come back, start " + i);
            }
        }
    }
}
