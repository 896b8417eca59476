// Stand-in for Mono.Android's Android.OS parcelable types (IParcelable, IParcelableCreator, Parcel, ParcelableWriteFlags).
using System;
using Android.Runtime;

namespace Android.OS
{
    [Flags]
    public enum ParcelableWriteFlags
    {
        None = 0,
        ReturnValue = 1,
    }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    /// <summary>Only named by the bindings' (Parcel) constructors; nothing is written or read here.</summary>
    public sealed class Parcel : Java.Lang.Object
    {
        Parcel() { }

        public static Parcel Obtain() { return new Parcel(); }
    }
}
