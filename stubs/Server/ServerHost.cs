// Stands in for the backend: hosts the REST API (POST, JSON sent as text, answers {Successed, ErrorCode,
// ErrorMessage, Data}), the push socket, the OSS upload and the media hosts on one ASP.NET Core server.
// Run: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Obvono.Core;
using Obvono.Shared.Core;

namespace Obvono.Server
{
    /// <summary>One API call: the parsed body, the caller's session and user, and the state.</summary>
    public class Call
    {
        public JObject Body;
        public ServerState State;
        public HttpContext Http;
        public string Sid, Mid;
        public SUser User;
        /// <summary>Rows of this list query already sent (Fresh* sends the first page, Query* the next).</summary>
        public int Sent;

        public string Str(string name) { var t = Get(name); return t == null || t.Type == JTokenType.Null ? null : t.ToString(); }
        public long Long(string name) { var t = Get(name); return t == null || t.Type == JTokenType.Null ? 0 : t.Value<long>(); }
        public int Int(string name) { var t = Get(name); return t == null || t.Type == JTokenType.Null ? 0 : t.Value<int>(); }
        public double Double(string name) { var t = Get(name); return t == null || t.Type == JTokenType.Null ? 0 : t.Value<double>(); }
        public bool Bool(string name) { var t = Get(name); return t != null && t.Type != JTokenType.Null && t.Value<bool>(); }
        public T As<T>() { return Body == null ? default(T) : Body.ToObject<T>(); }
        JToken Get(string name) { return Body == null ? null : Body.GetValue(name, StringComparison.OrdinalIgnoreCase); }

        /// <summary>Address of this server as the caller reached it (for the STS EndPoint).</summary>
        public string BaseUrl { get { return Http.Request.Scheme + "://" + Http.Request.Host; } }
    }

    public static class ServerHost
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Information).AddFilter("Microsoft", LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
            var app = builder.Build();
            var state = new ServerState(app.Logger);
            state.LastVersion = app.Configuration.GetValue<int?>("LastVersion");
            state.Compatible = app.Configuration.GetValue("Compatible", true);
            ((IApplicationBuilder)app).Properties["state"] = state;
            app.UseWebSockets();
            PushHub.Map(app, state);
            MediaApi.Map(app, state);
            UserManageApi.Map(app, state);
            HelpTaskApi.Map(app, state);
            return app;
        }

        public static ServerState State(this WebApplication app)
        {
            return (ServerState)((IApplicationBuilder)app).Properties["state"];
        }

        /// <summary>Starts a server on the url (port 0 picks a free port); dispose to stop it.</summary>
        public static RunningServer Start(string url = "http://127.0.0.1:0")
        {
            var app = Build(new[] { "--urls", url });
            app.StartAsync().GetAwaiter().GetResult();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, address.TrimEnd('/'));
        }

        /// <summary>
        /// Maps a POST endpoint of the API. With needLogin a call without a live session is refused
        /// with SessionTimeout (-20), or LoginOnOther (-21) when another login replaced it.
        /// </summary>
        public static void Api(this WebApplication app, ServerState state, string path, bool needLogin, Func<Call, ProcessResult> handler)
        {
            app.MapPost(path, async (HttpContext ctx) =>
            {
                string text;
                using (var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8))
                    text = await reader.ReadToEndAsync();
                var call = new Call { State = state, Http = ctx, Sid = ctx.Request.Headers["sid"].ToString(), Mid = ctx.Request.Headers["mid"].ToString() };
                ProcessResult result;
                try
                {
                    var token = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                    call.Body = token as JObject;
                    lock (state.Sync)
                    {
                        state.Tick();
                        long uid;
                        if (!string.IsNullOrEmpty(call.Sid) && state.Sessions.TryGetValue(call.Sid, out uid))
                            call.User = state.Users[uid];
                        if (needLogin && call.User == null)
                            result = state.Replaced.Contains(call.Sid ?? "")
                                ? ProcessResult.ErrorReuslt(ErrorCode.LoginOnOther, "账号已在其它设备登录")
                                : ProcessResult.ErrorReuslt(ErrorCode.SessionTimeout, "登录已失效");
                        else
                            result = handler(call);
                    }
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    result = ProcessResult.ErrorReuslt(ErrorCode.JsonSeariError, ex.Message);
                }
                return Results.Text(result.ToJson(), "application/json", Encoding.UTF8);
            });
        }

        public static ProcessResult Ok() { return ProcessResult.SuccessedReuslt; }
        public static ProcessResult Ok<T>(T data) { return ProcessResult<T>.SuccessedReuslt(data); }
        public static ProcessResult Fail(string msg, int code = ErrorCode.UntreatedError) { return ProcessResult.ErrorReuslt(code, msg); }

        /// <summary>The next page (the clients' 15 rows) of a list query's results.</summary>
        public static List<T> Page<T>(List<T> all, Call q)
        {
            if (q == null) return all;
            var page = all.Skip(q.Sent).Take(15).ToList();
            q.Sent += page.Count;
            return page;
        }
    }

    public sealed class RunningServer : IDisposable
    {
        public WebApplication App { get; private set; }
        /// <summary>e.g. http://127.0.0.1:41234 (what OBVONO_SERVER takes).</summary>
        public string Url { get; private set; }
        public ServerState State { get { return App.State(); } }

        public RunningServer(WebApplication app, string url)
        {
            App = app;
            Url = url;
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)App).Dispose();
        }
    }
}
