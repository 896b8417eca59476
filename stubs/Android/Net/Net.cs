// Stand-in for Mono.Android's Android.Net: Uri, ConnectivityManager, NetworkInfo. The device is taken as online
// through one (Ethernet) network whenever the host has a network interface up (loopback counts: the backend may be local).
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString)
        {
            if (uriString == null)
                throw new ArgumentNullException(nameof(uriString));
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        /// <summary>The part before the first ':' when it comes before any '/', '?' or '#'; else null (a relative URI).</summary>
        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                int other = text.IndexOfAny(new[] { '/', '?', '#' });
                return colon > 0 && (other < 0 || colon < other) ? text.Substring(0, colon) : null;
            }
        }

        /// <summary>The path part, decoded: for "file:///a/b" it is "/a/b"; for a relative URI, the text up to '?' or '#'.</summary>
        public string Path
        {
            get
            {
                var rest = Scheme == null ? text : text.Substring(Scheme.Length + 1);
                if (rest.StartsWith("//"))
                {
                    int slash = rest.IndexOf('/', 2);
                    rest = slash < 0 ? "" : rest.Substring(slash);
                }
                int end = rest.IndexOfAny(new[] { '?', '#' });
                return System.Uri.UnescapeDataString(end < 0 ? rest : rest.Substring(0, end));
            }
        }

        public override string ToString() { return text; }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    public class NetworkInfo : Java.Lang.Object, Android.OS.IParcelable
    {
        internal NetworkInfo(ConnectivityType type, bool connected)
        {
            Type = type;
            IsConnected = connected;
        }

        public ConnectivityType Type { get; }
        public bool IsConnected { get; }
        public bool IsAvailable { get { return IsConnected; } }

        public int DescribeContents() { return 0; }
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) { }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ExtraNetworkInfo = "networkInfo";

        internal ConnectivityManager() { }

        /// <summary>An Ethernet network while the host has an interface up; null when offline.</summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
                return up ? new NetworkInfo(ConnectivityType.Ethernet, true) : null;
            }
        }
    }
}
