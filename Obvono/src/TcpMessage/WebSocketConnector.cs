/*
 * Keeps a WebSocket link to a server, sends a login request on every open, and hands server
 * messages in sequence order to a subclass's ProcessMessage. A subclass calls InitClient first and
 * then ConnectorAndLogin. Connect rebuilds the socket under a static lock and blocks on WaitEvent
 * until the Opened, Closed or Error handler sets it. SendKeepAlive pings and reconnects when no
 * message arrives within the timeout. Each incoming text is split into a header and a body, and
 * the header's sequence numbers are compared with ClientSequence, which is stored per user in
 * preferences; messages that arrive early are parked, drained in order and confirmed back to the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using SuperSocket.ClientEngine;
using WebSocket4Net;
using Obvono.AndroidDriver;
using Obvono.Core;

namespace Obvono.TcpMessage
{
    public class WebSocketConnector : IDisposable
    {
        /// <summary>
        /// Stored through the preference provider rather than in a field, so the flag outlives this
        /// object. ConnectorAndLogin sets it true, ClientLogout sets it false, and the Error
        /// handler only reconnects while it is true.
        /// </summary>
        public bool KeepConnection
        {
            get { return ComponentManager.PreferenceProviderInstance().GetBool("KeepConnection", 0); }
            set { ComponentManager.PreferenceProviderInstance().SaveBool("KeepConnection", value, 0); }
        }

        public DateTime LastConTime { get { return _lastConTime; } }

        /// <summary>
        /// False before InitClient has run, because no socket exists yet.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (webSocketClient == null)
                {
                    return false;
                }
                return webSocketClient.State == WebSocket4Net.WebSocketState.Open;
            }
        }

        public bool IsInited
        {
            get { return webSocketClient != null; }
        }

        public void ClientLogout()
        {
            // The flag is cleared before Close, so any handler that fires during the close already
            // sees it false.
            KeepConnection = false;
            if (webSocketClient != null)
            {
                webSocketClient.Close();
            }
        }

        public string SessionId
        {
            get { return ComponentManager.PreferenceProviderInstance().GetString("SessionId", 0); }
        }

        public long LoginXmUserId { get { return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0); } }

        /// <summary>
        /// Holds the last sequence applied in order, and is saved under LoginXmUserId so each
        /// logged-in user keeps a separate counter. Every outgoing header carries it as
        /// CurSequence.
        /// </summary>
        public long ClientSequence
        {
            get
            {
                return ComponentManager.PreferenceProviderInstance().GetInt64("ClientSequence", LoginXmUserId);
            }
            set
            {
                ComponentManager.PreferenceProviderInstance().SaveInt64("ClientSequence", value, LoginXmUserId);
            }
        }
        public DateTime LastActiveTime { get { return _lastActiviteTime; } }

        /// <summary>
        /// Connect calls this again for every reconnect, after it has detached the handlers from
        /// the old socket. Automatic pings are turned off, so liveness depends on SendKeepAlive
        /// sending CMD_PING.
        /// </summary>
        protected void InitClient(WebSocketVersion version, string url)
        {
            clientUrl = url;
            webSocketClient = new WebSocket(url, "", WebSocketVersion.Rfc6455);
            webSocketClient.EnableAutoSendPing = false;
            webSocketClient.Security.AllowUnstrustedCertificate = false;
            webSocketClient.Opened += webSocketClient_Opened;
            webSocketClient.Closed += webSocketClient_Closed;
            webSocketClient.DataReceived += webSocketClient_DataReceived;
            webSocketClient.MessageReceived += webSocketClient_MessageReceived;
            webSocketClient.Error += webSocketClient_Error;
        }

        /// <summary>
        /// Does nothing before InitClient. Connect runs on a pool thread because it can block for
        /// up to 30 s, first on closing the old socket and then on opening the new one.
        /// </summary>
        public async void ConnectorAndLogin()
        {
            if (webSocketClient == null)
            {
                return;
            }
            KeepConnection = true;
            await Task.Run(() => Connect());
        }

        /// <summary>
        /// Returns true when there is nothing to check, either no socket or KeepConnection false,
        /// so only a false result asks for action. It is false when the socket is not open or when
        /// the last message is older than MinHeartMs. For example, a last message 200 s ago exceeds
        /// 180000 ms and gives false.
        /// </summary>
        public bool IsRealConnected()
        {
            if (webSocketClient == null || !this.IsInited)
            {
                return true;
            }
            if (!this.KeepConnection)
            {
                return true;
            }
            if (!this.IsConnected)
            {
                return false;
            }
            if ((DateTime.UtcNow - LastActiveTime).TotalMilliseconds > MinHeartMs)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Blocks the caller for up to KeepAliveTimeOut.
        /// </summary>
        public void SendKeepAlive()
        {
            // Within 2000 ms of the last open no ping is sent, because the login exchange has only
            // just started.
            if (LastConTime != DateTime.MinValue)
            {
                var setupms = DateTime.UtcNow - LastConTime;
                if (setupms.TotalMilliseconds < 2000)
                {
                    return;
                }
            }
            // Clearing the event first means that only a message arriving after this ping ends the
            // wait.
            KeepAliveEvent.Reset();
            this.Cmd_Ping();
            KeepAliveEvent.WaitOne(KeepAliveTimeOut);
            // If a pong comes back after 1.5 s, pigms is about 1500, which is not above 10000, so
            // nothing happens. Once Connect has reset the activity time to MinValue, the value is
            // huge and a reconnect follows.
            var pigms = (DateTime.UtcNow - LastActiveTime).TotalMilliseconds;
            if (pigms > KeepAliveTimeOut)
            {
                Connect();
            }
        }

        private void Connect()
        {
            // conObj is static, so reconnects from every connector in the process run one at a
            // time.
            lock (conObj)
            {
                try
                {
                    // Returns at once if a connect is already in flight, so a second caller does
                    // not start another one.
                    if (webSocketClient.State == WebSocket4Net.WebSocketState.Connecting)
                    {
                        return;
                    }
                    if (webSocketClient.State == WebSocket4Net.WebSocketState.Open)
                    {
                        // Drops any stale signal so that the wait below ends on this close.
                        WaitEvent.Reset();
                        webSocketClient.Close();
                        WaitEvent.WaitOne(KeepAliveTimeOut);
                    }
                    // The link counts as stale until Opened records a fresh time.
                    _lastActiviteTime = DateTime.MinValue;
                    // The old socket may still be settling its close, so it is not opened again. Its
                    // handlers come off, so its late Closed or Error can neither wake the wait below
                    // nor start a retry, and a fresh socket is made for the same url.
                    webSocketClient.Opened -= webSocketClient_Opened;
                    webSocketClient.Closed -= webSocketClient_Closed;
                    webSocketClient.DataReceived -= webSocketClient_DataReceived;
                    webSocketClient.MessageReceived -= webSocketClient_MessageReceived;
                    webSocketClient.Error -= webSocketClient_Error;
                    InitClient(WebSocketVersion.Rfc6455, clientUrl);
                    // The reset comes before Open so that an earlier signal cannot end the 20 s
                    // wait early. The wait ends when Opened, Closed or Error sets the event; any
                    // exception is swallowed.
                    WaitEvent.Reset();
                    webSocketClient.Open();
                    WaitEvent.WaitOne(20000);

                }
                catch (Exception)
                {
                }


            }
        }
        /// <summary>
        /// Appends a line with the local time and the message to conlog.txt under the device temp
        /// path, and creates the folder if it is missing.
        /// </summary>
        private void WriteConLog(string msg)
        {
            var conLog = Path.Combine(ComponentManager.DeviceInfoProviderInstance().TempFilePath(), "conlog.txt");
            var dir = Path.GetDirectoryName(conLog);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.AppendAllText(conLog, DateTime.Now.ToString() + ";" + msg + Environment.NewLine);
        }
        static object conObj = new object();

        protected void webSocketClient_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Any server message counts as activity and releases a SendKeepAlive that is waiting.
            // A text without a header terminator is ignored.
            _lastActiviteTime = DateTime.UtcNow;
            KeepAliveEvent.Set();
            var requestMsg = ParseRequest(e.Message);
            if (requestMsg == null)
            {
                return;
            }
            switch (requestMsg.Header.Method)
            {
                // Reports session expiry to the subclass unless CurSequence is listed in pHistory.
                case LogicRequestHeader.CMD_BS_S_CONFIRM:
                    if (CheckMsgProcess(requestMsg.Header.CurSequence))
                    {
                        this.ProcessMessage((int)CommandSet.LOGIN_SESSIONEXPIRED, string.Empty);
                    }
                    break;
                case LogicRequestHeader.CMD_BC_REQUEST_MSG_S:
                    // The server announces messages up to PredictSequence. If that is not beyond
                    // what has already been applied, the announcement is ignored. Otherwise the
                    // parked messages are dropped, the target is set and a sync is requested.
                    if (requestMsg.Header.PredictSequence <= ClientSequence)
                    {
                        return;
                    }
                    tempMsgs.Clear();
                    sequenceToReciev = requestMsg.Header.PredictSequence;
                    this.Cmd_SyncRequest();
                    break;
                // This is the reply to the login request. With ResetSeq the server's sequence is
                // adopted as it stands. Without it, a lower CurSequence is treated as stale and
                // the message is dropped, while a higher one moves the counter forward.
                case LogicRequestHeader.CMD_BC_LOGIN_MSG_S:
                    tempMsgs.Clear();
                    if (requestMsg.Header.ResetSeq)
                    {
                        this.ClientSequence = requestMsg.Header.CurSequence;
                    }
                    else
                    {
                        if (requestMsg.Header.CurSequence < ClientSequence)
                        {
                            return;
                        }
                        if (requestMsg.Header.CurSequence > ClientSequence)
                        {
                            this.ClientSequence = requestMsg.Header.CurSequence;
                        }
                    }
                    var loginBody = (requestMsg.Body as string).ToObject<RequestBody>();
                    this.ProcessMessageInternal(loginBody["MessageType"].ToInt32(), loginBody["Message"]);
                    // When PredictSequence equals CurSequence nothing is outstanding, so the
                    // target goes to 0 and a confirm is sent. Otherwise the remaining messages are
                    // requested.
                    if (requestMsg.Header.PredictSequence == requestMsg.Header.CurSequence)
                    {
                        this.sequenceToReciev = 0;
                        this.Cmd_ConfirmSquence();
                    }
                    else
                    {
                        this.sequenceToReciev = requestMsg.Header.PredictSequence;
                        this.Cmd_SyncRequest();
                    }
                    break;
                case LogicRequestHeader.CMD_SYNC_SEQ:
                    {
                        // Overwrites the counter with no comparison, even when the new value is
                        // lower.
                        this.ClientSequence = requestMsg.Header.CurSequence;
                    }
                    break;
                case LogicRequestHeader.CMD_PONG:
                    KeepAliveEvent.Set();
                    break;
                case LogicRequestHeader.CMD_BC_MESSAGE_S:
                    // Delivered at once, with no sequence check and no parking.
                    var requestBody = ((string)requestMsg.Body).ToObject<RequestBody>();
                    this.ProcessMessageInternal(requestBody["MessageType"].ToInt32(), requestBody["Message"]);

                    break;
                case LogicRequestHeader.CMD_BC_MSG_S:
                    // The target only ever moves up.
                    if (requestMsg.Header.PredictSequence > sequenceToReciev)
                    {
                        sequenceToReciev = requestMsg.Header.PredictSequence;
                    }
                    // If the server no longer holds older messages, the counter jumps past the
                    // gap. For example, with ClientSequence 5 and MinSequence 9 the counter
                    // becomes 8.
                    if (ClientSequence < requestMsg.Header.MinSequence - 1)
                    {
                        ClientSequence = requestMsg.Header.MinSequence - 1;
                    }
                    // A repeat of a sequence below the counter is dropped.
                    if (requestMsg.Header.CurSequence < ClientSequence)
                    {
                        return;
                    }
                    // If the counter has already reached the target, a confirm is sent and this
                    // message is not applied.
                    if (sequenceToReciev == ClientSequence)
                    {
                        Cmd_ConfirmSquence();
                        return;
                    }
                    // This is the next expected sequence. For example, with the counter at 7,
                    // sequence 8 is applied, and then parked messages 9 and 10 follow in the loop
                    // below.
                    if (requestMsg.Header.CurSequence == ClientSequence + 1)
                    {
                        ClientSequence++;
                        var messageBody = ((string)requestMsg.Body).ToObject<RequestBody>();
                        if (CheckMsgProcess(ClientSequence))
                        {
                            this.ProcessMessageInternal(messageBody["MessageType"].ToInt32(), messageBody["Message"]);
                        }
                        if (ClientSequence == sequenceToReciev)
                        {
                            Cmd_ConfirmSquence();
                        }
                        else
                        {
                            // The loop stops at the first gap or when the target is reached.
                            while (tempMsgs.ContainsKey(ClientSequence + 1))
                            {
                                ClientSequence++;
                                var messageTempRaw = tempMsgs[ClientSequence];
                                tempMsgs.Remove(ClientSequence);
                                var messageBodyTemp = ((string)messageTempRaw.Body).ToObject<RequestBody>();
                                if (CheckMsgProcess(ClientSequence))
                                {
                                    this.ProcessMessageInternal(messageBodyTemp["MessageType"].ToInt32(), messageBodyTemp["Message"]);
                                }
                                if (ClientSequence == sequenceToReciev)
                                {
                                    Cmd_ConfirmSquence();
                                    break;
                                }
                                else
                                {
                                    // During a long drain a confirm is sent whenever more than 10
                                    // messages have been applied since the last one. For example,
                                    // with sequenceConfirmed at 20, reaching 31 sends a confirm.
                                    if (ClientSequence - sequenceConfirmed > 10)
                                    {
                                        Cmd_ConfirmSquence();
                                    }
                                }

                            }
                        }

                    }
                    else
                    {
                        // An out-of-order message is held by its sequence. A resend of a
                        // sequence already parked replaces the held copy.
                        tempMsgs[requestMsg.Header.CurSequence] = requestMsg;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns false only for a sequence that has a key in pHistory.
        /// </summary>
        private bool CheckMsgProcess(long seq)
        {
            if (pHistory.ContainsKey(seq))
            {
                return false;
            }
            return true;
        }

        void webSocketClient_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // Ends a wait in Connect without waiting for the 20 s timeout.
            WaitEvent.Set();
            // Only one automatic reconnect per error streak. The flag clears again in Opened. A logged-out
            // client (its own Close raises the error) does not reconnect.
            if (!IsRetryed && KeepConnection)
            {
                IsRetryed = true;
                // The library marks this socket closed only after the handler returns; a retry made
                // inside it would be marked closed too, so it runs afterwards.
                Task.Run(() => Connect());
            }
        }

        void webSocketClient_DataReceived(object sender, DataReceivedEventArgs e)
        {
        }

        void webSocketClient_Closed(object sender, EventArgs e)
        {
            // Ends a wait in Connect, either on closing the old socket or on opening the new one.
            WaitEvent.Set();
        }

        void webSocketClient_Opened(object sender, EventArgs e)
        {
            // Clearing the flag allows the next error to start a new automatic reconnect.
            IsRetryed = false;
            WaitEvent.Set();
            // _lastConTime starts SendKeepAlive's 2 s quiet window.
            _lastConTime = DateTime.UtcNow;
            _lastActiviteTime = DateTime.UtcNow;
            PutLoginInfo();
        }

        private void PutLoginInfo()
        {
            //Login
            this.SendRequest(LogicRequestHeader.CMD_CB_LOGIN);
        }

        #region 信令发送
        /// <summary>
        /// The confirmed mark is set before sending, so the count of more than 10 in the drain loop
        /// starts from here. The server learns the sequence from the header's CurSequence.
        /// </summary>
        private void Cmd_ConfirmSquence()
        {
            this.sequenceConfirmed = ClientSequence;
            this.SendRequest(LogicRequestHeader.CMD_BS_CONFIRM);
        }
        private void Cmd_SyncRequest()
        {
            this.SendRequest(LogicRequestHeader.CMD_CB_SYNC_MESSAGE);
        }
        private void Cmd_Ping()
        {
            this.SendRequest(LogicRequestHeader.CMD_PING);
        }
        #endregion

        /// <summary>
        /// Searches for the header terminator with an ordinal comparison. The text before it is
        /// deserialized as the header and the text after it is kept raw as the body. Without a
        /// terminator the message is logged and null is returned.
        /// </summary>
        public static RawRequest ParseRequest(string message)
        {
            var headerSplitIndex = message.IndexOf(RawRequest.HeaderTerminatorStr, StringComparison.Ordinal);
            if (headerSplitIndex < 0)
            {
                ComponentManager.Logger.Info("ParseRequest", "消息格式错误");
                return null;
            }
            var header = message.Substring(0, headerSplitIndex).ToObject<RequestHeader>();
            var body = message.Substring(headerSplitIndex + RawRequest.HeaderTerminatorStr.Length);

            return new RawRequest(header) { Body = body };
        }

        /// <summary>
        /// Sends a request with only a header and the given command.
        /// </summary>
        private void SendRequest(int cmd)
        {
            var request = new RawRequest();
            request.Header.CurSequence = ClientSequence;
            request.Header.SessionId = this.SessionId;
            request.Header.Version = WebSocketConnector.Version;
            request.Header.Method = cmd;
            var requestBytes = request.GetMessageRequestBytes();
            this.webSocketClient.Send(requestBytes, 0, requestBytes.Length);

        }
        /// <summary>
        /// A null request is ignored. The request's Method is left as the caller set it.
        /// </summary>
        private void SendRequest(LogicRequest request)
        {
            if (request == null)
            {
                return;
            }
            request.Header.CurSequence = ClientSequence;
            request.Header.SessionId = this.SessionId;
            request.Header.Version = WebSocketConnector.Version;
            var requestBytes = request.GetMessageRequestBytes();
            this.webSocketClient.Send(requestBytes, 0, requestBytes.Length);
        }
        /// <summary>
        /// Exceptions from the subclass are swallowed, so one failing handler cannot stop the
        /// sequence handling. By then ClientSequence has already advanced past that message.
        /// </summary>
        private void ProcessMessageInternal(int cmd, string message)
        {
            try
            {
                this.ProcessMessage(cmd, message);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Default hook that does nothing; a subclass overrides it to receive MessageType and
        /// Message.
        /// </summary>
        protected virtual void ProcessMessage(int cmd, string message) { }
        /// <summary>
        /// Same as the header-only send, with a body added.
        /// </summary>
        private void SendRequest(string body, int cmd)
        {
            var request = new RawRequest();
            request.Header.CurSequence = ClientSequence;
            request.Header.Version = WebSocketConnector.Version;
            request.Header.Method = cmd;
            request.Header.SessionId = this.SessionId;
            request.Body = body;
            var requestBytes = request.GetMessageRequestBytes();
            this.webSocketClient.Send(requestBytes, 0, requestBytes.Length);
        }

        /// <summary>
        /// Only closes the socket. Any exception from Close is ignored.
        /// </summary>
        public void Dispose()
        {
            if (webSocketClient != null)
            {
                try
                {
                    webSocketClient.Close();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// 客户端维持活着状态的事件
        /// </summary>
        AutoResetEvent KeepAliveEvent = new AutoResetEvent(false);
        /// <summary>
        /// 等待
        /// </summary>
        protected AutoResetEvent WaitEvent = new AutoResetEvent(false);

        /// <summary>
        /// Replaced by a new instance on every Connect.
        /// </summary>
        private WebSocket webSocketClient;
        private string clientUrl;

        /// <summary>
        /// Holds early messages by sequence until the gap before them fills. It is cleared when a
        /// new target is announced or a login reply arrives.
        /// </summary>
        private readonly IDictionary<long, RawRequest> tempMsgs = new Dictionary<long, RawRequest>();
        /// <summary>
        /// A sequence listed here is skipped by CheckMsgProcess.
        /// </summary>
        private readonly IDictionary<long, DateTime> pHistory = new Dictionary<long, DateTime>();

        #region fields
        /// <summary>
        /// 心跳检测最大时间间隔
        /// </summary>
        public const long MinHeartMs = 180000;
        //心跳检测超时时长
        const int KeepAliveTimeOut = 10000;

        /// <summary>
        /// Sent in the header of every outgoing request.
        /// </summary>
        public const int Version = 10;
        /// <summary>
        /// True after one automatic reconnect has been started, and cleared again in Opened.
        /// </summary>
        bool IsRetryed;
        /// <summary>
        /// The highest sequence the server has said to expect. It is 0 after a login reply with
        /// nothing pending.
        /// </summary>
        private long sequenceToReciev;
        /// <summary>
        /// The ClientSequence value at the time of the last confirm.
        /// </summary>
        private long sequenceConfirmed;
        private DateTime _lastConTime;
        /// <summary>
        /// The UTC time of the last received message or open, or MinValue while a connect is in
        /// progress.
        /// </summary>
        private DateTime _lastActiviteTime;
        #endregion
    }
}
