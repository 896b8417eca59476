/*
 * Sends each request through the base HttpClientHandler after adding three headers: the session id
 * from construction, the device version code as a string, and the device id.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using Obvono.AndroidDriver;

namespace Obvono.HttpMessages
{
    public class UnLoginHandler: HttpClientHandler
    {
        string _curSessionId;
        public UnLoginHandler(string sessionId) 
        {
            _curSessionId = sessionId;            
        }
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add("sid", _curSessionId);
            // Device info is read again on each send rather than kept in a field.
            request.Headers.Add("ver", Convert.ToString(ComponentManager.DeviceInfoProviderInstance().GetVersionCode()));
            request.Headers.Add("mid", ComponentManager.DeviceInfoProviderInstance().GetDeviceId());
            return base.SendAsync(request, cancellationToken);
        }
    }
}
