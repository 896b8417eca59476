// Stand-in for Mono.Android's Android.Content.PM: package info read from the app's AndroidManifest.xml.
// The stand-in package carries no signing certificate, so Signatures is always empty.
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Signatures = 64,
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        PackageManager() { }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Only the app's own package is known in this stub; Android also finds the other
            // installed packages.
            if (packageName != AppModel.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = AppModel.VersionCode,
                VersionName = AppModel.VersionName,
                Signatures = (flags & PackageInfoFlags.Signatures) != 0 ? new List<Signature>() : null,
            };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
        public IList<Signature> Signatures { get; set; }
    }

    public class Signature : Java.Lang.Object
    {
        readonly byte[] bytes;

        public Signature(byte[] signature) { bytes = (byte[])signature.Clone(); }

        public byte[] ToByteArray() { return (byte[])bytes.Clone(); }
    }
}
