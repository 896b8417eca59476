/*
 * Declares a disposable source of device facts: a device id, app root, cache and temp paths (some
 * per xmUserId), version code and name, a platform string, and IsRightSoft.
 */
using System;

namespace Obvono.Core
{
    public interface IDeviceInfoProvider : IDisposable
    {
        string GetDeviceId();

        string AppRootPath();

        string UserDbFilePath(long xmUserId);

        string UserCachePath(long xmUserId);

        string UserCacheRootPath();

        string UserCacheAudioPath();

        string UserCachePhotoPath();

        string TaskCacheAudioPath();

        string TaskCachePhotoPath();

        string TempFilePath();

        string PCachePath();

        int GetVersionCode();
        string GetVersionName();

        string GetPlatStr();
        bool IsRightSoft();
    }
}
