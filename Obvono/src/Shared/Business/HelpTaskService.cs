/*
 * Wraps the help-task web API for the client: each method calls one HelpTaskServiceApi endpoint
 * through WebServiceManager.Instance. The list methods turn the returned task records into
 * LNearByTask view objects, working out age, distance and publish-time text on the device. Query
 * filters for sex and real-name state are stored per user in Peference, under keys made of a
 * prefix plus a task type number: type 1 for nearby tasks and type 2 for followed tasks.
 * SetTaskQuery writes these filters and the Fresh methods read them. The Fresh methods save their
 * results to UserDb activity caches, and the LoadWhenOpen methods read those caches back without
 * any network call. Publishing, entering a room and resyncing participation all write MyTaskRecord
 * entries to UserDb, and the first two also send a NotiyNewTaskMsg through LocalMsgCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obvono.Core.Business;
using Obvono.Shared.HttpRemote;
using Obvono.TransModel;
using Obvono.Shared.LocalDb;
using Obvono.Core;
using Obvono.Enums;
using System.Threading.Tasks;
using Obvono.Shared.Messages;
using Obvono.Shared;
using Obvono.Shared.Core;
using Obvono.Shared.Business;
using Obvono.AndroidDriver;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// UserDb, Peference and XmUserId are not declared here, so they come from BusinessBase or a
    /// class above it. The only data this class holds itself are the two cache key constants below.
    /// </summary>
    public class HelpTaskService : BusinessBase
    {
        /// <summary>
        /// Activity cache key used by FreshNearBy to save the nearby list and by
        /// LoadNearyTaskWhenOpen to read it. Both must use this exact spelling, or the page opens
        /// with an empty cache.
        /// </summary>
        private const string NearyByTaskActivity = "NearyByTask";

        /// <summary>
        /// Cache key shared by FreshAttentionTask for writing and LoadFreshAttentionTaskWhenOpen
        /// for reading the followed-task list.
        /// </summary>
        private const string FreshAttentionTaskActivity = "FreshAttentionTaskActivity";

        public HelpTaskService()
        {
        }

        /// <summary>
        /// 接单页面打开时从本地加载列表
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> LoadNearyTaskWhenOpen( )
        {
            // Returns whatever list FreshNearBy last saved under NearyByTaskActivity. Nothing is
            // fetched here. The 0 argument is passed through to GetActivityCache unchanged.
            var r = await this.UserDb.GetActivityCache<List<LNearByTask>>(NearyByTaskActivity, 0);
            return r;
        }

        /// <summary>
        /// 设置邻居任务查询设置
        /// </summary>
        /// <param name="sex"></param>
        /// <param name="shiming"></param>
        /// <param name="taskType"></param>
        public void SetTaskQuery(int sex, int shiming, int taskType = 1)
        {
            // Keys are the prefix plus the task type. With taskType 1 the keys are QueryTaskSex1
            // and QueryTaskShiming1; with taskType 2 they are QueryTaskSex2 and QueryTaskShiming2.
            // Both values are scoped to XmUserId, so each user keeps separate filters.
            Peference.SaveInt32("QueryTaskSex" + taskType, sex, XmUserId);
            Peference.SaveInt32("QueryTaskShiming" + taskType, shiming, XmUserId);
        }

        /// <summary>
        /// 获取邻居任务的查询性别
        /// </summary>
        /// <param name="taskType"></param>
        public int GetQuerySex(int taskType = 1)
        {
            // Reads the value SetTaskQuery stored for the same taskType. FreshNearBy and
            // FreshAttentionTask build the same keys inline instead of calling this method.
            return Peference.GetInt32("QueryTaskSex" + taskType, XmUserId);
        }
        public int GetQueryRealName(int taskType = 1)
        {
            // Counterpart of GetQuerySex for the QueryTaskShiming key, which holds the shiming
            // argument of SetTaskQuery.
            return Peference.GetInt32("QueryTaskShiming" + taskType, XmUserId);
        }

        #region 获取邻居帮的任务
        /// <summary>
        /// 点击刷新按钮
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> FreshNearBy(Location2D location)
        {
            // Logged under the LBW tag with local time before the request is sent, so the attempt
            // is recorded even if the awaited call throws.
            ComponentManager.Logger.Info("LBW", "调用NearBy"+DateTime.Now);

            List<LNearByTask> neaybyTask = new List<LNearByTask>();

            // "QueryTaskSex" + 1 concatenates to QueryTaskSex1, the key SetTaskQuery writes for
            // its default taskType 1. So the filters chosen for nearby tasks are the ones sent
            // with this request.
            int querySex = this.Peference.GetInt32("QueryTaskSex" + 1, this.XmUserId);
            int queryIdentity = this.Peference.GetInt32("QueryTaskShiming" + 1, this.XmUserId);


            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            // The passed-in coordinates and both filter values go to the server. No filtering
            // happens locally; the returned list is mapped as received.
            var rp = await serviceCaller.FreshNearBy(location.Latitude, location.Longitude, querySex, queryIdentity);

            // On failure the method returns null without touching the cache or the timestamps.
            // Callers must therefore tell null (request failed) apart from an empty list (request
            // succeeded, no tasks).
            if (rp.Successed)
            {
                if (rp.Data != null && rp.Data.Count > 0)
                {
                    // Distance is measured from the location argument, not from the GPS provider.
                    // If VoicetDes is null, both voice fields become string.Empty rather than
                    // null. TaskState is turned into text with ToStr, and PubTime is formatted by
                    // GeoHelper.GetOnlineTime.
                    neaybyTask = rp.Data.Select(o => new LNearByTask
                    {
                        NickName = o.NickName,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        Amount = o.Amount,
                        HeadImg = o.HeadImg,
                        Distance = GeoHelper.GetDistanceStr(location, o.Location),
                        HelperNum = o.HelperNum,
                        Certificate = o.Certificate,
                        ClassifyStr = o.ClassifyStr,
                        TaskState = o.TaskState.ToStr(),
                        HelpSegmentText = o.TextDes,
                        HelpSegmentImage = o.PicDes,
                        HelpSegmentVoice = o.VoicetDes == null ? string.Empty : o.VoicetDes.Memo,
                        HelpSegmentVoiceUrl = o.VoicetDes == null ? string.Empty : o.VoicetDes.Content,
                        TaskLocationStr = o.TaskLocationText,
                        TaskLocation = o.TaskLocation,
                        StartTime = o.StartTime,
                        PubTime = GeoHelper.GetOnlineTime(o.PublishTime),
                        Sex = o.Sex,
                        HelpNumStr = o.HelperNumStr,
                        Location = o.Location,
                        TaskId = o.TaskId,
                        ObvoNoId = o.ObvoNoId,
                        Hits = o.Hits
                    }).ToList();
                }
                else
                {
                    // A successful reply with no data still replaces the cache with this empty
                    // list, so tasks from an earlier refresh stop appearing when the page is next
                    // opened.
                    neaybyTask = new List<LNearByTask>();
                }

                // Both timestamps are UTC, turned into strings with the current culture's format,
                // so a reader has to parse them the same way. LastReportLocationTime is also
                // written by FreshAttentionTask; the refresh that succeeded last sets it.
                this.Peference.SaveString("LastReflushNearTaskTime", Convert.ToString(DateTime.UtcNow),this.XmUserId);
                this.Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
                // SaveActivityCache is not awaited, and the list is returned whatever that save
                // does.
                this.UserDb.SaveActivityCache(NearyByTaskActivity, neaybyTask);
            }
            else
            {
                return null;
            }
            return neaybyTask;
        }


        /// <summary>
        /// 查询邻居帮任务
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> QueryNearBy()
        {
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            List<LNearByTask> neaybyTask = new List<LNearByTask>();

            // Unlike FreshNearBy, this sends no coordinates or filters, caches nothing and leaves
            // the refresh timestamps untouched.
            var rp = await serviceCaller.QueryNearBy();
             
            if (rp.Successed)
            {
                if (rp.Data != null && rp.Data.Count > 0)
                {
                    // Distance here is measured from the GPS provider's last known location. That
                    // location is read only when there are tasks to map, through a provider
                    // created on each call.
                    Location2D location = ComponentManager.CreateGpsProvier().GetLastLocation();

                    neaybyTask = rp.Data.Select(o => new LNearByTask
                    {
                        NickName = o.NickName,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        Amount = o.Amount,
                        HeadImg = o.HeadImg,
                        Distance = GeoHelper.GetDistanceStr(location, o.Location),
                        HelperNum = o.HelperNum,
                        Certificate = o.Certificate,
                        ClassifyStr = o.ClassifyStr,
                        TaskState = o.TaskState.ToStr(),
                        HelpSegmentText = o.TextDes,
                        HelpSegmentImage = o.PicDes,
                        HelpSegmentVoice = o.VoicetDes == null ? string.Empty : o.VoicetDes.Memo,
                        HelpSegmentVoiceUrl = o.VoicetDes == null ? string.Empty : o.VoicetDes.Content,
                        Sex = o.Sex,
                        TaskLocationStr = o.TaskLocationText,
                        TaskLocation = o.TaskLocation,
                        StartTime = o.StartTime,
                        PubTime = GeoHelper.GetOnlineTime(o.PublishTime),
                        HelpNumStr = o.HelperNumStr,
                        Location = o.Location,
                        TaskId = o.TaskId,
                        ObvoNoId = o.ObvoNoId,
                        Hits = o.Hits
                    }).ToList();
                }
                else
                {
                    neaybyTask = new List<LNearByTask>();
                }
            }
            else
            {
                // As in FreshNearBy, null means a failed request and an empty list means a
                // successful one with no tasks.
                return null;
            }
            return neaybyTask;
        }
        #endregion


        #region 关注小芒帮的任务
        /// <summary>
        /// 接单页面在关注任务打开时从本地加载列表
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> LoadFreshAttentionTaskWhenOpen()
        {
            // Mirrors LoadNearyTaskWhenOpen for the followed-task list that FreshAttentionTask
            // saves under FreshAttentionTaskActivity.
            return await this.UserDb.GetActivityCache<List<LNearByTask>>(FreshAttentionTaskActivity, 0);
        }

        /// <summary>
        /// 点击刷新按钮
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> FreshAttentionTask(Location2D location)
        {
            // "QueryTaskSex" + 2 gives QueryTaskSex2, the key SetTaskQuery writes with taskType 2.
            // This keeps the followed-task filters separate from the nearby ones.
            int querySex = this.Peference.GetInt32("QueryTaskSex" + 2, this.XmUserId);
            int queryIdentity = this.Peference.GetInt32("QueryTaskShiming" + 2, this.XmUserId); ;
           
            List<LNearByTask> neaybyTask = new List<LNearByTask>();

            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            // Same flow as FreshNearBy against the FreshAttention endpoint. Distance is again
            // measured from the location argument.
            var rp = await serviceCaller.FreshAttention(location.Latitude, location.Longitude, querySex, queryIdentity);

            if (rp.Successed)
            {
                if (rp.Data != null && rp.Data.Count > 0)
                {
                    neaybyTask = rp.Data.Select(o => new LNearByTask
                    {
                        NickName = o.NickName,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        Amount = o.Amount,
                        HeadImg = o.HeadImg,
                        Distance = GeoHelper.GetDistanceStr(location, o.Location),
                        HelperNum = o.HelperNum,
                        Certificate = o.Certificate,
                        ClassifyStr = o.ClassifyStr,
                        TaskState = o.TaskState.ToStr(),
                        HelpSegmentText = o.TextDes,
                        HelpSegmentImage = o.PicDes,
                        HelpSegmentVoice = o.VoicetDes == null ? string.Empty : o.VoicetDes.Memo,
                        HelpSegmentVoiceUrl = o.VoicetDes == null ? string.Empty : o.VoicetDes.Content,
                        TaskLocationStr = o.TaskLocationText,
                        TaskLocation = o.TaskLocation,
                        StartTime = o.StartTime,
                        PubTime = GeoHelper.GetOnlineTime(o.PublishTime),
                        Sex = o.Sex,
                        HelpNumStr = o.HelperNumStr,
                        Location = o.Location,
                        TaskId = o.TaskId,
                        ObvoNoId = o.ObvoNoId,
                        Hits = o.Hits
                    }).ToList();
                }
                else
                {
                    // An empty successful reply clears the followed-task cache, just as in
                    // FreshNearBy.
                    neaybyTask = new List<LNearByTask>();
                }
                // Has its own last-refresh key, but LastReportLocationTime is the same key
                // FreshNearBy writes.
                this.Peference.SaveString("LastReflushAttentionTaskTime", Convert.ToString(DateTime.UtcNow), this.XmUserId);
                this.Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
                // Written without await. LoadFreshAttentionTaskWhenOpen reads this list back under
                // the same key.
                this.UserDb.SaveActivityCache(FreshAttentionTaskActivity, neaybyTask);
            }
            else
            {
                return null;
            }
            return neaybyTask;
        }


        /// <summary>
        /// 查询关注小芒帮任务
        /// </summary>
        /// <returns></returns>
        public async Task<List<LNearByTask>> QueryAttetionTask()
        {
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            List<LNearByTask> neaybyTask = new List<LNearByTask>();

            // Counterpart of QueryNearBy for followed tasks: no coordinates or filters are sent
            // and nothing is cached.
            var rp = await serviceCaller.QueryAttention();

            if (rp.Successed)
            {
                if (rp.Data != null && rp.Data.Count > 0)
                {
                    // GPS location is read only when there is data to map, so an empty reply never
                    // touches the provider.
                    Location2D location = ComponentManager.CreateGpsProvier().GetLastLocation();

                    neaybyTask = rp.Data.Select(o => new LNearByTask
                    {
                        NickName = o.NickName,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        Amount = o.Amount,
                        HeadImg = o.HeadImg,
                        Distance = GeoHelper.GetDistanceStr(location, o.Location),
                        HelperNum = o.HelperNum,
                        Certificate = o.Certificate,
                        ClassifyStr = o.ClassifyStr,
                        TaskState = o.TaskState.ToStr(),
                        HelpSegmentText = o.TextDes,
                        HelpSegmentImage = o.PicDes,
                        HelpSegmentVoice = o.VoicetDes == null ? string.Empty : o.VoicetDes.Memo,
                        HelpSegmentVoiceUrl = o.VoicetDes == null ? string.Empty : o.VoicetDes.Content,
                        Sex = o.Sex,
                        TaskLocationStr = o.TaskLocationText,
                        TaskLocation = o.TaskLocation,
                        StartTime = o.StartTime,
                        PubTime = GeoHelper.GetOnlineTime(o.PublishTime),
                        HelpNumStr = o.HelperNumStr,
                        Location = o.Location,
                        TaskId = o.TaskId,
                        ObvoNoId = o.ObvoNoId,
                        Hits = o.Hits
                    }).ToList();
                }
                else
                {
                    neaybyTask = new List<LNearByTask>();
                }
            }
            else
            {
                return null;
            }
            return neaybyTask;
        }
        #endregion

        #region 发布任务
        /// <summary>
        /// 获取任务分类配置
        /// </summary>
        /// <returns></returns>
        public async Task<TaskConfigResualt> GetTaskClassifyConfig()
        {
            // The service result is returned unchanged with no success check, so callers see
            // whatever the API reported.
            TaskConfigResualt tcr = null;
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            tcr = await serviceCaller.GetTaskClassify();
            return tcr;
        }

        /// <summary>
        /// 获取任务的配置
        /// </summary>
        /// <returns></returns>
        public async Task<TaskConfigResualt> GetTaskConfig()
        {
            TaskConfigResualt tcr = null;
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            // Same pass-through as GetTaskClassifyConfig, against the GetTaskConfig endpoint.
            tcr = await serviceCaller.GetTaskConfig();
            return tcr;
        }


        /// <summary>
        /// 获取标签
        /// </summary>
        /// <param name="times"></param>
        /// <returns></returns>
        public static List<string> SplitTagTimes(string times)
        {
            // Splits on commas without trimming, so "5m, 1h" yields "5m" and " 1h". An empty
            // string yields one empty element, and a null argument throws NullReferenceException.
            return times.Split(',').ToList();
        }

        /// <summary>
        /// 获取标签时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string TagTimeStr(string time)
        {
            // The last character is the unit and everything before it is the number: "30m" gives
            // val "30" and type "m". The input must be at least one character long, because an
            // empty string makes Substring throw ArgumentOutOfRangeException.
            string val = time.Substring(0, time.Length - 1);
            // ToLower makes the unit case-insensitive, so "2H" is handled like "2h".
            string type = time.Substring(time.Length - 1, 1).ToLower();
            if (type == "m")
            {
                // For "30m" this returns "30分钟". val is not checked to be numeric, so "xm" returns
                // "x分钟".
                return val + "分钟";
            }
            else if (type == "h")
            {
                // "2h" returns "2小时"; a one-character input such as "h" returns just "小时", because
                // val is empty.
                return val + "小时";
            }
            else if (type == "d")
            {
                // "7d" returns "7天".
                return val + "天";
            }
            // Any other unit letter, such as in "30s", falls through to this fixed text instead of
            // throwing.
            return "错误";
        }

        /// <summary>
        /// 新增任务检测
        /// </summary>
        /// <param name="taskInfo"></param>
        /// <returns></returns>
        public string AddHelpTaskCheck(HelpTaskAddInfo taskInfo, int nowMoney)
        {
            //1.没有文字和图片以及声音
            if (taskInfo.Description.Any(o => o.SegType == 1) == false &&
                taskInfo.Description.Any(o => o.SegType == 2) == false)
            {
                // At least one Description segment must have SegType 1 or 2. A task whose segments
                // are all of other types fails here, and a null Description makes Any throw
                // ArgumentNullException. Checks run in order, so missing content is reported
                // before a low balance.
                return "想让大家帮你什么忙呢？";
            }
            // The balance is checked only for the ObvoNo payment type, because other payment
            // types are not paid from nowMoney. An amount equal to the balance passes.
            if (taskInfo.PayType == PayType.ObvoNo && taskInfo.Amount > nowMoney)
            {
                // Example: Amount 50 with nowMoney 40 and PayType.ObvoNo returns this message,
                // while Amount 40 with the same balance passes.
                return "余额不足,请选择其它支付方式!";
            }
            // Null means every check passed. Any non-null return is a message text.
            return null;
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <returns></returns>
        public async Task<HelpTaskAddResualt> AddHelpTask(HelpTaskAddInfo taskInfo)
        {
            HelpTaskAddInfo addinfo = taskInfo;
            //调用服务器添加任务
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            // The task is passed straight to the server and the result returned unchanged. No
            // local record is written here; that is done by AddHelpTaskSucess, which takes the
            // task id.
            var rp = await serviceCaller.AddHelpTask(addinfo);
            return rp;
        }

        /// <summary>
        /// 发布任务成功
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="taskInfo"></param>
        public async void AddHelpTaskSucess(string taskId, HelpTaskAddInfo taskInfo)
        {
            // The work runs on a thread-pool thread through Task.Run. Because this method is async
            // void, it returns to its caller at the first await and gives it no task to wait on.
            await Task.Run(() =>
            {
                // my-任务添加处..保存到自己的任务
                var mytaskEntity = this.UserDb.GetMyTaskRecord(taskId);
                // An existing record for this taskId is left unchanged, so a repeated call does
                // not reset its state or start time. The notification below is sent in both cases.
                if (mytaskEntity == null)//如果之前保存过空，下面更新起来不方便
                {
                    mytaskEntity = new MyTaskRecord();
                    mytaskEntity.Master = AppConfigConsts.GetMyInfo();
                    // StartTime is the current UTC time plus ten minutes: publishing at UTC time t
                    // stores t + 10 minutes.
                    mytaskEntity.StartTime = DateTime.UtcNow.AddMinutes(10);

                    // Payment from the ObvoNo balance goes straight to Bidding. Any other
                    // payment type waits in Paying.
                    if (taskInfo.PayType == PayType.ObvoNo)
                    {
                        mytaskEntity.TaskState = ETaskState.Bidding;
                    }
                    else
                    {
                        mytaskEntity.TaskState = ETaskState.Paying;
                    }
                    mytaskEntity.ClassifyStr = taskInfo.ClassifyStr;
                    // Copied from the Master just read from AppConfigConsts.GetMyInfo, so the
                    // record's ObvoNoId is the current user's own id.
                    mytaskEntity.ObvoNoId = mytaskEntity.Master.ObvoNoId;

                    mytaskEntity.IsLeavel = false;
                    mytaskEntity.LastTime = DateTime.UtcNow;

                    // The message embeds HTML font tags in the same colour as TryEnterRoom's
                    // message, so whatever displays LatestMsg receives markup, not plain text.
                    mytaskEntity.LatestMsg = "请等待TA进入房间,<font color=\"#24c176\">选择</font>你喜欢的TA，点击<font color=\"#24c176\">开始聊天</font>!";
                    mytaskEntity.TaskId = taskId;
                    this.UserDb.SaveMyTaskRecord(mytaskEntity);
                }
                // Sent whether or not a new record was saved, with the same true flag that
                // TryEnterRoom passes.
                LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));  //我的章节刷新 
            });
        }
        #endregion

        #region 任务详情
        /// <summary>
        /// 通过任务ID获取任务完整信息
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public async Task<LNearByTaskDetail> GetTaskFullInfoFromCache(string taskId)
        {
            return null;
        }

        /// <summary>
        /// 取任务详细
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public async Task<LNearByTaskDetail> GetTaskFullInfo(string taskId)
        {
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            var rp = await serviceCaller.GetHelpTaskDetail(taskId);
            // Both a successful reply and non-null data are required. Otherwise null is returned
            // and the detail cache is left as it was.
            if (rp.Successed && rp.Data != null)
            {
                // Distance uses the GPS provider's last location, as in the Query methods, because
                // no location is passed in.
                Location2D location = ComponentManager.CreateGpsProvier().GetLastLocation();
                HelpTaskDetail htd = rp.Data;
                // Both TaskStateStr (text from ToStr) and TaskState (the raw value) are filled.
                // LastFreshTime and PubTime are both formatted by GeoHelper.GetOnlineTime.
                var vm = new LNearByTaskDetail
                {
                    Age = DateTimeHelper.CalAge(htd.BirthDay),
                    Amount = htd.Amount,
                    Certificate = htd.Certificate,
                    ClassifyStr = htd.ClassifyStr,
                    Distance = GeoHelper.GetDistanceStr(location, htd.Location),
                    HeadImg = htd.HeadImg,
                    HelperNumStr = htd.HelperNumStr,
                    HelpSegmentImage = htd.PicDes,
                    HelpSegmentText = htd.TextDes,
                    StartTime = htd.StartTime,
                    RemainTime = htd.RemainTime,
                    LastFreshTime = GeoHelper.GetOnlineTime(htd.LastFreshTime),
                    PubTime = GeoHelper.GetOnlineTime(htd.PublishTime),
                    Location = htd.Location,
                    NickName = htd.NickName,
                    TaskId = htd.TaskId,
                    TaskLocation = htd.TaskLocation,
                    TaskLocationStr = htd.TaskLocationText,
                    TaskStateStr = htd.TaskState.ToStr(),
                    ObvoNoId = htd.ObvoNoId,
                    Stars = htd.Stars,
                    RoomPeo = htd.UserCount,
                    IsAttention = htd.Attensioned,
                    TaskState = htd.TaskState,
                    MeState = htd.RelationState, //当前用户与任务的关系
                    TaskTime=htd.TaskTime,
                    FinishTime = htd.FinishTime,
                    Sex = htd.Sex,
                    Hits = htd.Hits
                };

                // Voice fields are set only when VoicetDes is present; otherwise they keep their
                // initial values in LNearByTaskDetail. The list mappings instead assign
                // string.Empty.
                if (htd.VoicetDes != null)
                {
                    vm.HelpSegmentVoice = htd.VoicetDes.Memo;
                    vm.HelpSegmentVoiceUrl = htd.VoicetDes.Content;
                }

                //存储缓存
                this.UserDb.SaveTaskFullInfoCache(taskId, vm);
                // The view model is saved under taskId before it is returned, and that save is not
                // awaited.
                return vm;
            }
            return null;
        }


        /// <summary>
        /// 每5s中刷新一次聊天房间状态
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public async Task<TaskStateInfo> RefreshRoomStatus(string taskId)
        {
            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            var rp = await serviceCaller.RefreshRoomStatus(taskId);

            // The data is returned only on success. Null means the request failed, as distinct
            // from any TaskStateInfo the server sends.
            if (rp.Successed)
            {
                return rp.Data;
            }
            return null;
        }


        /// <summary>
        /// 尝试进入任务房间
        /// </summary>
        /// <param name="taskDetail"></param>
        /// <returns></returns>
        public async Task<ProcessResult<TaskStateInfo>> TryEnterRoom(LNearByTaskDetail taskDetail)
        {

            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            // 使用GPS来确定位置..
            Location2D location = ComponentManager.CreateGpsProvier().GetLastLocation();

            var lat = location.Latitude;
            var lon =location.Longitude;
            // Coordinates come from the GPS provider's last location, read just before the
            // request, not from taskDetail.
            var rp = await serviceCaller.TryEnterHelpTask(taskDetail.TaskId, lat, lon);

            if (rp.Successed)
            {
                // The record is built from taskDetail, not from the server reply: the task owner's
                // id, nickname and head image become Master, and StartTime, TaskState and
                // ClassifyStr are copied across.
                MyTaskRecord mytaskEntity = new MyTaskRecord();
                mytaskEntity.TaskId = taskDetail.TaskId;
                NearyByUser info = new NearyByUser();
                info.ObvoNoId = taskDetail.ObvoNoId;
                info.NickName = taskDetail.NickName;//接受任务人的昵称
                info.HeadImg = taskDetail.HeadImg;

                mytaskEntity.Master = info;
                mytaskEntity.StartTime = taskDetail.StartTime;

                mytaskEntity.TaskState = taskDetail.TaskState;

                mytaskEntity.ClassifyStr = taskDetail.ClassifyStr;

                mytaskEntity.IsLeavel = false;
                mytaskEntity.LastTime = DateTime.UtcNow;
                // {0} is filled with info.NickName, the nickname set on Master above.
                mytaskEntity.LatestMsg = string.Format("请等待<font color=\"#24c176\">{0}</font>选择你,<font color=\"#24c176\">打开聊天室</font>后才能聊天哦!", info.NickName);

                // A record is saved only on success, while rp is returned in every case, so the
                // caller sees the outcome either way.
                this.UserDb.SaveMyTaskRecord(mytaskEntity);
               
                //如果进入房间 更新我发布的章节数据
                await Task.Run(() =>
                {
                    // The send runs on a thread-pool thread and is awaited, so TryEnterRoom
                    // completes only after SendMsg has been called.
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskDetail.TaskId, true));  //我的章节刷新
                });

            }

            return rp;
        }
        #endregion

        #region 收到下架任务 我的章节内存中的数据都被清空了--需要从服务器下载信息
        /// <summary>
        /// 收到任务下架 我的章节内存中的数据都被清空了--需要从服务器下载信息
        /// </summary>
        /// <returns></returns>
        public async Task<ProcessResult> DownMyActivityTasks()
        {
            // The flag is set before the request and whatever its outcome, so it records that a
            // resync was attempted, not that it succeeded.
            this.Peference.SaveBool("DownMyActivityTasks", true,this.XmUserId);

            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            ProcessResult<IList<TaskRoom>> rp = await serviceCaller.GetUserParInTask();
            if (rp.Successed)
            {
                // Runs only after a successful reply and before any record is saved. It also runs
                // when the server returns no tasks.
                this.UserDb.RepaireTaskBug();

                if (rp.Data != null && rp.Data.Count > 0)
                {
                    foreach (TaskRoom item in rp.Data)
                    {
                        // Each TaskRoom is converted with ToMyTaskRecord and saved one at a time
                        // through the same SaveMyTaskRecord used by AddHelpTaskSucess and
                        // TryEnterRoom.
                        var mytaskEntity = item.ToMyTaskRecord();
                        this.UserDb.SaveMyTaskRecord(mytaskEntity);
                    }
                }
            }
            // rp is returned on failure too, so callers check Successed rather than testing for
            // null.
            return rp;
        }
        #endregion

        /// <summary>
        /// 获取个人动态或任务历史
        /// </summary>
        /// <param name="obvonoid"></param>
        /// <returns></returns>
        public async Task<List<LNearByTask>> GetUserDynamicTask(long obvonoid)
        {
            // Unlike the other list methods, this one never returns null: a failed request, null
            // data and an empty list all return this empty list.
            List<LNearByTask> neaybyTask = new List<LNearByTask>();

            var serviceCaller = WebServiceManager.Instance.HelpTaskServiceApi;
            var rp = await serviceCaller.GetUserDynamicTask(obvonoid);
            if (rp.Successed && rp.Data != null && rp.Data.Count > 0)
            {
                // The GPS location is read only when there are tasks to map, and distances are
                // measured from it.
                Location2D location = ComponentManager.CreateGpsProvier().GetLastLocation();
                neaybyTask = rp.Data.Select(o => new LNearByTask
                {
                    NickName = o.NickName,
                    Age = DateTimeHelper.CalAge(o.BirthDay),
                    Amount = o.Amount,
                    HeadImg = o.HeadImg,
                    Distance = GeoHelper.GetDistanceStr(location, o.Location),
                    HelperNum = o.HelperNum,
                    Certificate = o.Certificate,
                    ClassifyStr = o.ClassifyStr,
                    TaskState = o.TaskState.ToStr(),
                    HelpSegmentText = o.TextDes,
                    HelpSegmentImage = o.PicDes,
                    HelpSegmentVoice = o.VoicetDes == null ? string.Empty : o.VoicetDes.Memo,
                    HelpSegmentVoiceUrl = o.VoicetDes == null ? string.Empty : o.VoicetDes.Content,
                    Sex = o.Sex,
                    TaskLocationStr = o.TaskLocationText,
                    TaskLocation = o.TaskLocation,
                    StartTime = o.StartTime,
                    PubTime = GeoHelper.GetOnlineTime(o.PublishTime),
                    HelpNumStr = o.HelperNumStr,
                    Location = o.Location,
                    TaskId = o.TaskId,
                    ObvoNoId = o.ObvoNoId,
                    Hits = o.Hits
                }).ToList();
            }
            // Holds the mapped tasks on success with data, or the empty list created at the start.
            return neaybyTask;
        }
    }
}
