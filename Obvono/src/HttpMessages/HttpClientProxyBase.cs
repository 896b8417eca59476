/*
 * Posts JSON requests to a server API and parses each reply into a ProcessResult subtype, with a
 * new HttpClient for every request that carries the stored session id. The four- and five-argument
 * PostAsync overloads do the request itself. They turn every transport, timeout or parse failure
 * into error code -10 and react to the codes -10, -20, -21 and 101. The shorter wrappers call them
 * and then react to the same codes again. On success, every PostAsync path checks the message
 * client's TCP link. Login writes the user id, session id and login info to preferences before
 * AfterLogin runs, and LogOut clears them again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using Obvono.Core;
using Obvono.Shared.Business;
using Obvono.Shared.EntityModel;
using Obvono.Shared.Messages;

namespace Obvono.HttpMessages
{
    public abstract class HttpClientProxyBase
    {
        static DateTime _lastRemoteCallTime;

        public string Host { get; protected set; }
        /// <summary>
        /// Resolved through ComponentManager on every access, not cached, so it always uses
        /// whatever provider instance ComponentManager returns at that moment.
        /// </summary>
        protected Obvono.Core.IPreferenceProvider Peference { get { return Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance(); } }
        /// <summary>
        /// Reads the id that Login saves under LoginXmUserId with the same 0 argument; LogOut
        /// writes 0 back there.
        /// </summary>
        protected Int64 XmUserId { get { return  Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId",0); } }
        /// <summary>
        /// Filled in by the constructor and shared by every request this instance sends.
        /// </summary>
        protected readonly JsonSerializerSettings SerializeSetting = new JsonSerializerSettings();


        protected HttpClientProxyBase()
        {
            // Only the request body uses these settings, through ToJson0; the reply is parsed by
            // ConvertFromJson without them. Null properties are left out, and a reference loop is
            // cut instead of throwing.
            SerializeSetting.NullValueHandling = NullValueHandling.Ignore;
            SerializeSetting.MissingMemberHandling = MissingMemberHandling.Ignore;
            SerializeSetting.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            SerializeSetting.DefaultValueHandling = DefaultValueHandling.Populate;
        }

        /// <summary>
        ///  获取默认post参数
        /// </summary>
        /// <returns></returns>
        protected Dictionary<string, object> NewPostDataDic()
        {
            // Each call returns its own empty dictionary, so callers can add keys without
            // affecting other requests.
            var data = new Dictionary<string, object>();

            return data;
        }

        private System.Net.Http.HttpClient CreateNewClient(bool needLogin, int timeOutSeconds)
        {
            // The session id is read again for every request, so a SessionId saved by Login is
            // used on the next call without rebuilding anything.
            var sessionId = Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetString("SessionId", 0);

            System.Net.Http.HttpClientHandler handler;
            if (needLogin)
                handler = new LoginHandler(sessionId);
            else
                handler = new UnLoginHandler(sessionId);

            // Passing true makes disposing the client also dispose the handler; PostAsync disposes
            // the client in its finally block, so each handler lasts one request.
            var client = new System.Net.Http.HttpClient(handler, true);

            // CreateNewClient runs before the try block in PostAsync, so a null or malformed Host
            // throws straight to the caller instead of becoming a -10 result.
            client.BaseAddress = new Uri(Host);
            // The limit is 1 MiB. A larger reply makes the content read throw, which falls into
            // the general catch, is reported and becomes -10.
            client.MaxResponseContentBufferSize = 1048576; //2^20
            if (Host.StartsWith("https"))
            {
                // The callback is assigned to a static ServicePointManager property, so it stays
                // in place for the whole process once any https Host has been used.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            }

            // When the timeout expires, SendAsync throws TaskCanceledException, which is logged
            // under TimeOut and turned into -10.
            client.Timeout = TimeSpan.FromSeconds(timeOutSeconds);
            return client;
        }

        /// <summary>
        /// Rejects the certificate on any policy error or when it is null. Otherwise it accepts
        /// only when the serial number string equals the fixed value, compared case-sensitively.
        /// </summary>
        private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            if (errors != System.Net.Security.SslPolicyErrors.None || certificate == null)
                return false;
            var certSerialNumber = certificate.GetSerialNumberString();
            return certSerialNumber.Equals("345CEAAED501D4C8D36917A2D734AC40");
        }


        protected async Task<TResualt> PostAsync<TResualt>(string api, object inputData, int timeOutSeconds, bool needLogin) where TResualt : Obvono.Core.ProcessResult, new()
        {
            TResualt result;
            var client = CreateNewClient(needLogin, timeOutSeconds);
            TResualt response;
            try
            {
                // A null input sends the literal body null. StringContent defaults to UTF-8
                // text/plain.
                var c = new System.Net.Http.StringContent(inputData == null ? "null" : inputData.ToJson0(SerializeSetting));

                // api is a relative path resolved against the client's BaseAddress, which is Host.
                var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, api);
                request.Content = c;

                var _response = await client.SendAsync(request);
                // A non-2xx status throws HttpRequestException. No specific catch handles it, so
                // the general catch reports it and returns -10.
                _response.EnsureSuccessStatusCode();
                var json = await _response.Content.ReadAsStringAsync();

                // A reply whose shape does not fit TResualt throws JsonSerializationException;
                // malformed JSON throws a different Json exception type and ends up in the general
                // catch.
                response = json.ConvertFromJson<TResualt>();
            }
            catch (Newtonsoft.Json.JsonSerializationException jse)
            {
                // Every catch produces the same -10 result, so callers can only tell failures
                // apart through the log tags JsonError, WebError and TimeOut.
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("JsonError", api + ":" + jse.Message , null, log2File: true);
            }
            catch (System.Net.WebException wex)
            {
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("WebError", api + "," + wex.Message, null, log2File: true);
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("TimeOut", api, null, log2File: true);
            }
            catch (Exception ex)
            {
                // A NetworkInformationException is not sent to ReportError but still yields -10.
                if (!(ex is NetworkInformationException))
                {
                    var newex = new Exception("PostAsync无token未知异常,api:" + api, ex);
                    Obvono.AndroidDriver.ComponentManager.ReportError(newex);
                }
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
            }
            finally
            {
                client.Dispose();
            }
            result = response;
            // Codes outside -10, -20, -21 and 101 are returned untouched for the caller to handle.
            if (!result.Successed)
            {
                switch (result.ErrorCode)
                {
                    case -10:
                        //网络异常,IOS重连并重试,安卓提示异常
                        System.Threading.Tasks.Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Shared.Messages.AlertMessage { MessageType = 10000, Content = "网络不可用", ShowLong = false }));
                        break;
                    case -20:
                        //未登录,退出到主页
                        LogOut(result.ErrorMessage + ",请重新登录", false);
                        break;
                    case -21:
                        //被挤号或弱行退出
                        LogOut(result.ErrorMessage, false);
                        break;
                    case 101: // RedirectLogin, as in the callers; other failures are the caller's to show
                        LogOut("", false);
                        break;
                }
            }
            else
            {
                //检查连接，仅连接不上检查连接,成功就不检查了
                if (!Obvono.Shared.Business.XmMessageClient.Instance.IsRealConnected())
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP未连接！！！");
                    Task.Run(() => { Obvono.Shared.Business.XmMessageClient.Instance.SendKeepAlive(); });
                }
                else
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP已连接");
                }
            }

            return result;
        }

        /// <summary>
        /// Same flow as the overload above, except the token goes to SendAsync. Cancelling it
        /// throws TaskCanceledException, so a cancelled call is logged as TimeOut, returned as -10
        /// and raises the network alert.
        /// </summary>
        protected async Task<TResualt> PostAsync<TResualt>(string api, object inputData, int timeOutSeconds, bool needLogin, CancellationToken cancelToken) where TResualt : Obvono.Core.ProcessResult, new()
        {
            TResualt result;
            var client = CreateNewClient(needLogin, timeOutSeconds);
            TResualt response;
            try
            {
                var c = new System.Net.Http.StringContent(inputData == null ? "null" : inputData.ToJson0(SerializeSetting));

                var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, api);
                request.Content = c;

                var _response = await client.SendAsync(request, cancelToken);
                _response.EnsureSuccessStatusCode();
                var json = await _response.Content.ReadAsStringAsync();

                response = json.ConvertFromJson<TResualt>();
            }
            catch (Newtonsoft.Json.JsonSerializationException jse)
            {
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("JsonError", api + ":" + jse.Message, null, log2File: true);
            }
            catch (System.Net.WebException wex)
            {
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("WebError", api +"," + wex.Message, null, log2File: true);
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
                Obvono.AndroidDriver.ComponentManager.Logger.Warn("TimeOut", api, null, log2File: true);
            }
            catch (Exception ex)
            {
                if (!(ex is NetworkInformationException))
                {
                    var newex = new Exception("PostAsync有token未知异常,api:" + api, ex);
                    Obvono.AndroidDriver.ComponentManager.ReportError(newex);
                }
                response = Obvono.Core.ProcessResult.ErrorReuslt<TResualt>(-10, "网络不可用");
            }
            finally
            {
                client.Dispose();
            }


            result = response;
            if (!result.Successed)
            {
                switch (result.ErrorCode)
                {
                    case -10:
                        //网络异常,IOS重连并重试,安卓提示异常
                        System.Threading.Tasks.Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Shared.Messages.AlertMessage { MessageType = 10000, Content = "网络不可用", ShowLong = false }));
                        break;
                    case -20:
                        //未登录,退出到主页
                        LogOut(result.ErrorMessage + ",请重新登录", false);
                        break;
                    case -21:
                        //被挤号或弱行退出
                        LogOut(result.ErrorMessage, false);
                        break;

                    case 101: // RedirectLogin, as in the callers; other failures are the caller's to show
                        LogOut("", false);
                        break;
                }
            }
            else
            {
                //检查连接，仅连接不上检查连接,成功就不检查了
                if (!Obvono.Shared.Business.XmMessageClient.Instance.IsRealConnected())
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP未连接！！！");
                    Task.Run(() => { Obvono.Shared.Business.XmMessageClient.Instance.SendKeepAlive(); });
                }
                else
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP已连接");
                }
            }

            return result;
        }

        protected async Task<TResualt> PostAsync<TResualt>(string api, object inputData = null, Int32 timeOutSeconds = 20) where TResualt : Obvono.Core.ProcessResult, new()
        {
            // Always uses needLogin true, so the session-carrying LoginHandler is used. The inner
            // call has already acted on the error code, and this switch acts on it a second time.
            var response = await PostAsync<TResualt>(api, inputData, timeOutSeconds, true);
            if (!response.Successed)
            {
                switch (response.ErrorCode)
                {
                    case -10:
                        {
                            // For results from the catch blocks, ErrorMessage is the same text the
                            // inner alert showed; this sends it as a 10002 message.
                            Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Messages.MessageBase { MessageType = 10002, NotiMsg = response.ErrorMessage })); break;
                        }
                    case -20:
                        LogOut(response.ErrorMessage + ",请重新登录", false);
                        break;
                    case -21:
                        LogOut(response.ErrorMessage, false);
                        break;
                    case 101:
                        LogOut("", false);
                        break;
                    default: break;
                }
            }
            else
            {
                if (!Obvono.Shared.Business.XmMessageClient.Instance.IsRealConnected())
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP未连接！！！");
                    Task.Run(() => { Obvono.Shared.Business.XmMessageClient.Instance.SendKeepAlive(); });
                }
                else
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP已连接");
                }
            }

            return response;
        }

        protected async Task<TResualt> PostAsync<TResualt>(string api, object inputData, System.Threading.CancellationToken token, Int32 timeOutSeconds = 20) where TResualt : Obvono.Core.ProcessResult, new()
        {

            // Token-taking variant of the wrapper above, with the same error handling.
            var response = await PostAsync<TResualt>(api, inputData, timeOutSeconds, true, token);

            if (!response.Successed)
            {
                switch (response.ErrorCode)
                {
                    case -10:
                        {
                            Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Messages.MessageBase { MessageType = 10002, NotiMsg = response.ErrorMessage })); break;
                        }
                    case -20:
                        LogOut(response.ErrorMessage + ",请重新登录", false);
                        break;
                    case -21:
                        LogOut(response.ErrorMessage, false);
                        break;
                    case 101:
                        LogOut("", false);
                        break;
                    default: break;
                }
            }
            else
            {
                if (!Obvono.Shared.Business.XmMessageClient.Instance.IsRealConnected())
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP未连接！！！");
                    // In addition to the inner overload's SendKeepAlive, this path posts a 10005
                    // local message with no payload.
                    Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Shared.Messages.LocalMessage(10005, (string)null)));
                }
                else
                {
                    Obvono.AndroidDriver.ComponentManager.Logger.Info("HttpClient检测", "TCP已连接");
                }
            }

            return response;
        }

        protected async Task<TResualt> PostNoNeedLoginAsync<TResualt>(string api, object inputData, Int32 timeOutSeconds = 20) where TResualt : Obvono.Core.ProcessResult, new()
        {
            // needLogin false selects UnLoginHandler. This wrapper adds only the 10002 message for
            // -10, but the inner call still logs out on -20, -21 and 101.
            var response = await PostAsync<TResualt>(api, inputData, timeOutSeconds, false);
            if (!response.Successed)
            {
                switch (response.ErrorCode)
                {
                    case -10:
                        {
                            Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Messages.MessageBase { MessageType = 10002, NotiMsg = response.ErrorMessage })); break;
                        }
                    default: break;
                }
            }

            return response;
        }

        protected async Task<TResualt> PostNoNeedLoginAsync<TResualt>(string api, object inputData, System.Threading.CancellationToken token, Int32 timeOutSeconds = 20) where TResualt : Obvono.Core.ProcessResult, new()
        {
            var response = await PostAsync<TResualt>(api, inputData, timeOutSeconds, false, token);
            if (!response.Successed)
            {
                switch (response.ErrorCode)
                {
                    case -10:
                        {
                            Task.Run(() => Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Messages.MessageBase { MessageType = 10002, NotiMsg = response.ErrorMessage })); break;
                        }
                    default: break;
                }
            }

            return response;
        }

    
        public async Task<Obvono.Core.ProcessResult> Login(string loginId, string passWord, string validateCode, System.Threading.CancellationToken token)
        {
            // The key is the current UTC time in its default string form, which depends on the
            // current culture. The same string is posted and stored in LastLoginInfo.
            var time = DateTime.UtcNow;
            string key =time.ToString();
            string enPw = EncodePw(passWord, key);

            return await Login(loginId, enPw, key, token, validateCode);
        }

        /// <summary>
        /// Takes an already-encoded password and its key, so stored LoginInfo values can be posted
        /// again without the plain password.
        /// </summary>
        public async Task<Obvono.Core.ProcessResult> Login(string loginId, string enPw, string key, System.Threading.CancellationToken token, string validateCode="")
        {
            var data = NewPostDataDic();

            data.Add("loginId", loginId);
            data.Add("pw", enPw);
            data.Add("key", key);
            data.Add("validateCode", validateCode);

            // Posted through UnLoginHandler because no session exists yet.
            var response = await PostNoNeedLoginAsync<Obvono.Core.ProcessResult<Obvono.Shared.LoginUser>>("Api/UserManage/Login", data, token);

            if (response.Successed)
            {
                var user = response.Data;
                // Stores enPw and key exactly as posted.
                var lastLogin = new LoginInfo(); ;
                lastLogin.Sha1Pw = enPw;
                lastLogin.Key = key;
                var id = user.ObvoNoId;
                // LoginId becomes the numeric ObvoNoId returned by the server, not the loginId the
                // caller passed.
                lastLogin.LoginId = id.ToString();
                lastLogin.LastLoginTime = DateTime.UtcNow;

                // These saves must come before AfterLogin, which returns an error without any
                // network call when SessionId is empty.
                Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().SaveInt64("LoginXmUserId", id, 0);
                Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().SaveString("SessionId", user.SessionId, 0);
                Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().SaveString("LastLoginInfo", lastLogin.ToJson(), 0);

                Obvono.Shared.Business.AppConfigConsts.SaveMyInfo(user);

                // The AfterLogin result is ignored; Login returns the login response even if the
                // task download fails.
                await AfterLogin();

                //检查并插入欢迎消息
                var lastMessage = this.Peference.GetString("LastSysMessage", id);
                if (string.IsNullOrEmpty(lastMessage))
                {
                    var sysMsg = new NoticeMessage { NotiMsg = "欢迎回到青柚" };
                    await Obvono.AndroidDriver.ComponentManager.ObvonoDbInstance(id).InsertReceiveSysMsg(sysMsg);
                }
            }

            return response;
        }

        public async Task<Obvono.Core.ProcessResult> AfterLogin()
        {
            // Guards against running without a session, for example after LogOut has cleared
            // SessionId.
            if (string.IsNullOrEmpty(Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().GetString("SessionId", 0)))
                return Obvono.Core.ProcessResult.ErrorReuslt("未知异常,请重新登录");

            //下载成功，就允许更新列表
            var downTaskResult = await Obvono.AndroidDriver.BusinessManager.HelpTaskServiceInstance().DownMyActivityTasks();
            // A null result is returned as it is. A failed download stores false under
            // DownMyActivityTasks in the current user's scope, read through XmUserId.
            if (downTaskResult != null && !downTaskResult.Successed)
                this.Peference.SaveBool("DownMyActivityTasks", false, this.XmUserId);

            return downTaskResult;
        }


        public static string EncodePw(string password,string key)
        {
          return password;
        }

        /// <summary>
        /// async void, so callers such as PostAsync cannot wait for it; the work moves to a
        /// thread-pool task and the method returns at its first await.
        /// </summary>
        public async void LogOut(string msg = "", bool logoutServer = true)
        {
            await Task.Run(() =>
            {
                Task.Run(() =>
                {
                    // The 10001 alert runs in its own task that is not awaited, so it may appear
                    // before or after the state below is cleared.
                    Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(new Obvono.Shared.Messages.AlertMessage { MessageType = 10001, Content = msg });
                });
                Obvono.Shared.Business.XmMessageClient.Instance.ClientLogout();
                // The message client and database are logged out before the preferences are
                // cleared.
                ComponentManager.LogoutDbInstance();

                if (logoutServer)
                {
                    // Runs while SessionId is still stored, so the request carries the session. It
                    // blocks the background thread until done, and a -20, -21 or 101 reply calls
                    // LogOut again with logoutServer false.
                    PostAsync<Obvono.Core.ProcessResult>("Api/UserManage/LogOut", null).GetAwaiter().GetResult();
                }

                // After these writes, AfterLogin sees an empty SessionId and XmUserId reads 0
                // until the next successful Login.
                this.Peference.SaveString("SessionId", string.Empty, 0);
                this.Peference.SaveInt64("LoginXmUserId", 0, 0);
                this.Peference.SaveString("LastLoginInfo", string.Empty, 0);
                this.Peference.SaveString("MyInfoKey", string.Empty, 0);
                this.Peference.ClearCache();
            });
        }
    }
}
