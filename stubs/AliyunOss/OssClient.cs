// Stands in for the Aliyun OSS .NET SDK (legacy namespace Aliyun.OpenServices.OpenStorageService),
// which is not served here. Only what Obvono's OosMediaResProvider calls: OssClient with STS
// credentials and PutObject, which uploads the file by HTTP PUT to {EndPoint}/{bucket}/{key},
// signed as OSS signs requests (Authorization "OSS id:signature", x-oss-security-token).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Aliyun.OpenServices.OpenStorageService
{
    /// <summary>
    /// Each PutObject signs with HMAC-SHA1 over the verb, fixed octet-stream type, current RFC 1123
    /// date, optional token header and path, and reads the whole file into memory. It then blocks
    /// on a fresh HttpClient. A cancelled send becomes a Timeout WebException, and an answer
    /// without a Code element falls back to AccessDenied for 403, else the status name. The
    /// returned ETag has its quotes stripped.
    /// </summary>
    public class OssClient
    {
        private readonly string _endpoint;
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;
        private readonly string _securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            _endpoint = endpoint.TrimEnd('/');
            _accessKeyId = accessKeyId;
            _accessKeySecret = accessKeySecret;
            _securityToken = securityToken;
        }

        /// <summary>
        /// Uploads the file's bytes as object key of the bucket. A refused upload throws
        /// OssException (ErrorCode from the answer's &lt;Code&gt;); a failed connection throws
        /// WebException, as the SDK's HTTP layer did.
        /// </summary>
        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload)
        {
            var resource = "/" + bucketName + "/" + key;
            var date = DateTime.UtcNow.ToString("r");
            const string contentType = "application/octet-stream";
            var stringToSign = "PUT\n\n" + contentType + "\n" + date + "\n"
                + (string.IsNullOrEmpty(_securityToken) ? "" : "x-oss-security-token:" + _securityToken + "\n") + resource;
            string signature;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(_accessKeySecret ?? "")))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToSign)));
            }
            var url = _endpoint + "/" + string.Join("/", resource.TrimStart('/').Split('/').Select(Uri.EscapeDataString));
            var request = new HttpRequestMessage(HttpMethod.Put, url);
            request.Content = new ByteArrayContent(File.ReadAllBytes(fileToUpload));
            request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            request.Headers.TryAddWithoutValidation("Date", date);
            request.Headers.TryAddWithoutValidation("Authorization", "OSS " + _accessKeyId + ":" + signature);
            if (!string.IsNullOrEmpty(_securityToken))
            {
                request.Headers.TryAddWithoutValidation("x-oss-security-token", _securityToken);
            }
            HttpResponseMessage response;
            try
            {
                using (var client = new HttpClient())
                {
                    response = client.SendAsync(request).GetAwaiter().GetResult();
                }
            }
            catch (HttpRequestException ex)
            {
                throw new WebException(ex.Message, ex, WebExceptionStatus.ConnectFailure, null);
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                throw new WebException(ex.Message, ex, WebExceptionStatus.Timeout, null);
            }
            if (!response.IsSuccessStatusCode)
            {
                var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                var code = Regex.Match(body ?? "", "<Code>([^<]*)</Code>");
                throw new OssException(code.Success ? code.Groups[1].Value
                    : (response.StatusCode == HttpStatusCode.Forbidden ? "AccessDenied" : response.StatusCode.ToString()), body);
            }
            return new PutObjectResult { ETag = response.Headers.ETag != null ? response.Headers.ETag.Tag.Trim('"') : null };
        }
    }

    public class PutObjectResult
    {
        public string ETag { get; internal set; }
    }

    public class OssException : Exception
    {
        public OssException(string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; private set; }
    }
}
