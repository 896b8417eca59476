/*
 * Checks how the shared LocalMsgCenter singleton routes messages. Receivers register under one or
 * more type numbers. A sent message reaches only the receivers of its type, in ascending Priority,
 * whatever order they registered in. Each receiver sees the Handled flag and HandLevel left by the
 * receivers called before it. A removed receiver gets nothing more. The Receiver double records
 * each delivery as "priority:type:handled:level" and can mark the intent handled, so the order and
 * the state passed along can be read back from one list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvono.Messages;
using Obvono.Shared.Messages;
using Xunit;

namespace Obvono.Tests.Core
{
    public class MessageBusTests
    {
        class Receiver : IMsgReceiver
        {
            public Receiver(int priority, List<string> log, bool handle = false)
            {
                Priority = priority;
                _log = log;
                _handle = handle;
            }
            readonly List<string> _log;
            readonly bool _handle;
            public int Priority { get; private set; }

            public Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
            {
                // The logged values are read before this receiver changes the intent, so each
                // entry shows what earlier receivers left.
                _log.Add(Priority + ":" + msgIntent.Msg.MessageType + ":" + msgIntent.Handled + ":" + msgIntent.HandLevel);
                if (_handle)
                {
                    msgIntent.Handled = true;
                    // A handling receiver adds one to HandLevel. Later receivers with handle false
                    // leave it as it is, so they all log the same level.
                    msgIntent.HandLevel++;
                }
                return Task.FromResult<Dictionary<string, object>>(null);
            }
        }

        // Type numbers no app message uses, so other tests' receivers never see these.
        const int TypeA = 990001, TypeB = 990002;

        [Fact]
        public async Task Delivers_by_type_in_priority_order_and_shows_earlier_handling()
        {
            var log = new List<string>();
            var center = LocalMsgCenter.Instance;
            var ids = new[]
            {
                center.RegistMsgReceiver(new Receiver(5, log), TypeA),
                center.RegistMsgReceiver(new Receiver(0, log, handle: true), new[] { TypeA, TypeB }),
                center.RegistMsgReceiver(new Receiver(2, log), TypeA),
                center.RegistMsgReceiver(new Receiver(1, log), TypeB),
            };
            try
            {
                Assert.Equal(3, center.MsgTypeReceiverCount(TypeA));
                await center.SendMsg(new MessageBase { MessageType = TypeA });
                // Priority 0 runs first and sees False:0, then sets Handled and level 1.
                // Priorities 2 and 5 then see True:1. Priority 5 registered first yet comes last.
                Assert.Equal(new[] { "0:990001:False:0", "2:990001:True:1", "5:990001:True:1" }, log);

                log.Clear();
                await center.SendMsg(new LocalMessage(TypeB, "x"));
                // The priority-0 receiver registered with an array, so it also gets TypeB ahead of
                // priority 1. LocalMessage carries its type just as MessageBase does.
                Assert.Equal(new[] { "0:990002:False:0", "1:990002:True:1" }, log);
            }
            finally
            {
                // The center is a process-wide singleton, so the receivers are removed even when
                // an assertion fails. Otherwise they would stay and log later sends.
                foreach (var id in ids) center.RemoveReceiver(id);
            }
        }

        [Fact]
        public async Task Removed_or_unregistered_receivers_get_nothing()
        {
            var log = new List<string>();
            var center = LocalMsgCenter.Instance;
            var id = center.RegistMsgReceiver(new Receiver(1, log), TypeB + 10);
            // The receiver listens on TypeB+10, so this TypeA+10 message finds no receiver and the
            // log stays empty.
            await center.SendMsg(new MessageBase { MessageType = TypeA + 10 });
            center.RemoveReceiver(id);
            await center.SendMsg(new MessageBase { MessageType = TypeB + 10 });
            Assert.Empty(log);
            // After removal the type's receiver count drops back to zero.
            Assert.Equal(0, center.MsgTypeReceiverCount(TypeB + 10));
        }
    }
}
