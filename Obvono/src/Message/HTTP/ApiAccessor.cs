/*
 * Wraps one remote call that posts to a federation-token path and returns the response as a
 * ProcessResult of StsResult. The constructor stores the given host on the inherited Host
 * property.
 */
using System;
using System.Threading.Tasks;
using Obvono.Core;
using Obvono.HttpMessages;
using Obvono.Shared;

namespace Obvono.Message.HTTP
{
    public class AlyServiceApiHttpClient : HttpClientProxyBase
    {
        /// <summary>
        /// WebServiceManager passes HostOf output here, so this host may already be rewritten by
        /// the OBVONO_SERVER setting.
        /// </summary>
        public AlyServiceApiHttpClient(string host)
        {
            Host = host;
        }

        public async Task<ProcessResult<StsResult>> GetFederationToken()
        {
            ProcessResult<StsResult> stsResultRet = await PostAsync<ProcessResult<StsResult>>("Api/AlyService/GetFederationToken");
            return stsResultRet;
        }
    }

    public class StsResultRet
    {
        public bool Successed { get; set; }
        public StsResult Data { get; set; }
    }
}
