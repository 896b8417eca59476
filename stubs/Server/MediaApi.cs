// Stands in for the backend's Referee and AlyService APIs, Aliyun OSS (object upload at the STS EndPoint)
// and the media / voice download hosts.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Obvono.Shared;
using static Obvono.Server.ServerHost;

namespace Obvono.Server
{
    public static class MediaApi
    {
        public static void Map(WebApplication app, ServerState state)
        {
            app.Api(state, "Referee/GetReferee", false, c => Ok(new ServiceReferees
            {
                UpdateInterval = 3600,
                LastVersion = state.LastVersion ?? c.Int("version"),
                Compatible = state.Compatible,
                ServiceNodes = new[] { new ServiceReferee { Domain = c.BaseUrl, Nodes = new[] { new ServerNode { Host = c.BaseUrl, Weight = 1 } } } },
                CdnList = new CdnReferee[0],
                IpList = new[] { c.Http.Request.Host.Host }
            }));

            // A temporary credential for OSS; uploads go to this server. No login needed: sign-up uploads its photo before it.
            app.Api(state, "Api/AlyService/GetFederationToken", false, c =>
            {
                var cred = new Credentials
                {
                    AccessKeyId = "STS." + Guid.NewGuid().ToString("N").Substring(0, 16),
                    AccessKeySecret = Guid.NewGuid().ToString("N"),
                    SecurityToken = Guid.NewGuid().ToString("N"),
                    Expiration = DateTime.UtcNow.AddHours(1)
                };
                state.Credentials[cred.AccessKeyId] = cred;
                return Ok(new StsResult { CheckToken = true, EndPoint = c.BaseUrl, Credentials = cred });
            });

            // OSS PutObject: PUT {EndPoint}/{bucket}/{key}, signed ("OSS id:signature") with a live STS credential.
            app.MapPut("/{bucket}/{**key}", async (string bucket, string key, HttpContext ctx) =>
            {
                var ms = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(ms);
                var h = ctx.Request.Headers;
                var auth = h["Authorization"].ToString();
                var id = auth.StartsWith("OSS ") && auth.Contains(':') ? auth.Substring(4, auth.LastIndexOf(':') - 4) : "";
                Credentials cred;
                lock (state.Sync)
                    state.Credentials.TryGetValue(id, out cred);
                if (cred == null || cred.Expiration < DateTime.UtcNow || h["x-oss-security-token"].ToString() != cred.SecurityToken)
                    return Denied();
                // Only the security token is signed as an x-oss- header in this stub, unlike OSS,
                // which signs every x-oss- header in sorted order.
                var toSign = "PUT\n" + h["Content-MD5"] + "\n" + ctx.Request.ContentType + "\n" + h["Date"] + "\nx-oss-security-token:" + cred.SecurityToken + "\n/" + bucket + "/" + key;
                // A Content-MD5 header is signed but not checked against the body in this stub,
                // unlike OSS, which rejects a mismatch.
                using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(cred.AccessKeySecret)))
                    if (auth != "OSS " + id + ":" + Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign))))
                        return Denied();
                // Objects are stored by key alone and the bucket is ignored in this stub, unlike
                // OSS, where each bucket holds its own keys.
                lock (state.Sync)
                    state.Objects[key] = ms.ToArray();
                ctx.Response.Headers.ETag = "\"" + Convert.ToHexString(MD5.HashData(ms.ToArray())) + "\"";
                return Results.Ok();
            });

            // Downloads: {PhotoImageHost}{key}[@{w}w_1l] and {VoiceHost}{key}; with OBVONO_SERVER both hosts
            // are this server's root (WebServiceManager.HostOf keeps the coded path "/"). No resizing here.
            app.MapGet("/{**key}", (string key) => Get(state, key));
        }

        static IResult Denied()
        {
            return Results.Content("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>AccessDenied</Code><Message>AccessDenied</Message></Error>", "application/xml", Encoding.UTF8, 403);
        }

        static IResult Get(ServerState state, string key)
        {
            var at = key.LastIndexOf('@');
            if (at > 0) key = key.Substring(0, at);
            byte[] data;
            lock (state.Sync)
                if (!state.Objects.TryGetValue(key, out data))
                    return Results.NotFound();
            return Results.Bytes(data, "application/octet-stream");
        }
    }
}
