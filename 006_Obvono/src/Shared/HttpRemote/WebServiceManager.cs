using Obvono.Message.HTTP;

namespace Obvono.Shared.HttpRemote
{
    public class WebServiceManager
    {
        /// <summary>
        /// Lazily built singleton; the first caller creates all four service clients together.
        /// </summary>
        public static WebServiceManager Instance
        {
            get
            {
               

                // The unlocked check keeps later reads off the lock; the second check inside the
                // lock stops two first callers from each building an instance.
                if (_instance == null)
                {
                    lock (syscObj)
                    {
                        if (_instance == null)
                        {
                            // All four clients share one base host, so moving the service means
                            // changing every entry here.
                            _instance = new WebServiceManager { 
                                RefereeServiceApi= new RefereeServiceApiHttpClient("https://api.service.example:8088/"),
                                HelpTaskServiceApi = new HelpTaskServiceApiHttpClient("https://api.service.example:8088/"),
                                UserManageServiceApi = new UserManageServiceApiHttpClient("https://api.service.example:8088/"),
                                AlyServiceApi = new AlyServiceApiHttpClient("https://api.service.example:8088/")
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
        /// Media hosts are plain public fields, so any caller can change them for the whole
        /// process.
        /// </summary>
        public string HeadImageHost = "http://media.service.example/";
        public string PhotoImageHost = "http://media.service.example/";
        public string VoiceHost = "http://voice.service.example/";
        public string ZhengJianHost = "http://media.service.example/";
        public string IconImageHost = "http://media.service.example/";

        /// <summary>
        /// Private so Instance stays the only way to obtain the manager.
        /// </summary>
        private WebServiceManager()
        {
        }

        private void MontorNetWork()
        {
        }
    }
}
