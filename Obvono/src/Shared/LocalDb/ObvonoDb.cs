/*
 * A per-user local SQLite cache built on sqlite-net's SQLiteAsyncConnection, with every cached
 * value stored as a JSON column and rebuilt with ToObject or the entities' Load methods when read.
 * It holds named activity caches with optional expiry, task and user detail caches that are
 * trimmed past 200 rows, task records with one LocalTaskUser row per master or member, per-task
 * chat messages, and system notices. The constructor creates all tables by blocking on CreateDb
 * unless autoCreateDb is false, in which case CreateDb must run before any query. Many methods
 * block on async calls with GetResult or Result, and static locks serialize task-record saves,
 * task-user adds and single-record reads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using Android.Content;
using Obvono.Core;
using Obvono.AndroidDriver;
using ObvoNo.Messages;
namespace Obvono.Shared.LocalDb
{
    /// <summary>
    /// 本地数据缓存
    /// </summary>
    /// <para>包含TaskId的缓存数据,都按照TaskId进行权限隔离</para>
    /// <para>缓存用户资料,缓存任务人员资料,用户聊天记录,系统接收消息</para>
    public class ObvonoDb : SQLiteAsyncConnection, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance; it makes the find-then-insert in
        /// AddLocalTaskUser one step, so two concurrent callers cannot both see no row and both
        /// insert.
        /// </summary>
        private static object addTaskUserLock = new object();
        /// <summary>
        /// Set once in the constructor; the system-notice methods pass it to the preference
        /// provider so their preference values are kept per user.
        /// </summary>
        private long _xmUserId;
        /// <summary>
        /// 小忙用户编号
        /// </summary>
        public long XmUserId
        {
            get { return _xmUserId; }
        }
        /// <summary>
        /// The true passed to the base constructor is sqlite-net's storeDateTimeAsTicks, so
        /// DateTime columns and parameters are stored as ticks and the raw SQL comparisons on
        /// LastCacheTime compare numbers.
        /// </summary>
        internal ObvonoDb(string dbPath, long userId, bool autoCreateDb = true)
            : base(dbPath, true)
        {
            _xmUserId = userId;
            // Table creation blocks the constructing thread until it finishes; with autoCreateDb
            // false no table exists yet and queries fail until CreateDb is awaited.
            if (autoCreateDb)
            {
                //初始化数据库
                CreateDb().GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// 创建数据库结构
        /// </summary>
        /// <returns></returns>
        public async Task CreateDb()
        {
            //活动、用户、任务缓存(系统缓存)
            await CreateTablesAsync<ActivityCache, XmTaskCache, XmUserCache,
                SysNoticeCache, ChatMsgRecord>().ConfigureAwait(false);

            //任务记录(临时key)
            await CreateTablesAsync<MyTaskRecord, LocalTaskUser>().ConfigureAwait(false);
        }

        /// <summary>
        /// Only recreates missing tables; CreateDb drops nothing, so rows already in the file are
        /// kept.
        /// </summary>
        public async Task RebuildDb()
        {
            // The pool is reset first so the table creation that follows runs on a newly opened
            // connection.
            CloseConnection();

            await CreateDb();
        }
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void CloseConnection()
        {
            // ResetPool closes the connections sqlite-net keeps pooled; the next call on this
            // object opens a new one.
            ResetPool();
        }
        /// <summary>
        /// Disposing does the same as CloseConnection; the object can still be queried afterwards,
        /// which reopens a connection.
        /// </summary>
        public void Dispose()
        {
            ResetPool();
        }
        #region 活动缓存
        /// <summary>
        /// 保存缓存数据
        /// </summary>
        /// <param name="activtyName">缓存key</param>
        /// <param name="value">数据值</param>
        /// <returns></returns>
        public async void SaveActivityCache(string activtyName, object value)
        {
            // Upsert by primary key: a row found under activtyName is overwritten in place,
            // otherwise a new row is inserted.
            var o = await FindAsync<ActivityCache>(activtyName);
            if (o != null)
            {
                // LastCacheTime is reset in UTC on each save, and GetActivityCache measures expiry
                // from it.
                o.ValueJson = value.ToJson();
                o.LastCacheTime = DateTime.UtcNow;
                UpdateAsync(o);
            }
            else
            {
                // A first save for this name creates the row with the same JSON and timestamp
                // fields as the update path.
                o = new ActivityCache()
                {
                    ActivityName = activtyName,
                    LastCacheTime = DateTime.UtcNow,
                    ValueJson = value.ToJson()
                };
                InsertAsync(o);
            }
        }

        /// <summary>
        /// 获取缓存数据
        /// </summary>
        /// <typeparam name="T">缓存类型</typeparam>
        /// <param name="activityName">缓存key</param>
        /// <param name="expMinitues">失效时间</param>
        /// <returns></returns>
        public async Task<T> GetActivityCache<T>(string activityName, int expMinitues = 0)
        {
            // A missing row and an expired row both give default(T), so callers cannot tell them
            // apart.
            var o = await FindAsync<ActivityCache>(activityName);
            if (o != null)
            {
                // The JSON is deserialized before the expiry check, even when the result is then
                // discarded.
                var r = o.ValueJson.ToObject<T>();
                // Zero or a negative value means the entry never expires.
                if (expMinitues > 0)
                {
                    // Example: expMinitues 30, cached at 10:00 UTC, now 10:31 UTC; 10:30 is
                    // earlier than 10:31, so default(T) is returned.
                    if (o.LastCacheTime.AddMinutes(expMinitues) < DateTime.UtcNow)
                    {
                        return default(T);
                    }
                }
                return r;
            }
            return default(T);
        }
        #endregion

        #region 任务和用户的缓存数据
        /// <summary>
        /// 保存任务属性缓存
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="value"></param>
        public async void SaveTaskFullInfoCache(string taskId, LNearByTaskDetail value)
        {
            // Same upsert pattern as the activity cache, keyed by taskId.
            var o = await FindAsync<XmTaskCache>(taskId);
            if (o != null)
            {
                o.ValueJson = value.ToJson();
                o.LastCacheTime = DateTime.UtcNow;
                UpdateAsync(o);
            }
            else
            {
                o = new XmTaskCache()
                {
                    TaskId = taskId,
                    LastCacheTime = DateTime.UtcNow,
                    ValueJson = value.ToJson()
                };
                InsertAsync(o);
            }

            // The trim runs on a pool thread after the upsert has been started, and blocks that
            // thread while it counts rows.
            Task.Run(() =>
            {
                //确保表格数据不要无限增大,超过200条时清理
                var c = Table<XmTaskCache>().CountAsync().GetAwaiter().GetResult();
                // Only rows older than seven days are deleted, so the table can stay above 200
                // when most rows are recent; for example 250 rows of which 60 are older than seven
                // days leave 190.
                if (c > 200)
                {
                    ExecuteAsync("DELETE FROM [XmTaskCache] WHERE [LastCacheTime]<?", DateTime.UtcNow.AddDays(-7));
                }
            });
        }
        /// <summary>
        /// 获取任务属性缓存
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public async Task<LNearByTaskDetail> GetTaskFullInfoCache(string taskId)
        {
            // Returns null when nothing is cached; no expiry is applied to task details.
            var o = await FindAsync<XmTaskCache>(taskId);
            if (o != null)
            {
                var r = o.ValueJson.ToObject<LNearByTaskDetail>();
                return r;
            }
            return null;
        }
        /// <summary>
        /// 保存用户属性缓存
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userDetail"></param>
        public async void SaveUserFullInfoCache(long userId, LPeoDetail userDetail)
        {
            // Upsert keyed by the numeric user id, trimmed below the same way as the task cache.
            var o = await FindAsync<XmUserCache>(userId);
            if (o != null)
            {
                o.ValueJson = userDetail.ToJson();
                o.LastCacheTime = DateTime.UtcNow;
                UpdateAsync(o);
            }
            else
            {
                o = new XmUserCache()
                {
                    XmUseid = userId,
                    LastCacheTime = DateTime.UtcNow,
                    ValueJson = userDetail.ToJson()
                };
                InsertAsync(o);
            }
            // Same trim rule as the task cache: past 200 rows, rows older than seven days are
            // removed.
            Task.Run(() =>
            {
                //确保表格数据不要无限增大,超过200条时清理
                var c = Table<XmUserCache>().CountAsync().GetAwaiter().GetResult();
                if (c > 200)
                {
                    ExecuteAsync("DELETE FROM [XmUserCache] WHERE [LastCacheTime]<?", DateTime.UtcNow.AddDays(-7));
                }
            });
        }
        /// <summary>
        /// 获取用户属性缓存
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<LPeoDetail> GetUserFullInfoCache(long userId)
        {
            // Returns null when the user is not cached; no expiry is applied.
            var o = await FindAsync<XmUserCache>(userId);
            if (o != null)
            {
                var r = o.ValueJson.ToObject<LPeoDetail>();
                return r;
            }
            return null;
        }
        #endregion
        #region 本地常用任务记录

        /// <summary>
        /// 添加本地的任务用户缓存
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="user"></param>
        public void AddLocalTaskUser(string taskId, NearyByUser user)
        {
            // The lookup and the insert both block inside the lock, so the whole check-then-write
            // finishes before the next caller enters.
            lock (addTaskUserLock)
            {
                // Matches on task and user id only, so an existing master row for the same user is
                // also found here.
                var old = this.Table<LocalTaskUser>()
                    .Where(o => o.TaskId == taskId
                        && o.XmUserId == user.ObvoNoId).FirstOrDefaultAsync().Result;
                // New rows are always added as non-master members.
                if (old == null)
                {
                    var t = new LocalTaskUser();
                    t.TaskId = taskId;
                    t.XmUserId = user.ObvoNoId;
                    t.IsMaster = false;
                    t.UserJson = user.ToJson();
                    // Waiting keeps the lock held until the row exists, so the next caller's
                    // lookup sees it.
                    InsertAsync(t).Wait();
                }
                else
                {
                    // An existing row keeps its IsMaster flag; only the stored user JSON is
                    // replaced.
                    old.UserJson = user.ToJson();
                    UpdateAsync(old);
                }
            }
        }
        /// <summary>
        /// 移除任务用户缓存
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="xmUserId"></param>
        public void RemoveLocalTaskUser(string taskId, long xmUserId)
        {
            // Removes every row for that task and user, a master row included, and blocks until
            // the delete finishes.
            ExecuteAsync("DELETE FROM [LocalTaskUser] WHERE [TaskId]=? AND [XmUserId]=?", taskId, xmUserId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// 记录本地任务
        /// </summary>
        /// <para>任务中的用户也要分别获取后保存</para>
        /// <param name="record"></param>
        private async Task InsertLocalTaskUser(MyTaskRecord record)
        {
            // Builds every row for a new task: a master row with IsMaster true when Master is set,
            // and one non-master row per entry in Users.
            List<LocalTaskUser> lt = new List<LocalTaskUser>();
            if (record.Master != null)
            {
                var lta = new LocalTaskUser();
                lta.IsMaster = true;
                lta.TaskId = record.TaskId;
                lta.XmUserId = record.Master.ObvoNoId;
                lta.UserJson = record.Master.ToJson();
                lt.Add(lta);
            }

            if (record.Users != null)
            {
                foreach (var item in record.Users)
                {
                    var u = new LocalTaskUser();
                    u.IsMaster = false;
                    u.TaskId = record.TaskId;
                    u.XmUserId = item.ObvoNoId;
                    u.UserJson = item.ToJson();
                    lt.Add(u);
                }
            }
            // All rows go in one InsertAllAsync call, which sqlite-net runs in a transaction by
            // default; nothing is written when there is neither a master nor users.
            if (lt.Count > 0)
            {
                await InsertAllAsync(lt).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// 更新本地任务记录
        /// </summary>
        /// <param name="record"></param>
        private async Task UpdateLocalTaskUser(MyTaskRecord record)
        {
            //任务的普通用户更新需要先删除原有的数据
            await ExecuteAsync("DELETE FROM [LocalTaskUser] WHERE [IsMaster]=0 AND [TaskId]=?", record.TaskId).ConfigureAwait(false);
            //新增用户记录
            List<LocalTaskUser> lt = new List<LocalTaskUser>();
            // Every non-master row for the task has just been deleted, so a null Users leaves the
            // task with no member rows at all.
            if (record.Users != null)
            {
                foreach (var item in record.Users)
                {
                    var u = new LocalTaskUser();
                    u.IsMaster = false;
                    u.TaskId = record.TaskId;
                    u.XmUserId = item.ObvoNoId;
                    u.UserJson = item.ToJson();
                    lt.Add(u);
                }
            }
            //保存所有新用户
            if (lt.Count > 0)
            {
                // The new member rows are inserted before the master row is touched.
                await InsertAllAsync(lt).ConfigureAwait(false);
            }
            //任务的主任务用户更新
            if (record.Master != null)
            {
                //一般来说这种情况只会针对于非当前用户发起的任务有效
                //如果是其他用户主导,会缓存任务的主任务用户信息
                var json = record.Master.ToJson();
                // Only a master row whose task and user id both match is changed. If the master's
                // ObvoNoId differs from the stored master row, nothing is updated and no new
                // master row is added.
                await ExecuteAsync("UPDATE [LocalTaskUser] SET [UserJson]=? WHERE [IsMaster]=1 AND [XmUserId]=? AND [TaskId]=?",
                    json, record.Master.ObvoNoId, record.TaskId).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// 保存自己发布任务的记录
        /// </summary>
        /// <param name="record"></param>
        public void SaveMyTaskRecord(MyTaskRecord record)
        {
            // The static SaveMyTaskRecordObj serializes every save across instances, so the lookup
            // that picks update or insert and the writes that follow cannot interleave with
            // another save.
            lock (SaveMyTaskRecordObj)
            {
                //任务的选择用户需要排除自己
                if (record.SelectedUsers != null)
                {
                    // The record's own ObvoNoId is removed from the selection before saving, and
                    // duplicates are dropped, so a selection of [5, 7, 5, own id] is stored as [5,
                    // 7].
                    record.SelectedUsers.Remove(record.ObvoNoId);
                    record.SelectedUserJson = record.SelectedUsers.Distinct().ToList().ToJson();
                }
                else
                {
                    // With no selection the column is set to an empty string, not to a serialized
                    // empty list.
                    record.SelectedUserJson = "";
                }
                if (record.PraisedHistory != null)
                {
                    // The praise history is stored as JSON; a null history is saved as an empty
                    // string.
                    record.PraisedHistoryJson = record.PraisedHistory.ToJson();
                }
                else
                {
                    record.PraisedHistoryJson = "";
                }
                //更新任务记录
                var oldRecord = FindAsync<MyTaskRecord>(record.TaskId).GetAwaiter().GetResult();
                if (oldRecord != null)
                {
                    // A record saved without a latest message keeps the preview written earlier by
                    // UpdateTaskMsg; for example, stored LatestMsg "hi" and incoming null ends
                    // with "hi" and its nickname, user id and time. A non-empty incoming message
                    // replaces all four fields.
                    if (string.IsNullOrEmpty(record.LatestMsg))
                    {
                        record.LatestMsg = oldRecord.LatestMsg;
                        record.LatestNickName = oldRecord.LatestNickName;
                        record.LastestUserId = oldRecord.LastestUserId;
                        record.LastTime = oldRecord.LastTime;
                    }
                    //本地也要更新用户记录 
                    UpdateLocalTaskUser(record).GetAwaiter().GetResult();
                    // Member rows are rewritten before the record row itself is updated.
                    UpdateAsync(record).GetAwaiter().GetResult();
                }
                else
                {
                    // For a new task the user rows are inserted before the record row.
                    InsertLocalTaskUser(record).GetAwaiter().GetResult();
                    InsertAsync(record).GetAwaiter().GetResult();
                }
            }
        }

        /// <summary>
        /// 修复临时任务遗留问题
        /// </summary>
        public void RepaireTaskBug()
        {
            // Marks every task record whose TaskState equals 80 as left by setting IsLeavel to 1.
            int state = 80;
            ExecuteAsync("UPDATE [MyTaskRecord] SET [IsLeavel]=1 WHERE [TaskState]=?", state).GetAwaiter().GetResult();
        }

        /// <summary>
        /// 更新最后接受一条消息记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="msg"></param>
        /// <param name="taskState"></param>
        /// <returns>返回值标记当前记录是否存在</returns>
        public async Task<bool> UpdateTaskMsg(string taskId, string msg, long msgUserId, DateTime msgReceiveTime,
            int? taskState = null, bool isLeave = false)
        {
            // The nickname stays empty when msgUserId is 0, when no task-user row exists for that
            // id, or when its JSON deserializes to null.
            string nickName = "";
            if (msgUserId != 0)
            {
                // Takes the first row for that user from any task, not only taskId, since a user's
                // JSON is the same across tasks after UpdateAllTaskUser.
                var user = await Table<LocalTaskUser>()
                    .Where(o => o.XmUserId == msgUserId).FirstOrDefaultAsync();
                if (user!=null)
                {
                    var u = user.UserJson.ToObject<NearyByUser>();
                    if (u != null)
                    { 
                        nickName = u.NickName;
                    }
                }
               
            }

            // Passing a state also overwrites TaskState; both branches write IsLeavel, so the
            // default isLeave of false resets a record previously marked as left.
            if (taskState != null)
            {
                int r = await ExecuteAsync("UPDATE [MyTaskRecord] SET [LastestUserId]=?,[LatestNickName]=?,[LatestMsg]=?,[LastTime]=?,[TaskState]=?,[IsLeavel]=? WHERE [TaskId]=?",
                    msgUserId, nickName, msg, msgReceiveTime, taskState.Value, isLeave, taskId);
                // ExecuteAsync returns the number of changed rows, so false means no record exists
                // for taskId and none is created.
                return r > 0;
            }
            else
            {
                int r = await ExecuteAsync("UPDATE [MyTaskRecord] SET [LastestUserId]=?,[LatestNickName]=?,[LatestMsg]=?,[LastTime]=?,[IsLeavel]=? WHERE [TaskId]=?",
                    msgUserId, nickName, msg, msgReceiveTime, isLeave, taskId);
                return r > 0;

            }

        }

        /// <summary>
        /// 更新任务状态
        /// </summary>
        /// <param name="taskState"></param>
        public void UpdateTaskState(string taskId, int taskState)
        {
            // Blocks until the update finishes; an unknown taskId changes nothing and raises no
            // error.
            ExecuteAsync("UPDATE [MyTaskRecord] SET [TaskState]=? WHERE [Taskid]=?", taskState, taskId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// 更新最后任务选择人选
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="selectUsers"></param>
        public void UpdateTaskSelectUsers(string taskId, IList<long> selectUsers)
        {
            // Null is stored as a serialized empty list; duplicates are dropped keeping first-seen
            // order, so [3, 3, 9] is stored as [3, 9]. Unlike SaveMyTaskRecord, the owner's id is
            // not removed here.
            string json = string.Empty;
            if (selectUsers == null)
            {
                json = new List<long>().ToJson();
            }
            else
            {
                json = selectUsers.Distinct().ToList().ToJson();
            }
            ExecuteAsync("UPDATE [MyTaskRecord] SET [SelectedUserJson]=? WHERE [Taskid]=?", json, taskId).GetAwaiter().GetResult();
        }
        /// <summary>
        /// 更新最后任务点赞人
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="pariseUsers"></param>
        public void UpdateTaskPraiseUsers(string taskId, IList<long> pariseUsers)
        {
            // Same rules as the selection update: null becomes an empty list and [4, 4, 6] is
            // stored as [4, 6].
            string json = string.Empty;
            if (pariseUsers == null)
            {
                json = new List<long>().ToJson();
            }
            else
            {
                json = pariseUsers.Distinct().ToList().ToJson();
            }
            ExecuteAsync("UPDATE [MyTaskRecord] SET [PraisedHistoryJson]=? WHERE [Taskid]=?", json, taskId).GetAwaiter().GetResult();
        }
        /// <summary>
        /// 获取本地任务记录
        /// </summary>
        /// <para>主用户信息已经加载</para>
        /// <returns></returns>
        public async Task<List<MyTaskRecord>> MyTaskRecordList(bool withUserInfo = false, bool withSelectedUserInfo = false, bool withZan = false)
        {
            // Records come back newest LastTime first; each one then runs its own blocking queries
            // for its master and members.
            var list = await Table<MyTaskRecord>().OrderByDescending(o => o.LastTime).ToListAsync();
            foreach (var item in list)
            {
                // The master is loaded only from a row that matches the task, the record's own
                // ObvoNoId and IsMaster. A master row stored under another user id is not loaded
                // here.
                var masterUser = Table<LocalTaskUser>()
                    .Where(o => o.TaskId == item.TaskId && o.XmUserId == item.ObvoNoId && o.IsMaster == true)
                    .FirstOrDefaultAsync().GetAwaiter().GetResult();
                // Master stays as read from the table when no matching master row exists.
                if (masterUser != null)
                {
                    item.Master = masterUser.UserJson.ToObject<NearyByUser>();
                }

                // Member rows are the non-master rows for the task; Users is assigned only when at
                // least one exists.
                if (withUserInfo)
                {
                    var taskUsers = Table<LocalTaskUser>()
                        .Where(o => o.TaskId == item.TaskId && o.IsMaster == false)
                        .ToListAsync().GetAwaiter().GetResult();
                    if (taskUsers != null && taskUsers.Count > 0)
                    {
                        var tls = new List<NearyByUser>();
                        foreach (var tujson in taskUsers)
                        {
                            tls.Add(tujson.UserJson.ToObject<NearyByUser>());
                        }
                        item.Users = tls;
                    }
                }
                // The selected-user and praise lists are loaded through the record's own methods,
                // only when requested.
                if (withSelectedUserInfo)
                {
                    item.LoadSelectedUsers();
                }
                if (withZan)
                {
                    item.LoadPraisedHistory();
                }
            }
            if (list == null)
            {
                return new List<MyTaskRecord>();
            }
            else
            {
                return list;
            }

        }
        /// <summary>
        /// A lock object of its own for single-record reads, distinct from the one SaveMyTaskRecord
        /// takes.
        /// </summary>
        static object GetMyTaskRecordLock = new object();
        /// <summary>
        /// 获取一条自己发任务的记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="withUserInfo"></param>
        /// <param name="withSelectedUserInfo"></param>
        /// <returns></returns>
        public MyTaskRecord GetMyTaskRecord(string taskId, bool withUserInfo = false
            , bool withSelectedUserInfo = false, bool withZan = false)
        {
            lock (GetMyTaskRecordLock)
            {
                // Returns null for an unknown taskId; otherwise the record is filled exactly as in
                // MyTaskRecordList, but synchronously.
                var tsk = FindAsync<MyTaskRecord>(taskId).Result;
                if (tsk != null)
                {
                    // As in MyTaskRecordList, the master row must match the record's ObvoNoId and
                    // have IsMaster set.
                    var masterUser = Table<LocalTaskUser>()
                        .Where(o => o.TaskId == tsk.TaskId && o.XmUserId == tsk.ObvoNoId && o.IsMaster == true)
                        .FirstOrDefaultAsync().Result;
                    if (masterUser != null)
                    {
                        tsk.Master = masterUser.UserJson.ToObject<NearyByUser>();
                    }
                    if (withUserInfo)
                    {
                        // Members are the task's non-master rows; Users is replaced only when at
                        // least one row exists.
                        var taskUsers = Table<LocalTaskUser>()
                          .Where(o => o.TaskId == tsk.TaskId && o.IsMaster == false)
                          .ToListAsync().Result;
                        if (taskUsers != null && taskUsers.Count > 0)
                        {
                            var tls = new List<NearyByUser>();
                            foreach (var tujson in taskUsers)
                            {
                                tls.Add(tujson.UserJson.ToObject<NearyByUser>());
                            }
                            tsk.Users = tls;
                        }
                    }
                    // Selected users and praise history are loaded only when the matching flag is
                    // set.
                    if (withSelectedUserInfo)
                    {
                        tsk.LoadSelectedUsers();
                    }
                    if (withZan)
                    {
                        tsk.LoadPraisedHistory();
                    }
                }
                return tsk;
            }
        }
        /// <summary>
        /// 移除一条本地任务记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public async Task RemoveMyTaskRecord(string taskId)
        {
            // Deletes the record, its chat messages and its user rows in turn; the cache folders
            // are removed only after all three deletes.
            await ExecuteAsync("DELETE FROM [MyTaskRecord] WHERE [TaskId]=?", taskId);
            await ExecuteAsync("DELETE FROM [ChatMsgRecord] WHERE [TaskId]=?", taskId);
            await ExecuteAsync("DELETE FROM [LocalTaskUser] WHERE [TaskId]=?", taskId);
            // The audio cache folder for a task is named after the taskId under the device's audio
            // cache path.
            var path = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TaskCacheAudioPath(), taskId);

            // Recursive directory deletes throw when a folder is missing or locked; such errors
            // are ignored and the database deletes already done stay done.
            try
            {
                System.IO.Directory.Delete(path, true);
                var pathPhoto = System.IO.Path.Combine(ComponentManager.DeviceInfoProviderInstance().TaskCachePhotoPath(), taskId);

                System.IO.Directory.Delete(pathPhoto, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by every instance; SaveMyTaskRecord locks on it.
        /// </summary>
        static object SaveMyTaskRecordObj = new object();
        /// <summary>
        /// 根据用户编号获取任务中用户记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<NearyByUser> GetOneTaskUser(long userId)
        {
            // The first row for the user from any task; with no ordering, which task's copy is
            // returned is not fixed when several exist.
            var user = await Table<LocalTaskUser>()
                .Where(o => o.XmUserId == userId).FirstOrDefaultAsync();
            if (user != null)
            {
                return user.UserJson.ToObject<NearyByUser>();
            }
            return null;
        }


        /// <summary>
        /// 更新用户的属性信息
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="newUser"></param>
        /// <returns></returns>
        public async Task UpdateAllTaskUser(long userId, NearyByUser newUser)
        {
            //任务中只更新任务用户信息
            if (newUser != null)
            {
                // Every row for the user is rewritten in all tasks, master rows included; a null
                // newUser changes nothing.
                var json = newUser.ToJson();
                await ExecuteAsync("UPDATE [LocalTaskUser] SET [UserJson]=? WHERE [XmUserId]=?", json, userId);
            }
        }


        #endregion

        #region 每个任务聊天的记录
        /// <summary>
        /// 插入用户接受到的消息(完整消息组件)
        /// </summary>
        /// <param name="chatMsg"></param>
        /// <returns></returns>
        public async Task<ChatMsgRecord> InsertReceiveChatMsg(string taskId, ObvoNo.Messages.ChatMessage chatMsg
            , TransState tState, bool isRead = true, string serverId = null)
        {
            // ReceiveOrSend true marks a received message, and the sender id is taken from the
            // message's FromUser; ReadTime is left unset.
            var record = new Shared.LocalDb.ChatMsgRecord()
            {
                ReceiveOrSend = true,
                MsgType = chatMsg.MessageType,
                OnTime = DateTime.UtcNow,
                IsRead = isRead,
                MsgData = chatMsg.ToJson(),
                TaskId = taskId,
                TransState = tState,
                UserId = chatMsg.FromUser,
                ChatMsg = chatMsg,
                ServerId = serverId
            };
            await InsertAsync(record);
            // Links the message back to its stored row so later status or content updates can use
            // the local row.
            chatMsg.LocalMsgRecord = record;
            return record;
        }
        /// <summary>
        /// 插入用户发出的消息(完整消息组件)
        /// </summary>
        /// <param name="chatMsg"></param>
        /// <returns></returns>
        public async Task<ChatMsgRecord> InsertSendChatMsg(string taskId, ObvoNo.Messages.ChatMessage chatMsg
            , TransState tState, bool isRead = true, string serverId = null)
        {
            // ReceiveOrSend false marks a sent message; it is stamped as read now and attributed
            // to the id saved under "LoginXmUserId" in preferences, 0 when absent, not to
            // XmUserId.
            var record = new Shared.LocalDb.ChatMsgRecord()
            {
                ReceiveOrSend = false,
                MsgType = chatMsg.MessageType,
                OnTime = DateTime.UtcNow,
                IsRead = isRead,
                ReadTime = DateTime.UtcNow,
                MsgData = chatMsg.ToJson(),
                TaskId = taskId,
                TransState = tState,
                UserId = ComponentManager.
                PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L),
                ChatMsg = chatMsg,
                ServerId = serverId
            };
            // The message object's FromUser is set to the same sender id as its record.
            chatMsg.FromUser = record.UserId;
            await InsertAsync(record);
            chatMsg.LocalMsgRecord = record;
            return record;
        }

        /// <summary>
        /// 更新某条信息记录
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="chatMsg"></param>
        /// <returns></returns>
        public async Task UpdateChatMsg(long msgId, ObvoNo.Messages.ChatMessage chatMsg)
        {
            // Only the stored message JSON is replaced; type, state and read flags are left as
            // they are.
            var msg = chatMsg.ToJson();
            await ExecuteAsync("UPDATE [ChatMsgRecord] SET [MsgData]=? WHERE [MsgId]=?", msg, msgId);
        }

        /// <summary>
        /// 设置消息的发送状态
        /// </summary>
        /// <param name="localMsgId"></param>
        /// <param name="tState"></param>
        /// <returns></returns>
        public async Task SetMsgTransState(long localMsgId, TransState tState)
        {
            // The enum is written as its integer value.
            await ExecuteAsync("UPDATE [ChatMsgRecord] SET [TransState]=? WHERE [MsgId]=?"
               , (int)tState, localMsgId);
        }
        /// <summary>
        /// 设置消息为已读状态
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="msgType"></param>
        /// <returns></returns>
        public async void SetMsgReaded(string taskId, int msgType)
        {
            // Every message of the given type in the task is marked read in one statement.
            await ExecuteAsync("UPDATE [ChatMsgRecord] SET [IsRead]=1 WHERE [TaskId]=? AND [MsgType]=?", taskId, msgType);
        }

        /// <summary>
        /// 设置消息为已读状态
        /// </summary>
        /// <param name="localMsgId"></param>
        /// <returns></returns>
        public async void SetMsgReaded(long localMsgId)
        {
            // Marks a single message read by its local id.
            await ExecuteAsync("UPDATE [ChatMsgRecord] SET [IsRead]=1 WHERE [MsgId]=?", localMsgId);
        }

        /// <summary>
        /// 获取最近任务聊天记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public async Task<List<ChatMsgRecord>> MyTaskMsgRecords(string taskId
            , int pageSize, int pageIndex = 0)
        {
            // Both branches take the newest pageSize messages after skipping pageIndex * pageSize,
            // then reverse them to oldest-first; for pageSize 20 and pageIndex 2 the 40 newest are
            // skipped and the next 20 come back in ascending time.
            List<ChatMsgRecord> list;
            if (pageIndex == 0)
            {
                list = await Table<ChatMsgRecord>()
                   .Where(o => o.TaskId == taskId)
                   .OrderByDescending(r => r.OnTime)
                   .Take(pageSize).ToListAsync();
                list = list.OrderBy(r => r.OnTime).ToList();
            }
            else
            {
                list = await Table<ChatMsgRecord>()
               .Where(o => o.TaskId == taskId)
               .OrderByDescending(r => r.OnTime)
               .Skip(pageIndex * pageSize).Take(pageSize).ToListAsync();

                list = list.OrderBy(r => r.OnTime).ToList();
            }
            foreach (var item in list)
            {
                // Each stored JSON is turned back into a message, and the message is linked to its
                // row like freshly inserted ones.
                item.LoadChatMsg();
                item.ChatMsg.LocalMsgRecord = item;
            }
            return list;
        }
        /// <summary>
        /// 获取单条的任务聊天记录
        /// </summary>
        /// <param name="localMsgId"></param>
        /// <returns></returns>
        public async Task<ChatMsgRecord> MyTaskMsgRecord(long localMsgId)
        {
            // Returns null for an unknown id; otherwise the message object is rebuilt from its
            // JSON.
            var record = await FindAsync<ChatMsgRecord>(localMsgId);
            if (record != null)
            {
                record.LoadChatMsg();
            }
            return record;
        }
        /// <summary>
        /// 获取单条的任务聊天记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="msgType"></param>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public async Task<ChatMsgRecord> MyTaskMsgRecord(string taskId
            , int msgType, string serverId)
        {
            ChatMsgRecord record;
            // Without a serverId only task and type are matched, and with no ordering the first
            // row found is returned.
            if (string.IsNullOrEmpty(serverId))
            {
                record = await Table<ChatMsgRecord>()
                    .Where(o => o.TaskId == taskId && o.MsgType == msgType)
                    .FirstOrDefaultAsync();
            }
            else
            {
                record = await Table<ChatMsgRecord>()
                .Where(o => o.TaskId == taskId && o.MsgType == msgType && o.ServerId == serverId)
                .FirstOrDefaultAsync();
            }
            if (record != null)
            {
                record.LoadChatMsg();
            }
            return record;
        }

        /// <summary>
        /// 获取任务聊天记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="msgType"></param>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public async Task<List< ChatMsgRecord>> MyTaskMsgRecords(string taskId
            , int msgType, string serverId)
        {
            List<ChatMsgRecord> records;
            // Same matching as the single-row overload, but all matching rows are returned, each
            // with its message rebuilt.
            if (string.IsNullOrEmpty(serverId))
            {
                records = await Table<ChatMsgRecord>()
                    .Where(o => o.TaskId == taskId && o.MsgType == msgType)
                    .ToListAsync();
            }
            else
            {
                records = await Table<ChatMsgRecord>()
                .Where(o => o.TaskId == taskId && o.MsgType == msgType && o.ServerId == serverId)
                .ToListAsync();
            }
            foreach (var record in records)
            {
                record.LoadChatMsg();
            }
            return records;
        }
        /// <summary>
        /// 获取任务聊天记录
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public async Task<List<ChatMsgRecord>> MyTaskMsgRecords(string taskId
            , string serverId)
        {
            List<ChatMsgRecord> records;
            // Matches on task and serverId only, of any message type.
            records = await Table<ChatMsgRecord>()
                .Where(o => o.TaskId == taskId &&o.ServerId == serverId)
                .ToListAsync();
            foreach (var record in records)
            {
                record.LoadChatMsg();
            }
            return records;
        }

        /// <summary>
        /// 获取未回复的邀请申请消息
        /// </summary>
        /// <para>用于恢复被强制关闭的任务界面上消息的状态</para>
        /// <typeparam name="T"></typeparam>
        /// <param name="taskId"></param>
        /// <param name="applyMsgType"></param>
        /// <returns></returns>
        public async Task<IList<T>> GetUnAnswerApplyMessage<T>(string taskId, int applyMsgType) where T : ApplyMessage
        {
            // Only sent messages (ReceiveOrSend false) of the given type are read.
            var records = await Table<ChatMsgRecord>()
                .Where(o => o.TaskId == taskId &&
                o.MsgType == applyMsgType && o.ReceiveOrSend == false).ToListAsync();
            List<T> list = new System.Collections.Generic.List<T>();
            foreach (var record in records)
            {
                record.LoadChatMsg();
                // Messages that do not deserialize to T are skipped.
                var t = record.ChatMsg as T;
                if (t != null)
                {
                    list.Add(t);
                }
            }
            // Of those, only messages whose VoteResualt is still Voting are returned.
            return list.Where<T>(o => o.VoteResualt == ObvoNo.Messages.VoteResualt.Voting).ToList();
        }

        public async void RemoveMsg(long localMsgId)
        {
            // Deletes one chat message by its local id.
            await ExecuteAsync("DELETE FROM [ChatMsgRecord] WHERE [MsgId]=?", localMsgId);
        }
        #endregion

        #region 系统消息缓存

        /// <summary>
        /// 插入系统消息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public async Task<SysNoticeCache> InsertReceiveSysMsg(Obvono.Messages.MessageBase msg)
        {
            // A null message stores nothing and returns null.
            if (msg == null)
            {
                return null;
            }
            // Notices are stored as already read.
            var record = new SysNoticeCache()
            {
                IsRead = true,
                NoticeMsgType = msg.MessageType,
                OnTime = DateTime.UtcNow,
                MsgJson = msg.ToJson(),
                MsgObj = msg
            };
            await InsertAsync(record);
            // Both preference writes, scoped to this user, happen only after the row is inserted;
            // the first keeps the newest notice record as JSON.
            ComponentManager.PreferenceProviderInstance().SaveString("LastSysMessage",
                record.ToJson(),xmUserid:this.XmUserId);
            ComponentManager.PreferenceProviderInstance().UpadteTaskMsgCount("-1", 1, xmUserId: _xmUserId);
            return record;
        }

        /// <summary>
        /// 系统消息列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public async Task<List< SysNoticeCache>> MySysMessageList(int pageSize, int pageIndex = 0, int messageTypeFilter = 0 )
        {
            List<SysNoticeCache> list;
            // A filter of 0 returns every notice except those with type 0; any other value returns
            // only that type. Paging works as in MyTaskMsgRecords: newest pages first, each page
            // returned oldest-first.
            if (messageTypeFilter == 0)
            {
                if (pageIndex == 0)
                {
                    list = await Table<SysNoticeCache>()
                        .Where(o => o.NoticeMsgType != 0)
                       .OrderByDescending(r => r.OnTime)
                       .Take(pageSize).ToListAsync();
                    list = list.OrderBy(r => r.OnTime).ToList();
                }
                else
                {
                    list = await Table<SysNoticeCache>()
                   .Where(o => o.NoticeMsgType != 0)
                   .OrderByDescending(r => r.OnTime)
                   .Skip(pageIndex * pageSize).Take(pageSize).ToListAsync();

                    list = list.OrderBy(r => r.OnTime).ToList();
                }

            }
            else {
                if (pageIndex == 0)
                {
                    list = await Table<SysNoticeCache>()
                        .Where(o => o.NoticeMsgType == messageTypeFilter)
                       .OrderByDescending(r => r.OnTime)
                       .Take(pageSize).ToListAsync();
                    list = list.OrderBy(r => r.OnTime).ToList();
                }
                else
                {
                    list = await Table<SysNoticeCache>()
                   .Where(o => o.NoticeMsgType == messageTypeFilter)
                   .OrderByDescending(r => r.OnTime)
                   .Skip(pageIndex * pageSize).Take(pageSize).ToListAsync();

                    list = list.OrderBy(r => r.OnTime).ToList();
                }
            }
            foreach (var item in list)
            {
                // Each notice's message object is rebuilt from its stored JSON.
                item.LoadMsgObj();
            }
            return list;
        }

        /// <summary>
        /// 清空系统消息
        /// </summary>
        /// <returns></returns>
        public async Task ClearMySysMessage()
        {
            // The saved latest-notice preference is cleared before every notice row, of any type,
            // is deleted.
            ComponentManager.PreferenceProviderInstance().SaveString("LastSysMessage", "",
                xmUserid: this.XmUserId);
            await ExecuteAsync("DELETE FROM [SysNoticeCache]");
        }

        /// <summary>
        /// 按照编号移除消息
        /// </summary>
        /// <param name="lmsgId"></param>
        /// <returns></returns>
        public async Task RemoveSysMsg(long lmsgId)
        {
            // Deletes one notice by its local id; an unknown id changes nothing.
            await ExecuteAsync("DELETE FROM [SysNoticeCache] WHERE [MsgId]=?", lmsgId);
        }
        #endregion
    }
}
