/*
 * Declares a disposable media service. The Create methods hand out a FileAttribute for a kind of
 * picture or voice, some tied to a task id, and PutFile takes one and returns a FileUploadResult
 * task. The remaining methods map a p0 key to a remote URL or a local cache file, or download a
 * photo or voice and return a bool result.
 */
using Obvono.PlatformComponent;
using System;
using System.Threading.Tasks;

namespace Obvono.Shared.ComponentInterface
{
    /// <summary>
    /// 多媒体处理
    /// </summary>
    public interface IMediaResProvider : IDisposable
    {
        Task<FileUploadResult> PutFile(PlatformComponent.FileAttribute fileAttri);

        FileAttribute CreateSharePic();

        FileAttribute CreateHeadPic();

        FileAttribute CreateZhengJianPic();

        FileAttribute CreatePic();

        FileAttribute CreateVoice();

        FileAttribute CreateTaskVoice(string taskId);

        FileAttribute CreateTaskPhoto(string taskId);

        /// <summary>
        /// width defaults to 0 here and in TaskPhotoCacheFile, but DownloadPhoto requires callers
        /// to pass it.
        /// </summary>
        string RemotePhotoUrl(string p0, int width = 0);

        Task<bool> DownloadPhoto(string p0, string taskId, int width);

        string TaskPhotoCacheFile(string p0, string taskId, int width = 0);

        string LocalVoiceCacheFile(string p0);

        string TaskLocalVoiceCacheFile(string p0, string taskId);

        string RemoteVoiceUrl(string p0);

        Task<bool> DownloadVoice(string p0, string taskId);
    }
}
