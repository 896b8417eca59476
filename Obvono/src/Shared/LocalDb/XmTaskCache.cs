using System;
using SQLite;

namespace Obvono.Shared.LocalDb
{
    /// <summary>
    /// Cached task detail (LNearByTaskDetail as JSON) per task.
    /// </summary>
    public class XmTaskCache
    {
        [PrimaryKey]
        public string TaskId { set; get; }
        public DateTime LastCacheTime { set; get; }
        public string ValueJson { set; get; }
    }

    /// <summary>
    /// Cached user detail (LPeoDetail as JSON) per user.
    /// </summary>
    public class XmUserCache
    {
        [PrimaryKey]
        public long XmUseid { set; get; }
        public DateTime LastCacheTime { set; get; }
        public string ValueJson { set; get; }
    }
}
