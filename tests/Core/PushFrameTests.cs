/*
 * Checks that a push frame serialized by RawRequest parses back through
 * WebSocketConnector.ParseRequest with its header and body unchanged. The first test sets every
 * header field and a JSON body holding a chat message. The second covers a frame without a body
 * and text without a terminator.
 */
using System.Text;
using Obvono.Core;
using Obvono.TcpMessage;
using ObvoNo.Messages;
using Xunit;

namespace Obvono.Tests.Core
{
    public class PushFrameTests
    {
        [Fact]
        public void A_frame_built_by_RawRequest_reads_back_as_the_connector_reads_it()
        {
            var request = new RawRequest();
            request.Header.Method = LogicRequestHeader.CMD_BC_MSG_S;
            request.Header.CurSequence = 5;
            request.Header.PredictSequence = 7;
            request.Header.MinSequence = 3;
            request.Header.ResetSeq = true;
            request.Header.SessionId = "s-1";
            request.Header.Version = WebSocketConnector.Version;
            // The content holds a blank line (CRLF CRLF) inside the body, and the assertions show
            // it survives the round trip intact.
            var chat = new TextChatMessage { TaskId = "t1", FromUser = 8, Content = "第一行\r\n\r\n第二行" };
            request.Body = new RequestBody { { "MessageType", chat.MessageType.ToString() }, { "Message", chat.ToJson() } }.ToJson();

            var text = Encoding.UTF8.GetString(request.GetMessageRequestBytes());
            var read = WebSocketConnector.ParseRequest(text);

            Assert.Equal(LogicRequestHeader.CMD_BC_MSG_S, read.Header.Method);
            Assert.Equal(new long[] { 5, 7, 3 }, new[] { read.Header.CurSequence, read.Header.PredictSequence, read.Header.MinSequence });
            Assert.True(read.Header.ResetSeq);
            Assert.Equal("s-1", read.Header.SessionId);
            // The header version was set from WebSocketConnector.Version, so this also pins that
            // constant to 10.
            Assert.Equal(10, read.Header.Version);
            // The body comes back as a JSON string that must be parsed again into a RequestBody,
            // and its Message value parsed once more into the chat type.
            var body = ((string)read.Body).ToObject<RequestBody>();
            Assert.Equal(TextChatMessage.SeriaTypeId, body["MessageType"].ToInt32());
            var back = body["Message"].ToObject<TextChatMessage>();
            Assert.Equal("第一行\r\n\r\n第二行", back.Content);
            Assert.Equal(8, back.FromUser);
        }

        [Fact]
        public void A_frame_without_body_or_without_terminator()
        {
            var ping = new RawRequest();
            ping.Header.Method = LogicRequestHeader.CMD_PING;
            var read = WebSocketConnector.ParseRequest(Encoding.UTF8.GetString(ping.GetMessageRequestBytes()));
            Assert.Equal(LogicRequestHeader.CMD_PING, read.Header.Method);
            // A frame with no body set reads back with an empty-string body, not null.
            Assert.Equal("", read.Body);

            // Bare header JSON with no frame terminator parses to null instead of a request.
            Assert.Null(WebSocketConnector.ParseRequest("{\"Method\":4}"));
        }
    }
}
