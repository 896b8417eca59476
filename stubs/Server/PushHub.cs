// Stands in for the backend's push socket (ws://msg-api.example:5555, here any WebSocket request to this
// server): the frame protocol of Obvono.TcpMessage (WebSocketConnector, RawRequest, LogicRequestHeader),
// socket login by session id, per-user sequences kept until confirmed, sync of missed messages, ping.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Obvono.Core;
using Obvono.Messages;
using Obvono.TcpMessage;

namespace Obvono.Server
{
    public class PushHub
    {
        /// <summary>A user's message line: the last sequence given and the messages not yet confirmed.</summary>
        class Line
        {
            public long Seq;
            public readonly SortedDictionary<long, string> Pending = new SortedDictionary<long, string>();
            public Conn Conn;
        }

        class Conn
        {
            public long UserId;
            public readonly Channel<string> Out = Channel.CreateUnbounded<string>();
        }

        readonly ServerState state;
        readonly Dictionary<long, Line> lines = new Dictionary<long, Line>();

        PushHub(ServerState state)
        {
            this.state = state;
        }

        public static void Map(WebApplication app, ServerState state)
        {
            var hub = new PushHub(state);
            state.Hub = hub;
            app.Use(async (ctx, next) =>
            {
                if (ctx.WebSockets.IsWebSocketRequest)
                    await hub.Serve(await ctx.WebSockets.AcceptWebSocketAsync());
                else
                    await next();
            });
        }

        Line LineOf(long userId)
        {
            Line l;
            if (!lines.TryGetValue(userId, out l))
                lines[userId] = l = new Line();
            return l;
        }

        /// <summary>Whether the user's push socket is logged in.</summary>
        public bool IsOnline(long userId)
        {
            lock (state.Sync)
                return lines.ContainsKey(userId) && lines[userId].Conn != null;
        }

        /// <summary>How many of the user's messages wait for the user's confirmation.</summary>
        public int PendingCount(long userId)
        {
            lock (state.Sync)
                return lines.ContainsKey(userId) ? lines[userId].Pending.Count : 0;
        }

        /// <summary>Sends a message to a user as the next of their sequence; kept until the user confirms it.</summary>
        public void Push(long userId, MessageBase msg)
        {
            lock (state.Sync)
            {
                var line = LineOf(userId);
                var seq = ++line.Seq;
                line.Pending[seq] = Body(msg.MessageType, msg.ToJson());
                if (line.Conn != null)
                    Send(line.Conn, new RequestHeader { Method = LogicRequestHeader.CMD_BC_MSG_S, CurSequence = seq, PredictSequence = seq, MinSequence = line.Pending.Keys.First() }, line.Pending[seq]);
            }
        }

        static string Body(int type, string json)
        {
            return new RequestBody { { "MessageType", type.ToString() }, { "Message", json } }.ToJson();
        }

        static void Send(Conn conn, RequestHeader header, string body)
        {
            conn.Out.Writer.TryWrite(new RawRequest(header) { Body = body ?? string.Empty }.Frame());
        }

        async Task Serve(WebSocket ws)
        {
            var conn = new Conn();
            var writer = Task.Run(async () =>
            {
                await foreach (var frame in conn.Out.Reader.ReadAllAsync())
                {
                    if (ws.State != WebSocketState.Open) break;
                    await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            });
            var buffer = new byte[8192];
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    var data = new List<byte>();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        data.AddRange(new ArraySegment<byte>(buffer, 0, r.Count));
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close) break;
                    // A frame is the header JSON, RawRequest.HeaderTerminatorStr, then the body (none from the app).
                    var text = Encoding.UTF8.GetString(data.ToArray());
                    var split = text.IndexOf(RawRequest.HeaderTerminatorStr, StringComparison.Ordinal);
                    if (split >= 0 && !Handle(conn, text.Substring(0, split).ToObject<RequestHeader>()))
                        break;
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (state.Sync)
                    if (conn.UserId != 0 && LineOf(conn.UserId).Conn == conn)
                        LineOf(conn.UserId).Conn = null;
                conn.Out.Writer.TryComplete();
                await writer;
                if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
                    await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
        }

        /// <summary>Answers one client frame; false ends the connection.</summary>
        bool Handle(Conn conn, RequestHeader h)
        {
            lock (state.Sync)
            {
                if (h.Method == LogicRequestHeader.CMD_PING)
                {
                    Send(conn, new RequestHeader { Method = LogicRequestHeader.CMD_PONG }, null);
                    return true;
                }
                long userId;
                if (h.Method == LogicRequestHeader.CMD_CB_LOGIN)
                {
                    if (!state.Sessions.TryGetValue(h.SessionId ?? "", out userId))
                    {
                        // Not accepted: the client treats this as an expired session.
                        Send(conn, new RequestHeader { Method = LogicRequestHeader.CMD_BS_S_CONFIRM, CurSequence = h.CurSequence }, null);
                        conn.Out.Writer.TryComplete();
                        return false;
                    }
                    var line = LineOf(userId);
                    if (line.Conn != null && line.Conn != conn)
                        line.Conn.Out.Writer.TryComplete();
                    line.Conn = conn;
                    conn.UserId = userId;
                    state.Log.LogInformation("Push login of user {User} at sequence {Seq} (server {Server})", userId, h.CurSequence, line.Seq);
                    // Nothing newer than the client's sequence waits: the client takes the server's sequence.
                    // Otherwise it is told how far to sync.
                    bool reset = h.CurSequence > line.Seq || !line.Pending.Keys.Any(k => k > h.CurSequence);
                    Send(conn, new RequestHeader
                    {
                        Method = LogicRequestHeader.CMD_BC_LOGIN_MSG_S, ResetSeq = reset,
                        CurSequence = reset ? line.Seq : h.CurSequence, PredictSequence = line.Seq
                    }, Body(0, string.Empty));
                    return true;
                }
                if (conn.UserId == 0)
                    return true;
                var l = LineOf(conn.UserId);
                if (h.Method == LogicRequestHeader.CMD_BS_CONFIRM)
                {
                    foreach (var k in l.Pending.Keys.Where(k => k <= h.CurSequence).ToList())
                        l.Pending.Remove(k);
                }
                else if (h.Method == LogicRequestHeader.CMD_CB_SYNC_MESSAGE)
                {
                    foreach (var p in l.Pending.Where(p => p.Key > h.CurSequence))
                        Send(conn, new RequestHeader { Method = LogicRequestHeader.CMD_BC_MSG_S, CurSequence = p.Key, PredictSequence = l.Seq, MinSequence = l.Pending.Keys.First() }, p.Value);
                }
                return true;
            }
        }
    }

    static class FrameExtension
    {
        public static string Frame(this RawRequest r)
        {
            return Encoding.UTF8.GetString(r.GetMessageRequestBytes());
        }
    }
}
