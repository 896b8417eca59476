/*
 * Reports whether a WebException's Status is one of six connection or transport states, including
 * ProtocolError and Pending. Any other status, such as Timeout, gives false, and calling it on a
 * null exception throws.
 */
using System.Net;

namespace Obvono.Shared.Core
{
    public static class WebExceptionExtenssion
    {
        public static bool IsNetException(this WebException ex)
        {
            return ex.Status == WebExceptionStatus.ConnectFailure
                || ex.Status == WebExceptionStatus.ConnectionClosed
                || ex.Status == WebExceptionStatus.ProtocolError
                || ex.Status == WebExceptionStatus.ReceiveFailure
                || ex.Status == WebExceptionStatus.NameResolutionFailure
                || ex.Status == WebExceptionStatus.Pending;
        }
    }
}
