/*
 * Declares a disposable settings store that saves and reads strings, 32- and 64-bit integers and
 * booleans by key, scoped by a user id. It also adds to, reduces and clears message counters for
 * tasks, attention and the personal center, and clears the cache.
 */
using System;
using System.Windows;

namespace Obvono.Core
{
    public interface IPreferenceProvider : IDisposable
    {
        /// <summary>
        /// Every Save and Get method takes xmUserid as optional, defaulting to 0 when a caller
        /// omits it.
        /// </summary>
        void SaveString(string key, string value, long xmUserid = 0);

        void SaveInt32(string key, int value, long xmUserid = 0);

        void UpdateInt32WidthLock(string key, int increm, long xmUserId = 0);

        void SaveInt64(string key, long value, long xmUserid = 0);

        void SaveBool(string key, bool value, long xmUserid = 0);

        string GetString(string key, long xmUserid = 0);

        int GetInt32(string key, long xmUserid = 0);

        long GetInt64(string key, long xmUserid = 0);

        bool GetBool(string key, long xmUserid = 0);

        /// <summary>
        /// Task message counts take both a task id and a user id, and ClearTaskMsgCount takes the
        /// same pair.
        /// </summary>
        void UpadteTaskMsgCount(string taskdId, int addCount, long xmUserId);

        void ClearTaskMsgCount(string taskdId, long xmUserId);

        void UpdateAttentionMsgCount(int addCount, long xmUserId);

        void RedureAttentionMsgCount(int reduceCount, long xmUserId);

        void UpdatePeoCenterMsgCount(int addCount, long xmUserId);

        void RedurePeoCenterMsgCount(int reduceCount, long xmUserId);

        void ClearInt32WidthLock(string key, long xmUserId = 0);
        void ClearCache();
    }
}
