/*
 * Supplies device and app facts to the rest of the program: a check of the installed package's
 * name and signing certificate, a folder layout under the app's external files directory, a device
 * id and the app version. Each path method creates its folder on demand before returning it. The
 * device id is derived once from telephony and settings identifiers, hashed, and kept in the
 * shared preference store, so later calls return the stored value.
 */
using System;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Obvono.Core;
using System.IO;
using Android.Telephony;
using Android.Provider;
using System.Security.Cryptography;
using Obvono.AndroidDriver;

namespace Obvono.PlatformComponent
{
    class DeviceInfoProvider : IDeviceInfoProvider
    {
        /// <summary>
        /// 识别是否假冒本程序
        /// </summary>
        /// <returns>是否为本应用</returns>
        public Boolean IsRightSoft()
        {
            // Any failure while reading package or signature data counts as not genuine.
            try
            {
                string strPackageName = _context.PackageName.ToLower();
                // The package name must match a fixed value after lower-casing.
                if (strPackageName != "com.solredex.androidmain")
                {
                    return false;
                }
                PackageInfo packageInfo = _context.PackageManager.GetPackageInfo(strPackageName, PackageInfoFlags.Signatures);
                var signatures = packageInfo.Signatures;
                if (signatures == null || signatures.Count == 0)
                {
                    return false;
                }
                // Only the first signature is checked.
                Signature signature = signatures[0];
                return ParseSingature(signature.ToByteArray());
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Hashes the signature bytes with MD5, encodes the digest as Base64 and compares it with a
        /// fixed expected string; an exception yields false.
        /// </summary>
        private Boolean ParseSingature(byte[] signature)
        {
            try
            {
                byte[] digest = MD5.Create().ComputeHash(signature);
                var md5Str = Convert.ToBase64String(digest);
                if (md5Str == "sk0ks3f0OHb4QSBtZb1FLA==")
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private Context _context;
        /// <summary>
        /// _versionCode and _versionName are filled together by whichever version getter runs
        /// first.
        /// </summary>
        private Int32 _versionCode;
        private String _versionName;

        public DeviceInfoProvider(Context ct)
        {
            _context = ct;
        }

        public String AppRootPath()
        {
            // All storage below lives under the app's external files folder.
            var rootPath = _context.GetExternalFilesDir(null).AbsolutePath;
            return rootPath;
        }

        /// <summary>
        /// Per-user database file: id 42 gives &lt;root&gt;/DbCache/42.xmdb. Only the folder is
        /// created, not the file.
        /// </summary>
        public String UserDbFilePath(Int64 xmUserId)
        {
            var path = Path.Combine(AppRootPath(), "DbCache");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, Convert.ToString(xmUserId) + ".xmdb");
        }

        /// <summary>
        /// Per-user folder &lt;root&gt;/UserCache/&lt;id&gt;, created along with any missing
        /// parents.
        /// </summary>
        public String UserCachePath(Int64 xmUserId)
        {
            var path = Path.Combine(AppRootPath(), "UserCache", Convert.ToString(xmUserId));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String UserCacheRootPath()
        {
            var path = Path.Combine(AppRootPath(), "UserCache");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// The audio and photo folders sit directly under UserCache and are shared by all users
        /// rather than split by id.
        /// </summary>
        public string TaskCacheAudioPath()
        {
            var path = Path.Combine(UserCacheRootPath(), "tskad");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String UserCacheAudioPath()
        {
            var path = Path.Combine(UserCacheRootPath(), "Xmad");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String TaskCachePhotoPath()
        {
            var path = Path.Combine(UserCacheRootPath(), "tskph");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String UserCachePhotoPath()
        {
            var path = Path.Combine(UserCacheRootPath(), "Xmph");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String TempFilePath()
        {
            var path = Path.Combine(AppRootPath(), "TempFile");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public String PCachePath()
        {
            var path = Path.Combine(AppRootPath(), "PCache");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Returns the id stored under "ClientId" in the shared store (id 0). A new id is derived
        /// and saved only when none is stored, so the value stays the same across calls.
        /// </summary>
        public string GetDeviceId()
        {
            var devicdeId = ComponentManager.PreferenceProviderInstance().GetString("ClientId");
            if (String.IsNullOrEmpty(devicdeId))
            {
                devicdeId = GetDeviceIdLocal();
                ComponentManager.PreferenceProviderInstance().SaveString("ClientId", devicdeId);
            }
            return devicdeId;
        }

        /// <summary>
        /// Concatenates IMEI, SIM serial and Android id, with missing parts as empty strings; if
        /// all three are empty, a random Guid is used instead, so that id differs each time it is
        /// derived. The MD5 hash is written as hex with "X", which drops leading zeros: bytes 0x0A
        /// and 0xFF give "AFF", so ids are 16 to 32 characters long.
        /// </summary>
        public string GetDeviceIdLocal()
        {
            TelephonyManager mTm = TelephonyManager.FromContext(_context);
            String androidId = (Settings.Secure.GetString(_context.ContentResolver, Settings.Secure.AndroidId) ?? "");
            String imei = (mTm.DeviceId ?? "");
            String simSerialNumber = (mTm.SimSerialNumber ?? "");
            String deviceId = "";
            if (String.IsNullOrEmpty(androidId) && String.IsNullOrEmpty(imei) && String.IsNullOrEmpty(simSerialNumber))
            {
                deviceId = Guid.NewGuid().ToString();
            }
            else
            {
                deviceId = imei + simSerialNumber + androidId;
            }
            String clientId = "";
            MD5 md5 = MD5.Create();
            byte[] buf = md5.ComputeHash(Encoding.UTF8.GetBytes(deviceId));
            for (int i = 0; i < buf.Length; i++)
            {
                clientId += buf[i].ToString("X");
            }
            return clientId;
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// 获得版本号，但没什么实质用途，区分 小版本 还是 大版本
        /// </summary>
        public Int32 GetVersionCode()
        {
            // 0 means not yet loaded; one package lookup caches both the code and the name.
            if (_versionCode == 0)
            {
                var manager = _context.PackageManager;
                var info = manager.GetPackageInfo(_context.PackageName, PackageInfoFlags.Activities);
                _versionCode = info.VersionCode;
                _versionName = info.VersionName;
            }
            return _versionCode;
        }

        public String GetPlatStr()
        {
            // Yields "android;23;" for SDK level 23.
            return "android;" + (int)Build.VERSION.SdkInt + ";";
        }

        public String GetVersionName()
        {
            // Empty means not yet loaded; the same lookup also fills _versionCode.
            if (String.IsNullOrEmpty(_versionName))
            {
                var manager = _context.PackageManager;
                var info = manager.GetPackageInfo(_context.PackageName, PackageInfoFlags.Activities);
                _versionName = info.VersionName;
                _versionCode = info.VersionCode;
            }
            return _versionName;
        }
    }
}
