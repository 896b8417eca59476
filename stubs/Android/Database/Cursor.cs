// Stand-in for Mono.Android's Android.Database.ICursor (no content providers run here, so none is ever returned).
using System;
using Android.Runtime;

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
    }
}
