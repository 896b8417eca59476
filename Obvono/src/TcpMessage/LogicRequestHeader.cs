using Obvono.Shared.Core;

namespace Obvono.TcpMessage
{
    /// <summary>
    /// Commands of the push protocol (RequestHeader.Method). CB/BS: client to server; BC and
    /// *_S: server to client.
    /// </summary>
    public static class LogicRequestHeader
    {
        /// <summary>
        /// Log in with the stored session and the last sequence, on every open.
        /// </summary>
        public const int CMD_CB_LOGIN = 1;
        /// <summary>
        /// Confirm everything up to CurSequence.
        /// </summary>
        public const int CMD_BS_CONFIRM = 2;
        /// <summary>
        /// Ask for the messages after CurSequence.
        /// </summary>
        public const int CMD_CB_SYNC_MESSAGE = 3;
        public const int CMD_PING = 4;

        /// <summary>
        /// Login reply, with a body.
        /// </summary>
        public const int CMD_BC_LOGIN_MSG_S = 101;
        /// <summary>
        /// Messages are waiting up to PredictSequence.
        /// </summary>
        public const int CMD_BC_REQUEST_MSG_S = 102;
        /// <summary>
        /// A sequenced message (CurSequence), with a body.
        /// </summary>
        public const int CMD_BC_MSG_S = 103;
        /// <summary>
        /// A message outside the sequence, with a body.
        /// </summary>
        public const int CMD_BC_MESSAGE_S = 104;
        /// <summary>
        /// Take CurSequence as the client's sequence.
        /// </summary>
        public const int CMD_SYNC_SEQ = 105;
        public const int CMD_PONG = 106;
        /// <summary>
        /// The session is not accepted.
        /// </summary>
        public const int CMD_BS_S_CONFIRM = 107;
    }

    /// <summary>
    /// Codes passed to ProcessMessage in place of a message type.
    /// </summary>
    public enum CommandSet
    {
        /// <summary>
        /// Same code as the HTTP session timeout.
        /// </summary>
        LOGIN_SESSIONEXPIRED = ErrorCode.SessionTimeout,
    }
}
