using System.Collections.Generic;
using System.Text;
using Obvono.Core;

namespace Obvono.TcpMessage
{
    /// <summary>
    /// Header of a push frame, as JSON before RawRequest.HeaderTerminatorStr.
    /// </summary>
    public class RequestHeader
    {
        /// <summary>
        /// Command (LogicRequestHeader.CMD_*).
        /// </summary>
        public int Method { get; set; }
        public long CurSequence { get; set; }
        public long PredictSequence { get; set; }
        public long MinSequence { get; set; }
        public bool ResetSeq { get; set; }
        public string SessionId { get; set; }
        public int Version { get; set; }
    }

    /// <summary>
    /// Body of a frame carrying a message: "MessageType" (the type code) and "Message" (its JSON).
    /// </summary>
    public class RequestBody : Dictionary<string, string>
    {
    }

    /// <summary>
    /// A push frame: UTF-8 of the header JSON, HeaderTerminatorStr, then the body text.
    /// </summary>
    public class RawRequest : IRequestInfo<RequestHeader, object>
    {
        /// <summary>
        /// Ends the header. JSON as written here never holds a raw line break, so the first
        /// occurrence is the split.
        /// </summary>
        public static string HeaderTerminatorStr = "\r\n\r\n";

        public RawRequest() : this(new RequestHeader())
        {
        }

        public RawRequest(RequestHeader header)
        {
            Header = header;
        }

        public RequestHeader Header { get; private set; }

        /// <summary>
        /// Body text (a RequestBody's JSON); another object is written as its JSON.
        /// </summary>
        public object Body { get; set; }

        public byte[] GetMessageRequestBytes()
        {
            var body = Body == null ? string.Empty : (Body as string ?? Body.ToJson());
            return Encoding.UTF8.GetBytes(Header.ToJson() + HeaderTerminatorStr + body);
        }
    }

    /// <summary>
    /// A frame sent by the app's own logic with a body.
    /// </summary>
    public class LogicRequest : RawRequest
    {
    }
}
