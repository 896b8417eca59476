/*
 * Stores typed settings in Android SharedPreferences, with one file per positive user id and a
 * shared "obvono" file for id 0 or below, and puts a per-type in-memory cache in front. Cache
 * entries are keyed by the setting key with the user id appended, so "ClientId" for id 0 becomes
 * "ClientId0". Every read and write runs under one static lock. Saves commit to disk and then
 * update the cache, while reads fill the cache on a miss. The message counter methods read and
 * write the files directly under the same lock, store their results into the Int32 cache, and some
 * post a change notice afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Obvono.Core;
using Obvono.Shared.Messages;
using System.Threading.Tasks;

namespace Obvono.PlatformComponent
{
    /// <summary>
    /// 本地存储  暂时id=0为系统存储,其它为个人存储
    /// </summary>
    public class AndroidPreferenceProvider : IPreferenceProvider
    {
        /// <summary>
        /// Static, so all instances serialise on one lock even though each instance has its own
        /// caches.
        /// </summary>
        private static object editLock = new object();
        // Reads fill the same caches the saves write, so they take the same lock.
        private static object readStringLock = editLock;
        private static object readIntLock = editLock;
        private static object readInt64Lock = editLock;
        private static object readBoolLock = editLock;

        private Context context;

        /// <summary>
        /// Caches keyed by setting key plus user id. A value read once is served from here until it
        /// is saved again through this instance or ClearCache runs, so later changes made to the
        /// files by other means are not seen.
        /// </summary>
        private Dictionary<string, string> _strCache = new Dictionary<string, string>();
        private Dictionary<string, Int32> _int32Cache = new Dictionary<string, int>();
        private Dictionary<string, Int64> _int64Cahce = new Dictionary<string, long>();
        private Dictionary<string, bool> _boolCache = new Dictionary<string, bool>();

        internal AndroidPreferenceProvider(Context ct)
        {
            this.context = ct;
        }

        /// <summary>
        /// Each save opens a fresh editor on the user's file; Commit then writes synchronously
        /// before the cache is touched.
        /// </summary>
        private ISharedPreferencesEditor GetEdit(Int64 xmUserId)
        {
            var pref = GetPreferences(xmUserId);
            var edit = pref.Edit();
            return edit;
        }

        public void SaveString(String key,String value,Int64 xmUserid=0)
        {
            lock (editLock)
            {
                var edit = GetEdit(xmUserid);
                edit.PutString(key, value);
                edit.Commit();
                // Inserts or overwrites the cache entry, so the next GetString returns the saved
                // value without touching the file.
                if (this._strCache.ContainsKey(key + xmUserid))
                {
                    this._strCache[key + xmUserid] = value;
                }
                else
                {
                    this._strCache.Add(key+xmUserid,value);
                }

            }
        }

        public void SaveInt32(string key, Int32 value, Int64 xmUserid = 0)
        {
            lock (editLock)
            {
                var edit = GetEdit(xmUserid);
                edit.PutInt(key, value);
                edit.Commit();

                if (this._int32Cache.ContainsKey(key + xmUserid))
                {
                    this._int32Cache[key + xmUserid] = value;
                }
                else
                {
                    this._int32Cache.Add(key + xmUserid, value);
                }
            }
        }

        public void SaveInt64(string key, Int64 value, Int64 xmUserid = 0)
        {
            lock (editLock)
            {
                var edit = GetEdit(xmUserid);
                edit.PutLong(key, value);
                edit.Commit();

                if (this._int64Cahce.ContainsKey(key + xmUserid))
                {
                    this._int64Cahce[key + xmUserid] = value;
                }
                else
                {
                    this._int64Cahce.Add(key + xmUserid, value);
                }
            }
        }

        public void SaveBool(string key, bool value, Int64 xmUserid = 0)
        {
            lock (editLock)
            {
                var edit = GetEdit(xmUserid);
                edit.PutBoolean(key, value);
                edit.Commit();
                if (this._boolCache.ContainsKey(key + xmUserid))
                {
                    this._boolCache[key + xmUserid] = value;
                }
                else
                {
                    this._boolCache.Add(key + xmUserid, value);
                }
            }
        }

        /// <summary>
        /// Positive ids get a file named by the id, so 42 uses "42"; 0 and negative ids share the
        /// "obvono" file.
        /// </summary>
        private ISharedPreferences GetPreferences(Int64 xmuserId)
        {
            if (xmuserId > 0)
            {
                return context.GetSharedPreferences(Convert.ToString(xmuserId), FileCreationMode.Private);
            }
            return context.GetSharedPreferences("obvono", FileCreationMode.Private);
        }

        /// <summary>
        /// On a miss the value is read from the file and cached. An absent key yields an empty
        /// string, and that empty string is cached too.
        /// </summary>
        public String GetString(String key, Int64 xmUserid = 0)
        {
            lock (readStringLock)
            {
                if (this._strCache.ContainsKey(key + xmUserid))
                {
                    return this._strCache[key +xmUserid];
                }
                var pref = GetPreferences(xmUserid);
                var data = pref.GetString(key, String.Empty);
                this._strCache.Add(key + xmUserid, data);
                return data;
            }
        }

        /// <summary>
        /// An absent key gives 0 here, 0 for Int64 and false for bool, and each default is cached
        /// like a real value.
        /// </summary>
        public int GetInt32(string key, long xmUserid = 0)
        {
            lock (readIntLock)
            {
                if (this._int32Cache.ContainsKey(key + xmUserid))
                {
                    return this._int32Cache[key + xmUserid];
                }
                var pref = GetPreferences(xmUserid);
                var data = pref.GetInt(key, 0);
                this._int32Cache.Add(key + xmUserid, data);
                return data;
            }
        }

        public long GetInt64(string key, long xmUserid = 0)
        {
            lock (readInt64Lock)
            {
                if (this._int64Cahce.ContainsKey(key + xmUserid))
                {
                    return this._int64Cahce[key + xmUserid];
                }
                var pref = GetPreferences(xmUserid);
                var data = pref.GetLong(key, 0);
                this._int64Cahce.Add(key + xmUserid, data);
                return data;
            }    
        }

        public bool GetBool(string key, long xmUserid = 0)
        {
            lock (readBoolLock)
            {
                if (this._boolCache.ContainsKey(key + xmUserid))
                {
                    return this._boolCache[key + xmUserid];
                }
 
                var pref = GetPreferences(xmUserid);
                var data = pref.GetBoolean(key, false);
                this._boolCache.Add(key + xmUserid, data);
                return data;
            }
        }

        /// <summary>
        /// Adds addCount to one task's counter, stored under "TaskMsgCount" plus the task id, and
        /// to the shared total, in one commit; a null or empty task id changes nothing. Neither
        /// counter is clamped, so a negative addCount lowers both, and both new values are pushed
        /// into the Int32 cache.
        /// </summary>
        public void UpadteTaskMsgCount(string taskdId, int addCount, long xmUserId)
        {
            if (String.IsNullOrEmpty(taskdId))
            {
                return;
            }
            lock (editLock)
            {
                var pref = GetPreferences(xmUserId);
                // Current values come from the file, not the cache, and the lock keeps other
                // writers out between the read and the commit.
                int taskmsgCount = pref.GetInt("TaskMsgCount" + taskdId, 0);
                int totaltmsgCount = pref.GetInt("TaskMsgTotalCount", 0);
                var newCount = taskmsgCount + addCount;
                var newTotalCount = totaltmsgCount + addCount;
                var edit = GetEdit(xmUserId);
                edit.PutInt("TaskMsgCount" + taskdId, newCount);
                edit.PutInt("TaskMsgTotalCount", newTotalCount);
                edit.Commit();
                if (this._int32Cache.ContainsKey("TaskMsgCount" + taskdId + xmUserId))
                {
                    this._int32Cache["TaskMsgCount" + taskdId + xmUserId] = newCount;
                }
                else
                {
                    this._int32Cache.Add("TaskMsgCount" + taskdId + xmUserId, newCount);
                }

                if (this._int32Cache.ContainsKey("TaskMsgTotalCount" + xmUserId))
                {
                    this._int32Cache["TaskMsgTotalCount" + xmUserId] = newTotalCount;
                }
                else
                {
                    this._int32Cache.Add("TaskMsgTotalCount" + xmUserId, newTotalCount);
                }
            }
        }

        /// <summary>
        /// Subtracts the task's counter from the total and zeroes it: with task at 5 and total at
        /// 8, the total becomes 3. A task already at 0 returns inside the lock, so no notice is
        /// sent.
        /// </summary>
        public void ClearTaskMsgCount(string taskdId, Int64 xmUserId)
        {
            lock (editLock)
            {
                var pref = GetPreferences(xmUserId);
                int taskmsgCount = pref.GetInt("TaskMsgCount" + taskdId, 0);
                if (taskmsgCount == 0)
                {
                    return;
                }
                int totaltmsgCount = pref.GetInt("TaskMsgTotalCount", 0);
                var newTotalCount = totaltmsgCount - taskmsgCount;
                var edit = GetEdit(xmUserId);
                edit.PutInt("TaskMsgCount" + taskdId, 0);
                edit.PutInt("TaskMsgTotalCount", newTotalCount);
                edit.Commit();
                if (this._int32Cache.ContainsKey("TaskMsgCount" + taskdId + xmUserId))
                {
                    this._int32Cache["TaskMsgCount" + taskdId + xmUserId] = 0;
                }
                else
                {
                    this._int32Cache.Add("TaskMsgCount" + taskdId + xmUserId, 0);
                }

                if (this._int32Cache.ContainsKey("TaskMsgTotalCount" + xmUserId))
                {
                    this._int32Cache["TaskMsgTotalCount" + xmUserId] = newTotalCount;
                }
                else
                {
                    this._int32Cache.Add("TaskMsgTotalCount" + xmUserId, newTotalCount);
                }
            }
            // The change notice goes out on a worker thread after the lock is released.
            Task.Run(() =>
            {
                LocalMsgCenter.Instance.SendMsg(new Shared.Messages.NotiyNewTaskMsg(taskdId, false));
            });
        }

        /// <summary>
        /// The sign of addCount is dropped, so -3 and 3 both add 3.
        /// </summary>
        public void UpdateAttentionMsgCount(int addCount, long xmUserId)
        {
            var newaddCount = addCount;
            if (addCount < 0)
            {
                newaddCount = -addCount;
            }
            UpdateInt32WidthLock("AttetionMsgCount", newaddCount, xmUserId);
        }

        /// <summary>
        /// A positive count is negated, so both 3 and -3 subtract 3, and UpdateInt32WidthLock
        /// floors the result at 0. It then posts OtherOnReadMsgChanged(1), while the people-center
        /// variant posts 2.
        /// </summary>
        public void RedureAttentionMsgCount(int reduceCount, long xmUserId)
        {
            var newreduceCount = reduceCount;
            if (reduceCount > 0)
            {
                newreduceCount = -reduceCount;
            }
            UpdateInt32WidthLock("AttetionMsgCount", newreduceCount, xmUserId);
            Task.Run(() =>
            {
                LocalMsgCenter.Instance.SendMsg(new Shared.Messages.OtherOnReadMsgChanged(1));
            });
        }

        /// <summary>
        /// Works like UpdateAttentionMsgCount for the "PeoCenterMsgCount" key, but sends no notice.
        /// </summary>
        public void UpdatePeoCenterMsgCount(int addCount, long xmUserId)
        {
            var newaddCount = addCount;
            if (addCount < 0)
            {
                newaddCount = -addCount;
            }
            UpdateInt32WidthLock("PeoCenterMsgCount", newaddCount, xmUserId);
        }

        public void RedurePeoCenterMsgCount(int reduceCount, long xmUserId)
        {
            var newreduceCount = reduceCount;
            if (reduceCount > 0)
            {
                newreduceCount = -reduceCount;
            }
            UpdateInt32WidthLock("PeoCenterMsgCount", newreduceCount, xmUserId);
            Task.Run(() =>
            {
                LocalMsgCenter.Instance.SendMsg(new Shared.Messages.OtherOnReadMsgChanged(2));
            });
        }

        /// <summary>
        /// Read-modify-write of one Int32 setting under the shared lock, floored at 0: stored 2
        /// with increm -5 gives -3, which is saved as 0. The value is read from the file, and the
        /// cache is then set to what was written.
        /// </summary>
        public void UpdateInt32WidthLock(string key,int increm, Int64 xmUserId = 0)
        {
            lock (editLock)
            {
                var pref = GetPreferences(xmUserId);
                int taskmsgCount = pref.GetInt(key, 0);
                var newCount = taskmsgCount + increm;
                if (newCount < 0)
                {
                    newCount = 0;
                }
                var edit = GetEdit(xmUserId);
                edit.PutInt(key, newCount);
                edit.Commit();

                if (this._int32Cache.ContainsKey(key + xmUserId))
                {
                    this._int32Cache[key + xmUserId] = newCount;
                }
                else
                {
                    this._int32Cache.Add(key + xmUserId, newCount);
                }             
            }
        }

        /// <summary>
        /// Writes 0 for the key without reading it first, and sets the cached value to 0.
        /// </summary>
        public void ClearInt32WidthLock(string key, Int64 xmUserId = 0)
        {
            lock (editLock)
            {
                var edit = GetEdit(xmUserId);
                edit.PutInt(key, 0);
                edit.Commit();

                if (this._int32Cache.ContainsKey(key + xmUserId))
                {
                    this._int32Cache[key + xmUserId] = 0;
                }
                else
                {
                    this._int32Cache.Add(key + xmUserId, 0);
                }         
            }
        }

        /// <summary>
        /// Drops every cached value for every user; later reads reload from the files.
        /// </summary>
        public void ClearCache()
        {
            lock (editLock)
            {
            this._strCache.Clear();
            this._int64Cahce.Clear();
            this._int32Cache.Clear();
            this._boolCache.Clear();
            }
        }


        /// <summary>
        /// Empty; the caches stay usable after this call.
        /// </summary>
        void IDisposable.Dispose()
        {
        }
    }
}
