/*
 * Posts sp and version values to the Referee/GetReferee route on the host set at construction, and
 * returns the typed result.
 */
using System;
using System.Threading.Tasks;
using Obvono.Core;
using Obvono.Shared;
using Obvono.HttpMessages;
namespace Obvono.Message.HTTP
{
    public class RefereeServiceApiHttpClient : HttpClientProxyBase
    {
        public RefereeServiceApiHttpClient(string host)
        {
            Host = host;
        }
        public async Task<ProcessResult<ServiceReferees>> GetReferee(string sp, int version)
        {
            var data = NewPostDataDic();
            data.Add("sp", sp);
            data.Add("version", version);
            // Uses the base class's no-login post method and reads the response as
            // ProcessResult<ServiceReferees>.
            return await PostNoNeedLoginAsync<ProcessResult<ServiceReferees>>("Referee/GetReferee", data, 5);
        }
    }
}
