using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Messages;

namespace Obvono.Shared.Messages
{
    /// <summary>
    /// In-process message bus: receivers register for message types and get each message sent
    /// of those types, in IMsgReceiver.Priority order (0 first), through one MsgIntent.
    /// </summary>
    public class LocalMsgCenter
    {
        private static readonly Lazy<LocalMsgCenter> _instance = new Lazy<LocalMsgCenter>(() => new LocalMsgCenter());
        public static LocalMsgCenter Instance { get { return _instance.Value; } }

        private class Registration
        {
            public IMsgReceiver Receiver;
            public HashSet<int> MsgTypes;
        }

        private readonly object _lock = new object();
        // Insertion order is kept, so receivers of equal priority run in the order they registered.
        private readonly List<KeyValuePair<Guid, Registration>> _receivers = new List<KeyValuePair<Guid, Registration>>();

        private LocalMsgCenter()
        {
        }

        public Guid RegistMsgReceiver(IMsgReceiver receiver, params int[] msgTypes)
        {
            var id = Guid.NewGuid();
            lock (_lock)
            {
                _receivers.Add(new KeyValuePair<Guid, Registration>(id,
                    new Registration { Receiver = receiver, MsgTypes = new HashSet<int>(msgTypes ?? new int[0]) }));
            }
            return id;
        }

        public void RemoveReceiver(Guid id)
        {
            lock (_lock)
            {
                _receivers.RemoveAll(o => o.Key == id);
            }
        }

        /// <summary>
        /// Number of receivers registered for the type.
        /// </summary>
        public int MsgTypeReceiverCount(int msgType)
        {
            lock (_lock)
            {
                return _receivers.Count(o => o.Value.MsgTypes.Contains(msgType));
            }
        }

        /// <summary>
        /// Delivers msg to the receivers of its type one after another. The sender, if it is itself
        /// a receiver, is skipped; completed gets the intent after the last receiver.
        /// </summary>
        public async Task SendMsg(MessageBase msg, IMsgReceiver sender = null, Action<MsgIntent> completed = null)
        {
            if (msg == null)
            {
                return;
            }
            List<IMsgReceiver> receivers;
            lock (_lock)
            {
                receivers = _receivers.Where(o => o.Value.MsgTypes.Contains(msg.MessageType) && o.Value.Receiver != sender)
                    .Select(o => o.Value.Receiver).OrderBy(o => o.Priority).ToList();
            }
            var intent = new MsgIntent(msg);
            foreach (var receiver in receivers)
            {
                try
                {
                    await receiver.ReceiveMsg(intent);
                }
                catch (Exception ex)
                {
                    // One failing receiver must not keep the message from the others.
                    ComponentManager.Logger.Error("LocalMsgCenter", msg.MessageType + ":" + ex.Message);
                }
            }
            if (completed != null)
            {
                completed(intent);
            }
        }
    }
}
