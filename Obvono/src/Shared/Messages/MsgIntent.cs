using Obvono.Messages;

namespace Obvono.Shared.Messages
{
    /// <summary>
    /// One delivery of a message through LocalMsgCenter; the same intent passes every receiver in
    /// Priority order, so a receiver sees what earlier ones marked.
    /// </summary>
    public class MsgIntent
    {
        public MsgIntent(MessageBase msg)
        {
            Msg = msg;
        }

        public MessageBase Msg { get; private set; }

        /// <summary>
        /// An earlier receiver has dealt with the message (e.g. the screen showing it).
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// How many receivers have used the message.
        /// </summary>
        public int HandLevel { get; set; }
    }
}
