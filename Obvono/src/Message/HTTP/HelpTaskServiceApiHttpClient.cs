/*
 * Wraps the help-task HTTP API with one async method per endpoint. Each method posts to a relative
 * path under "Api/HelpTask/" through the inherited PostAsync and returns the response read as the
 * method's generic type argument. Request bodies take one of three forms: null, an anonymous
 * object whose property names become the field names, or a dictionary from NewPostDataDic filled
 * key by key. Most calls pass 20 as PostAsync's third argument, while the text, photo, face and
 * voice message calls and PraiseSomeBody pass 5. The only state this class sets is the inherited
 * Host, assigned once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Obvono.HttpMessages;
using Obvono.Shared;
using Obvono.Core;
using ObvoNo.Messages;

namespace Obvono.Message.HTTP
{
    /// <summary>
    /// Each public method is a thin pass-through with no local validation, retries or error
    /// handling, so anything PostAsync returns or throws reaches the caller unchanged.
    /// </summary>
    public class HelpTaskServiceApiHttpClient : HttpClientProxyBase
    {
        /// <summary>
        /// The host is assigned without any check, so a null or empty value is stored as given.
        /// </summary>
        public HelpTaskServiceApiHttpClient(string host)
        {
            this.Host = host;
        }

        /// <summary>
        /// GetTaskClassify and GetTaskConfig both send no body and read the reply as
        /// TaskConfigResualt, differing only in path.
        /// </summary>
        public async Task<TaskConfigResualt> GetTaskClassify()
        {
            return await this.PostAsync<TaskConfigResualt>("Api/HelpTask/GetTaskClassify", null, 20);
        }

        public async Task<TaskConfigResualt> GetTaskConfig()
        {
            return await this.PostAsync<TaskConfigResualt>("Api/HelpTask/GetTaskConfig", null, 20);
        }

        /// <summary>
        /// The caller's addInfo object is handed to PostAsync as the body without being copied or
        /// filled in here.
        /// </summary>
        public async Task<HelpTaskAddResualt> AddHelpTask(HelpTaskAddInfo addInfo)
        {
            return await this.PostAsync<HelpTaskAddResualt>("Api/HelpTask/AddHelpTask", addInfo, 20);
        }

        /// <summary>
        /// Builds the body key by key in the order lat, lon, xb, sm. The key strings are the field
        /// names the endpoint receives, so renaming a parameter here has no effect on the wire but
        /// renaming a key does.
        /// </summary>
        public async Task<ProcessResult<List<NearByTask>>> FreshNearBy(double lat, double lon, int xb, int sm)
        {
            var pdata = this.NewPostDataDic();
            pdata.Add("lat", lat);
            pdata.Add("lon", lon);
            pdata.Add("xb", xb);
            pdata.Add("sm", sm);
            return await this.PostAsync<ProcessResult<List<NearByTask>>>("Api/HelpTask/FreshNearBy", pdata, 20);
        }

        /// <summary>
        /// Unlike FreshNearBy, this sends no body and no position, so any location context must
        /// come from elsewhere.
        /// </summary>
        public async Task<ProcessResult<List<NearByTask>>> QueryNearBy()
        {
            return await this.PostAsync<ProcessResult<List<NearByTask>>>("Api/HelpTask/QueryNearBy", null, 20);
        }

        /// <summary>
        /// Wraps the result as IList rather than the List used by the other NearByTask calls, so
        /// callers cannot rely on List-only members here.
        /// </summary>
        public async Task<ProcessResult<IList<NearByTask>>> GetUserDynamicTask(long userId)
        {
            var pData = new { userId = userId };
            return await this.PostAsync<ProcessResult<IList<NearByTask>>>("Api/HelpTask/GetUserDynamicTask", pData, 20);
        }

        /// <summary>
        /// Same body shape and key order as FreshNearBy; only the path differs.
        /// </summary>
        public async Task<ProcessResult<List<NearByTask>>> FreshAttention(double lat, double lon, int xb, int sm)
        {
            var pdata = this.NewPostDataDic();
            pdata.Add("lat", lat);
            pdata.Add("lon", lon);
            pdata.Add("xb", xb);
            pdata.Add("sm", sm);
            return await this.PostAsync<ProcessResult<List<NearByTask>>>("Api/HelpTask/FreshAttention", pdata, 20);
        }

        /// <summary>
        /// Takes no body, mirroring QueryNearBy for the attention endpoint.
        /// </summary>
        public async Task<ProcessResult<List<NearByTask>>> QueryAttention()
        {
            return await this.PostAsync<ProcessResult<List<NearByTask>>>("Api/HelpTask/QueryAttention", null, 20);
        }

        /// <summary>
        /// GetHelpTaskDetail, GetHelpRoomDetail and RefreshRoomStatus each send only taskId and
        /// differ in path and result type.
        /// </summary>
        public async Task<ProcessResult<HelpTaskDetail>> GetHelpTaskDetail(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<HelpTaskDetail>>("Api/HelpTask/GetHelpTaskDetail", pdata, 20);
        }

        public async Task<ProcessResult<TaskRoom>> GetHelpRoomDetail(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<TaskRoom>>("Api/HelpTask/GetHelpRoomDetail", pdata, 20);
        }

        public async Task<ProcessResult<TaskStateInfo>> RefreshRoomStatus(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<TaskStateInfo>>("Api/HelpTask/RefreshRoomStatus", pdata, 20);
        }

        /// <summary>
        /// Uses a dictionary rather than an anonymous object so the position can travel alongside
        /// taskId under the keys taskId, lat and lon.
        /// </summary>
        public async Task<ProcessResult<TaskStateInfo>> TryEnterHelpTask(string taskId,double lat,double lon)
        {
            var pdata = this.NewPostDataDic();
            pdata.Add("taskId", taskId);
            pdata.Add("lat", lat);
            pdata.Add("lon", lon);
            return await this.PostAsync<ProcessResult<TaskStateInfo>>("Api/HelpTask/TryEnterHelpTask", pdata, 20);
        }

        /// <summary>
        /// Sends only taskId and reads back a non-generic ProcessResult that carries no payload.
        /// </summary>
        public async Task<ProcessResult> LeaveHelpTaskRoom(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/LeaveHelpTaskRoom", pdata, 20);
        }

        /// <summary>
        /// KickOutHelpTaskRoom, SelectUser and UnSelectUser post the same taskId and userId body;
        /// only the path decides which action is taken.
        /// </summary>
        public async Task<ProcessResult> KickOutHelpTaskRoom(string taskId, long userId)
        {
            var pdata = new { taskId = taskId, userId = userId };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/KickOutHelpTaskRoom", pdata, 20);
        }

        public async Task<ProcessResult> SelectUser(string taskId,long userId)
        {
            var pdata = new { taskId = taskId, userId = userId };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SelectUser", pdata, 20);
        }

        public async Task<ProcessResult> UnSelectUser(string taskId, long userId)
        {
            var pdata = new { taskId = taskId, userId = userId };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/UnSelectUser", pdata, 20);
        }

        /// <summary>
        /// ExtendRoomWaitTime, CancelTask and StartTask share the same taskId-only body and all
        /// read the reply as TaskRoomStatus.
        /// </summary>
        public async Task<ProcessResult<TaskRoomStatus>> ExtendRoomWaitTime(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<TaskRoomStatus>>("Api/HelpTask/ExtendRoomWaitTime", pdata, 20);
        }

        public async Task<ProcessResult<TaskRoomStatus>> CancelTask(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<TaskRoomStatus>>("Api/HelpTask/CancelTask", pdata, 20);
        }

        public async Task<ProcessResult<TaskRoomStatus>> StartTask(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<TaskRoomStatus>>("Api/HelpTask/StartTask", pdata, 20);
        }

        /// <summary>
        /// The payload of the result is a plain string rather than a room or state object.
        /// </summary>
        public async Task<ProcessResult<string>> HurryUp(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<string>>("Api/HelpTask/HurryUp", pdata, 20);
        }

        /// <summary>
        /// The message-sending calls pass 5 instead of the 20 used by most other calls.
        /// </summary>
        public async Task<ProcessResult> SendTextMessage(string taskId,string message)
        {
            var pdata = new { taskId = taskId, message = message };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SendTextMessage", pdata, 5);
        }

        public async Task<ProcessResult> SendPhotoMessage(string taskId, string url)
        {
            var pdata = new { taskId = taskId, url = url };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SendPhotoMessage", pdata, 5);
        }

        public async Task<ProcessResult> SendFaceMessage(string taskId, string tag)
        {
            var pdata = new { taskId = taskId, tag = tag };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SendFaceMessage", pdata, 5);
        }

        /// <summary>
        /// tSeconds is sent as a double, so fractional durations such as 2.5 are kept.
        /// </summary>
        public async Task<ProcessResult> SendVoiceMessage(string taskId, string url, double tSeconds)
        {
            var pdata = new { taskId = taskId, url = url, tSeconds = tSeconds };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SendVoiceMessage", pdata, 5);
        }

        /// <summary>
        /// The anonymous object lists lon before lat, the reverse of the dictionary calls, although
        /// the field names are what identify them. address defaults to null and is still included
        /// as a field. Unlike the other Send calls, this one passes 20.
        /// </summary>
        public async Task<ProcessResult> SendGpsShareMessage(string taskId, double lon, double lat, string address = null)
        {
            var pdata = new { taskId = taskId, lon = lon, lat = lat, address = address };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/SendGpsShareMessage", pdata, 20);
        }

        /// <summary>
        /// The praise flag is sent as given, so both true and false go to the same endpoint.
        /// </summary>
        public async Task<ProcessResult> PraiseSomeBody(string taskId, long userId,bool praise)
        {
            var pdata = new { taskId = taskId, userId = userId, praise = praise };
            return await this.PostAsync<ProcessResult>("Api/HelpTask/PraiseSomeBody", pdata, 5);
        }

        /// <summary>
        /// Sends no body, so the set of tasks returned depends only on what the server associates
        /// with the request.
        /// </summary>
        public async Task<ProcessResult<IList<TaskRoom>>> GetUserParInTask()
        {
            return await this.PostAsync<ProcessResult<IList<TaskRoom>>>("Api/HelpTask/GetUserParInTask", null, 20);
        }

        /// <summary>
        /// Reads the reply as a FinishChatMessage payload rather than a room status.
        /// </summary>
        public async Task<ProcessResult<FinishChatMessage>> FinishTask(string taskId)
        {
            var pdata = new { taskId = taskId };
            return await this.PostAsync<ProcessResult<FinishChatMessage>>("Api/HelpTask/FinishTask", pdata, 20);
        }

        /// <summary>
        /// ApplyForLeave, ApplyForKickOut and ApplyCancelTask each post to their own path. reason
        /// defaults to null and is sent as a null field when omitted.
        /// </summary>
        public async Task<ProcessResult<UserLeaveApplyMessage>> ApplyForLeave(string taskId,string reason = null)
        {
            var pdata = new { taskId = taskId, reason = reason };
            return await this.PostAsync<ProcessResult<UserLeaveApplyMessage>>("Api/HelpTask/ApplyForLeave", pdata, 20);
        }

        public async Task<ProcessResult<KickUserApplyMessage>> ApplyForKickOut(string taskId,long userId,string reason = null)
        {
            var pdata = new { taskId = taskId, userId = userId, reason = reason };
            return await this.PostAsync<ProcessResult<KickUserApplyMessage>>("Api/HelpTask/ApplyForKickOut", pdata, 20);
        }

        public async Task<ProcessResult<CancelApplyTaskMessage>> ApplyCancelTask(string taskId, string reason = null)
        {
            var pdata = new { taskId = taskId, reason = reason };
            return await this.PostAsync<ProcessResult<CancelApplyTaskMessage>>("Api/HelpTask/ApplyCancelTask", pdata, 20);
        }

        /// <summary>
        /// Keyed by voteId rather than taskId, so it acts on a single pending apply and not on the
        /// task as a whole.
        /// </summary>
        public async Task<ProcessResult<VoteMessage>> VoteApply(string voteId, bool agree)
        {
            var pdata = new { voteId = voteId, agree = agree };
            return await this.PostAsync<ProcessResult<VoteMessage>>("Api/HelpTask/VoteApply", pdata, 20);
        }


        /// <summary>
        /// ForceLeaveTaskByApply, ForceKitOutByApply and ForceCancelTaskByApply post an identical
        /// voteId body to the same ForceExecuteApply path. The reply is read as the chosen method's
        /// result type, so the caller must pick the method matching the apply that produced voteId.
        /// For example, a vote from ApplyForLeave pairs with ForceLeaveTaskByApply.
        /// </summary>
        public async Task<ProcessResult<UserLeaveApplyResualtMessage>> ForceLeaveTaskByApply(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<UserLeaveApplyResualtMessage>>("Api/HelpTask/ForceExecuteApply", pdata, 20);
        }

        public async Task<ProcessResult<KickUserApplyResualtMessage>> ForceKitOutByApply(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<KickUserApplyResualtMessage>>("Api/HelpTask/ForceExecuteApply", pdata, 20);
        }

        public async Task<ProcessResult<CancelApplyTaskResualtMessage>> ForceCancelTaskByApply(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<CancelApplyTaskResualtMessage>>("Api/HelpTask/ForceExecuteApply", pdata, 20);
        }

        /// <summary>
        /// CancelApplyForLeave, CancelApplyForKickOut and CancelApplyCancelTask share the
        /// CancelApply path and body. As with the Force methods, only the result type distinguishes
        /// them, so it must match the kind of apply behind voteId.
        /// </summary>
        public async Task<ProcessResult<UserLeaveApplyResualtMessage>> CancelApplyForLeave(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<UserLeaveApplyResualtMessage>>("Api/HelpTask/CancelApply", pdata, 20);
        }

        public async Task<ProcessResult<KickUserApplyResualtMessage>> CancelApplyForKickOut(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<KickUserApplyResualtMessage>>("Api/HelpTask/CancelApply", pdata, 20);
        }

        public async Task<ProcessResult<CancelApplyTaskResualtMessage>> CancelApplyCancelTask(string voteId)
        {
            var pdata = new { voteId = voteId };
            return await this.PostAsync<ProcessResult<CancelApplyTaskResualtMessage>>("Api/HelpTask/CancelApply", pdata,20);
        }
    }
}
