/*
 * Holds one shared set of HTTP service clients and media, voice and certificate image host
 * strings, built lazily on the first read of Instance. Every host passes through HostOf. HostOf
 * keeps the coded address unless the OBVONO_SERVER environment variable is set. When it is set,
 * HostOf swaps in that server's scheme, host and port and keeps the coded path. The variable is
 * read once during static initialization, so changing it later has no effect on any host.
 */
using Obvono.Message.HTTP;

namespace Obvono.Shared.HttpRemote
{
    public class WebServiceManager
    {
        public static WebServiceManager Instance
        {
            get
            {
               

                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each building an instance.
                if (_instance == null)
                {
                    lock (syscObj)
                    {
                        if (_instance == null)
                        {
                            // All four clients receive the same coded host, so one OBVONO_SERVER
                            // value redirects all of them together.
                            _instance = new WebServiceManager { 
                                RefereeServiceApi= new RefereeServiceApiHttpClient(HostOf("https://api.service.example:8088/")),
                                HelpTaskServiceApi = new HelpTaskServiceApiHttpClient(HostOf("https://api.service.example:8088/")),
                                UserManageServiceApi = new UserManageServiceApiHttpClient(HostOf("https://api.service.example:8088/")),
                                AlyServiceApi = new AlyServiceApiHttpClient(HostOf("https://api.service.example:8088/"))
                            };
                        }
                    }
                }
                return _instance;
            }
        }

        private static WebServiceManager _instance;
        private static object syscObj = new object();
        public RefereeServiceApiHttpClient RefereeServiceApi { get; private set; }
        public HelpTaskServiceApiHttpClient HelpTaskServiceApi { get; private set; }
        public UserManageServiceApiHttpClient UserManageServiceApi { get; private set; }
        public AlyServiceApiHttpClient AlyServiceApi { get; private set; }

        /// <summary>
        /// Instance field initializers run when the private constructor runs inside Instance, so
        /// these hosts also follow the OBVONO_SERVER setting.
        /// </summary>
        public string HeadImageHost = HostOf("http://media.service.example/");
        public string PhotoImageHost = HostOf("http://media.service.example/");
        public string VoiceHost = HostOf("http://voice.service.example/");
        public string ZhengJianHost = HostOf("http://media.service.example/");
        public string IconImageHost = HostOf("http://media.service.example/");

        private WebServiceManager()
        {
        }

        /// <summary>
        /// Setting OBVONO_SERVER (e.g. http://127.0.0.1:5080): when set, it stands in for every
        /// coded host (REST, media, voice, push); unset, the coded hosts stay.
        /// </summary>
        private static readonly string ServerSetting = System.Environment.GetEnvironmentVariable("OBVONO_SERVER");

        /// <summary>
        /// The coded host, or OBVONO_SERVER's scheme, host and port with the coded path (ws/wss
        /// for a push host).
        /// </summary>
        public static string HostOf(string codedHost)
        {
            // A null or empty setting returns the coded host untouched, without parsing either
            // string.
            if (string.IsNullOrEmpty(ServerSetting))
            {
                return codedHost;
            }
            // Both strings must be absolute URIs. Otherwise the Uri constructor throws
            // UriFormatException, and the error surfaces from the Instance getter.
            var coded = new System.Uri(codedHost);
            var server = new System.Uri(ServerSetting);
            var scheme = server.Scheme;
            // For a push host, only the secure/plain choice is taken from the server: an https
            // server gives wss, and any other scheme gives ws.
            if (coded.Scheme == "ws" || coded.Scheme == "wss")
            {
                scheme = server.Scheme == "https" ? "wss" : "ws";
            }
            return new System.UriBuilder(scheme, server.Host, server.Port, coded.AbsolutePath).Uri.ToString();
        }

        private void MontorNetWork()
        {
        }
    }
}
