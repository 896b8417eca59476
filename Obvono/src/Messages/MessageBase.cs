namespace Obvono.Messages
{
    /// <summary>
    /// Root of every message: pushed by the server, stored as a notice or chat line, or sent on
    /// the in-process bus (LocalMsgCenter), which routes by MessageType.
    /// </summary>
    public class MessageBase
    {
        /// <summary>
        /// Type code; each message class sets its own SeriaTypeId here.
        /// </summary>
        public int MessageType { get; set; }

        /// <summary>
        /// Text shown to the user for this message.
        /// </summary>
        public string NotiMsg { get; set; }
    }
}
