/*
 * Manages a task's group chat: it builds outgoing chat messages, sends them and the group's votes
 * to the remote help-task service, and mirrors each successful result into the local user
 * database. Callers first build a message with one of the static Create methods, attach its local
 * record, and then pass it to the matching Send method, which marks that record Done or Error.
 * Vote, leave, kick and cancel methods call the service first. Only on success do they rewrite the
 * matching local records, the task summary and the selected users, inside Task.Run work that the
 * caller does not await. Most of that work ends by posting NotiyNewTaskMsg through LocalMsgCenter
 * so open views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvono.Shared.HttpRemote;
using Obvono.Core;
using ObvoNo.Messages;

using Obvono.Shared.Messages;
using Obvono.Shared.LocalDb;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// Holds no fields of its own. It reaches the local database through UserDb and the current
    /// user through XmUserId, both read via this and not declared here.
    /// </summary>
    public class ChatService: Obvono.Core.Business.BusinessBase
    {

        #region 创建消息 供聊天界面使用

        /// <summary>
        /// Stamps SendTime in UTC and does no I/O. The returned message has no local record yet, so
        /// it must get one before SendTextMsg, which reads LocalMsgRecord.MsgId.
        /// </summary>
        public static ObvoNo.Messages.TextChatMessage CreateTextChatMsgForSend(string taskId, long taskUserId, string msg)
        {
            return new ObvoNo.Messages.TextChatMessage()
            {
                SendTime = DateTime.UtcNow,
                Content = msg,
                TaskId = taskId,
                TaskUserId = taskUserId,
            };
        }

        /// <summary>
        /// Copies the local cache path, file name and remote relative URL from fileAttr, so the
        /// file is expected to be uploaded already. SendPhotoMsg later sends only Url to the
        /// service.
        /// </summary>
        public static ObvoNo.Messages.PhotoChatMessage CreatePhotoChatMsgForSend(string taskId, long taskUserId, Obvono.PlatformComponent.FileAttribute fileAttr)
        {
            return new ObvoNo.Messages.PhotoChatMessage()
            {
                SendTime = DateTime.UtcNow,  
                LocalPath = fileAttr.LocalCachePath,
                FileName = fileAttr.FileName,
                Url = fileAttr.RemoteRelativeUrl,
                TaskId = taskId,
                TaskUserId = taskUserId,
            };
        }

        /// <summary>
        /// Like the photo builder, it takes a file that is already uploaded. It also stores the
        /// clip length as TSeconds, which SendVoiceMsg forwards to the service with the URL.
        /// </summary>
        public static ObvoNo.Messages.VoiceChatMessage CreateVoiceChatMsgForSend(string taskId, long taskUserId, Obvono.PlatformComponent.FileAttribute fileAttr ,double totalSeconds)
        {
            return new ObvoNo.Messages.VoiceChatMessage()
            {
                SendTime = DateTime.UtcNow,
                Url = fileAttr.RemoteRelativeUrl,
                LocalPath=fileAttr.LocalCachePath,
                FileName = fileAttr.FileName,
                TSeconds = totalSeconds,
                TaskId = taskId,
                TaskUserId = taskUserId,
       
            };
        }

        /// <summary>
        /// The service call in SendGpsShareMsg takes longitude before latitude, the reverse of this
        /// builder's parameter order.
        /// </summary>
        public static ObvoNo.Messages.GpsShareChatMessage CreateGpsShareChatMsgForSend(string taskId, long taskUserId, double lat, double lng, string address)
        {
            return new ObvoNo.Messages.GpsShareChatMessage()
            {
                SendTime = DateTime.UtcNow,
                TaskId = taskId,
                TaskUserId = taskUserId,
                Address = address,
                Latitude = lat,
                Longitude = lng,
                
            };
        }
        #endregion

        #region 发送文本消息
        /// <summary>
        /// Sends only the text content to the service, and returns the service's success flag. On
        /// success the local task summary is updated in the background, and the message record is
        /// marked Done right away. On failure the record is marked Error and nothing else changes.
        /// </summary>
        public async Task<bool> SendTextMsg(string taskId, ObvoNo.Messages.TextChatMessage msg)
        {
            ProcessResult sendRet = await WebServiceManager.Instance.HelpTaskServiceApi.SendTextMessage(taskId, msg.Content);
            if (sendRet.Successed)
            {
                // Not awaited, so the caller may get true before the task's last-message text and
                // time are written. The summary records the current user as sender, while vote and
                // system updates in this class pass 0.
                Task.Run(() => {
                    UserDb.UpdateTaskMsg(taskId, msg.Content, this.XmUserId, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                });
                // This runs on the calling path, alongside the background task above, so the Done
                // state does not wait for the summary update.
                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Done);
            }
            else
            {
                // Error is the only local trace of a failed send. The message is not queued again
                // here.
                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Error);
            }
            return sendRet.Successed;
        }
        #endregion
        #region 发送图片消息

        /// <summary>
        /// Follows the same Done/Error pattern as SendTextMsg, but sends the remote URL set by
        /// CreatePhotoChatMsgForSend instead of any content.
        /// </summary>
        public async Task<bool> SendPhotoMsg(string taskId, ObvoNo.Messages.PhotoChatMessage msg)
        {
            var sendRet = await WebServiceManager.Instance.HelpTaskServiceApi.SendPhotoMessage(taskId, msg.Url);
            if (sendRet.Successed)
            {
                Task.Run(() => {
                    // The task summary stores a bracketed placeholder label instead of the photo
                    // URL, because there is no text to show in a list preview.
                    UserDb.UpdateTaskMsg(taskId, "[图片]", this.XmUserId, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                });

                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Done);
            }
            else
            {
                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Error);
            }
            return sendRet.Successed;
        }
        #endregion

        #region 发送语音消息
        /// <summary>
        /// Works like SendPhotoMsg. It also passes the voice length so the receiving side can show
        /// the duration without downloading the clip.
        /// </summary>
        public async Task<bool> SendVoiceMsg(string taskId, ObvoNo.Messages.VoiceChatMessage msg)
        {
            // TSeconds comes from the totalSeconds given to CreateVoiceChatMsgForSend. A message
            // built another way carries whatever value was set on it.
            var sendRet = await WebServiceManager.Instance.HelpTaskServiceApi.SendVoiceMessage(taskId, msg.Url, msg.TSeconds);

            if (sendRet.Successed)
            {
                Task.Run(() => {
                    UserDb.UpdateTaskMsg(taskId, "[语音]", this.XmUserId, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                });

                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Done);
            }
            else
            {
                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Error);
            }
            return sendRet.Successed;
        }
        #endregion


        #region 发送位置消息
        /// <summary>
        /// Works like the other Send methods. The task summary gets a fixed location-share label,
        /// not the address.
        /// </summary>
        public async Task<bool> SendGpsShareMsg(string taskId, ObvoNo.Messages.GpsShareChatMessage msg)
        {
            // The argument order is longitude, latitude, address, which differs from the message's
            // own field order.
            var sendRet = await WebServiceManager.Instance.HelpTaskServiceApi.SendGpsShareMessage(taskId, msg.Longitude,msg.Latitude,msg.Address);

            if (sendRet.Successed)
            {
                Task.Run(() => {
                    UserDb.UpdateTaskMsg(taskId, "[位置分享]", this.XmUserId, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                });

                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Done);
            }
            else
            {
                this.UserDb.SetMsgTransState(msg.LocalMsgRecord.MsgId, TransState.Error);
            }
            return sendRet.Successed;
        }
        #endregion

        #region 点赞其它用户
        //点赞其它用户
        public async Task<bool> PraiseSomeBody(string taskid, long userid, bool parise)
        {
            // Passes the praise flag straight through and returns only the service's success flag.
            // Nothing is stored or announced locally.
            ProcessResult latestRet = await WebServiceManager.Instance.HelpTaskServiceApi.PraiseSomeBody(taskid,userid,parise);
            return latestRet.Successed;
        }
        #endregion

        #region 表决意见
        //表决意见
        public async Task<VoteMessage> VoteApply(string taskId, string voteId, int msgType, bool isAgree)
        {
            // Only the vote id and the answer go to the service. taskId and msgType are used just
            // for the local record lookup below.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.VoteApply(voteId, isAgree);
            if (ret.Successed)
            {
                // Runs after the successful result is already in hand and is not awaited. The
                // caller receives ret.Data before the local vote records show the answer.
                Task.Run(() =>
                {
                    var chatRecords = this.UserDb.MyTaskMsgRecords(taskId,msgType,voteId).GetAwaiter().GetResult();
                    if (chatRecords != null && chatRecords.Count > 0)
                    {
                        foreach(ChatMsgRecord r in chatRecords)
                        {
                            // Every record found for this task, message type and vote id is
                            // treated as an ApplyMessage. So msgType must name a type whose
                            // records hold ApplyMessage instances.
                            ApplyMessage myVote = r.ChatMsg as ApplyMessage;
                            myVote.IsAnswered = true;
                            // Increments the stored count locally instead of reading it from the
                            // service. For example, a record showing 2 votes will show 3 after
                            // this user votes once.
                            myVote.VoteNum = myVote.VoteNum + 1;
                            myVote.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, myVote).GetAwaiter().GetResult();
                            UserDb.SetMsgReaded(r.MsgId);
                        }
                    }
                    // Puts the service's notification text into the task summary with sender 0.
                    // This happens even when no local vote records were found.
                    UserDb.UpdateTaskMsg(taskId, ret.Data.NotiMsg, 0, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                });
                // Returns the server's vote message. null means the service rejected the vote, and
                // in that case no local record is touched.
                return ret.Data;
            }
            return null;
        }
        #endregion

        #region 请求离开任务
        //申请离开任务
        public async Task<UserLeaveApplyMessage> RequestLeaveTask(string taskid, string reason = null)
        {
            // The reason may be null. The same value is copied into ApplyReason on the returned
            // message.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ApplyForLeave(taskid, reason);
            if (ret.Successed)
            {
                // The server's message is completed with local sender fields. Proposer, FromUser
                // and TaskUserId all become the current user, so the chat view can render it as
                // the user's own request.
                var msg = ret.Data;
                msg.FromUser = this.XmUserId;
                msg.IsSys = false;
                msg.Proposer = this.XmUserId;
                msg.TaskId = taskid;
                msg.TaskUserId = this.XmUserId;
                msg.ApplyReason = reason;
                msg.NotiMsg = ret.Data.NotiMsg;

                // Among the three Request methods, only this one updates the task summary and
                // notifies listeners locally. RequestKickUser and RequestCancelTask return the
                // message without touching the database.
                Task.Run(() => {
                    UserDb.UpdateTaskMsg(taskid, msg.NotiMsg, 0, DateTime.UtcNow).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskid, true));
                });

                // Writes to the Android log, which ties this shared code to the Android platform.
                // The output includes the reason, the notice text and the task id.
                Android.Util.Log.Info("请求离开消息", "原因："+msg.ApplyReason+"消息："+ msg.NotiMsg+"任务id"+taskid);

                return msg;
            }
            return null;
        }

        //群众投票结果:离开任务
        public async Task<UserLeaveApplyResualtMessage> ForceLeaveTask(string taskId, string voteId)
        {
            // The service is addressed by vote id alone. taskId serves only to find and update
            // local data.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ForceLeaveTaskByApply(voteId);
            if (ret.Successed)
            {
                Task.Run(() =>
                {
                    // Records are looked up with type 1580 and narrowed by voteId, like the kick
                    // paths.
                    var records = this.UserDb.MyTaskMsgRecords(taskId, UserLeaveApplyMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    // If no records match, the selected-user list and the task summary below are
                    // still updated.
                    if (records != null && records.Count > 0)
                    {
                        foreach(ChatMsgRecord r in records)
                        {
                            ApplyMessage uMsg = r.ChatMsg as ApplyMessage;
                            // Marks the leave vote as forced through, answered and passed, and
                            // stores the server's notice, so the request shows as settled.
                            uMsg.IsFroce = true;
                            uMsg.IsAnswered = true;
                            uMsg.VoteResualt = VoteResualt.Yes;
                            uMsg.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, uMsg).GetAwaiter().GetResult();
                        }
                    }

                    //更换任务选择人集合
                    var task = this.UserDb.GetMyTaskRecord(taskId);
                    // A task that has no local record is skipped. The leaving user is removed from
                    // the stored SelectedUsers, and that list is then written back as a whole.
                    if(task != null)
                    {
                        task.SelectedUsers.Remove(ret.Data.LeaveUser);
                        this.UserDb.UpdateTaskSelectUsers(taskId, task.SelectedUsers);
                    }


                    // Stays null unless the service reports that this leave ends the task. Only in
                    // that case does the summary update also change the task status code.
                    int? cancelCode = null;
                    if (ret.Data.CauseTaskCancel)
                    {
                        cancelCode = (int)TaskStatus.RequestLeaving; 
                    }
                    // Always passes true as the final flag, while ForceKickUser passes true only
                    // when the kicked user is the current user.
                    this.UserDb.UpdateTaskMsg(taskId, "离开小芒", 0, DateTime.UtcNow,cancelCode, true).GetAwaiter().GetResult();

                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId,true));
                });
                return ret.Data;
            }
            return null;
        }

        //群众投票结果:取消离开任务
        public async Task<UserLeaveApplyResualtMessage> CancelLevelTask(string taskId,string voteId)
        {
            // Cancelling a leave vote only rewrites the vote records. The selected users, the task
            // summary and the notifications stay as they are.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.CancelApplyForLeave(voteId);
            if (ret.Successed)
            {

                Task.Run(() =>
                {
                    var records = this.UserDb.MyTaskMsgRecords(taskId, UserLeaveApplyMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    if (records != null && records.Count > 0)
                    {
                        foreach(ChatMsgRecord r in records)
                        {
                            // Unlike the other vote paths, this one casts to
                            // UserLeaveApplyMessage. It also does not set IsAnswered, so a
                            // cancelled vote keeps its previous answered state.
                            UserLeaveApplyMessage uMsg = r.ChatMsg as UserLeaveApplyMessage;
                            uMsg.IsFroce = true;
                            // Cancel marks the vote as closed without passing, in contrast with
                            // Yes in ForceLeaveTask.
                            uMsg.VoteResualt = VoteResualt.Cancel;
                            uMsg.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, uMsg).GetAwaiter().GetResult();
                        }
                    }

                });

                // As in the other vote methods, the returned data is ready before the background
                // record updates finish.
                return ret.Data;
            }
            return null;
        }

        #endregion

        #region 踢出成员请求

        //请求踢人
        public async Task<KickUserApplyMessage> RequestKickUser(string taskId, long kickUserId, string reason = null)
        {
            // Sends the target user and the reason to the service. On success it does no local
            // write or notification; the caller handles the returned message.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ApplyForKickOut(taskId, kickUserId, reason);
            if (ret.Successed)
            {
                // Besides the sender fields shared with the other requests, this one records
                // UserBeKick, which the service call was given but the returned data may not
                // carry.
                var msg = ret.Data;
                msg.FromUser = this.XmUserId;
                msg.IsSys = false;
                msg.Proposer = this.XmUserId;
                msg.TaskId = taskId;
                msg.TaskUserId = this.XmUserId;
                msg.ApplyReason = reason;
                msg.UserBeKick = kickUserId; 
                msg.NotiMsg = ret.Data.NotiMsg;

         

                // The caller is expected to display or store this message, because this method
                // leaves the local chat records untouched.
                return msg;
            }
            return null;
        }

        //群众投票结果:踢出成员
        public async Task<KickUserApplyResualtMessage> ForceKickUser(string taskId, string voteId)
        {
            // Follows the ForceLeaveTask sequence: mark the records as passed, drop the user from
            // SelectedUsers, then update the summary and notify. Here the removed user is
            // KitoutUser.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ForceKitOutByApply(voteId);
            if (ret.Successed)
            {
                Task.Run(() =>
                {
                    var records = this.UserDb.MyTaskMsgRecords(taskId, KickUserApplyMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    if (records != null && records.Count > 0)
                    {
                        foreach (ChatMsgRecord r in records)
                        {
                            ApplyMessage myVote = r.ChatMsg as ApplyMessage;
                            myVote.IsFroce = true;
                            myVote.IsAnswered = true;
                            myVote.VoteResualt = VoteResualt.Yes;
                            myVote.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, myVote).GetAwaiter().GetResult();
                        }
                    }

                    //更换任务选择人集合
                    var task = this.UserDb.GetMyTaskRecord(taskId);
                    if (task != null)
                    {
                        // Removes the kicked user, which may be someone other than the current
                        // user, from the locally stored selection.
                        task.SelectedUsers.Remove(ret.Data.KitoutUser);
                        this.UserDb.UpdateTaskSelectUsers(taskId, task.SelectedUsers);
                    }


                    int? cancelCode = null;
                    if (ret.Data.CauseTaskCancel)
                    {
                        cancelCode = (int)TaskStatus.RequestLeaving;
                    }
                    // The final flag is true only when the current user is the one kicked out. For
                    // example, with KitoutUser 42 and XmUserId 42 it is true; with XmUserId 7 it
                    // is false.
                    this.UserDb.UpdateTaskMsg(taskId, "离开小芒", 0, DateTime.UtcNow, cancelCode, 
                        ret.Data.KitoutUser==this.XmUserId).GetAwaiter().GetResult();

                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId,true));
                });
                return ret.Data;
            }
            return null;
        }

        //群众投票结果:取消踢出成员
        public async Task<KickUserApplyResualtMessage> CancelKickUser(string taskId, string voteId)
        {
            // Mirrors CancelLevelTask for kick votes. Only the matching records are set to Cancel,
            // and no summary update or notification follows.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.CancelApplyForKickOut(voteId);
            if (ret.Successed)
            {
                Task.Run(() =>
                {
                    var records = this.UserDb.MyTaskMsgRecords(taskId, KickUserApplyMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    if (records != null && records.Count > 0)
                    {
                        foreach (ChatMsgRecord r in records)
                        {
                            ApplyMessage myVote = r.ChatMsg as ApplyMessage;
                            myVote.IsFroce = true;
                            // IsAnswered is left as it was, the same as in the other cancel paths.
                            myVote.VoteResualt = VoteResualt.Cancel;
                            myVote.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, myVote).GetAwaiter().GetResult();
                        }
                    }
                });

 
                return ret.Data;
            }
            return null;
        }


        #endregion

        #region 取消任务申请

        //申请任务取消
        public async Task<CancelApplyTaskMessage> RequestCancelTask(string taskId,string reason=null)
        {
            // Like RequestKickUser, it completes the server's message with local sender fields and
            // returns it, with no local write.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ApplyCancelTask(taskId, reason);
            if (ret.Successed)
            {
                var msg = ret.Data;
                msg.FromUser = this.XmUserId;
                msg.IsSys = false;
                msg.Proposer = this.XmUserId;
                msg.TaskId = taskId;
                msg.TaskUserId = this.XmUserId;
                msg.ApplyReason = reason;
     
                msg.NotiMsg = ret.Data.NotiMsg;

                // null from these request methods always means the service call did not succeed.
                return msg;
            }
            return null;
        }


        //群众投票结果:结束任务
        public async Task<CancelApplyTaskResualtMessage> ForceCancelTask(string taskId, string voteId)
        {
            // Settles a cancel-task vote: matching records are marked as passed, then the task
            // summary gets a cancelled label and a status code.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.ForceCancelTaskByApply(voteId);
            if (ret.Successed)
            {

                Task.Run(() =>
                {
                    // Type 1582 records are looked up and narrowed by voteId.
                    var records = this.UserDb.MyTaskMsgRecords(taskId, CancelApplyTaskMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    if (records != null && records.Count > 0)
                    {
                        foreach(ChatMsgRecord r in records)
                        {
                            ApplyMessage uMsg = r.ChatMsg as ApplyMessage;
                            uMsg.IsFroce = true;
                            uMsg.IsAnswered = true;
                            uMsg.VoteResualt = VoteResualt.Yes;
                            uMsg.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, uMsg).GetAwaiter().GetResult();
                        }
                    }


             

                    // The summary update runs in another task that the outer task does not await.
                    // It can run alongside or before the record updates above, and it is not tied
                    // to CauseTaskCancel the way the leave and kick paths are.
                    System.Threading.Tasks.Task.Run(() =>
                    {
              
                       this.UserDb.UpdateTaskMsg(taskId, "取消小芒", 0, DateTime.UtcNow,(int)TaskStatus.RequestLeaving).GetAwaiter().GetResult();
                        LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId, true));
                    });
                });

                return ret.Data;
            }
            return null;
        }

        //群众投票结果:取消结束任务
        public async Task<CancelApplyTaskResualtMessage> CancelCancelTask(string taskId, string voteId)
        {
            // Only rewrites the matching cancel-task records to Cancel. The task status and the
            // summary stay as they are.
            var ret = await WebServiceManager.Instance.HelpTaskServiceApi.CancelApplyCancelTask(voteId);
            if (ret.Successed)
            {

                Task.Run(() =>
                {
                    var records = this.UserDb.MyTaskMsgRecords(taskId, CancelApplyTaskMessage.SeriaTypeId, voteId).GetAwaiter().GetResult();
                    if (records != null && records.Count > 0)
                    {
                        foreach(ChatMsgRecord r in records)
                        {
                            ApplyMessage uMsg = r.ChatMsg as ApplyMessage;
                            uMsg.IsFroce = true;
                            // Unlike the forced path, this keeps IsAnswered as it was and stores
                            // only the result and the notice.
                            uMsg.VoteResualt = VoteResualt.Cancel;
                            uMsg.NotiMsg = ret.Data.NotiMsg;

                            this.UserDb.UpdateChatMsg(r.MsgId, uMsg).GetAwaiter().GetResult();
                        }
                    }

                });
                return ret.Data;
            }
            return null;
        }


        #endregion



        #region 显示完成消息
        public async Task<FinishChatMessage> LoadFinishMsg(string taskId)
        {
           // Reads a single local record by the fixed type code 1563 with an empty vote id. No
           // service call is made, so the result exists only if such a record was already saved.
           var finChatRec =  await this.UserDb.MyTaskMsgRecord(taskId, 1563, "");
            if (finChatRec != null)
            {
                // The record's ChatMsg must be a FinishChatMessage with a non-null AllocationRet,
                // which is then sorted by AllocationAmount, largest first. For example, amounts 5,
                // 20, 10 come back as 20, 10, 5.
                FinishChatMessage finishMsg = finChatRec.ChatMsg as FinishChatMessage;
                //排序
                finishMsg.AllocationRet = finishMsg.AllocationRet.OrderByDescending(o => o.AllocationAmount).ToList();
                return finishMsg;
            }
            return null;
        }

        #endregion

        #region 任务完成
        public async Task<FinishChatMessage> FinishTask(string taskId)
        {
            // Asks the service to finish the task. On success it fills in the local sender fields
            // and, in the background, sets the task's summary and Finish status.
            ProcessResult<FinishChatMessage> ret = await WebServiceManager.Instance.HelpTaskServiceApi.FinishTask(taskId);
            if (ret.Successed)
            {
                var msg = ret.Data;
                msg.FromUser = this.XmUserId;
                msg.IsSys = false;
                msg.TaskId = taskId;
                msg.TaskUserId = this.XmUserId;
                msg.NotiMsg = ret.Data.NotiMsg;
                // Not awaited. The returned message is ready before the status change is written
                // and before listeners are notified.
                Task.Run(() => {
                    UserDb.UpdateTaskMsg(taskId, "小芒完成", 0, DateTime.UtcNow, (int)TaskStatus.Finish).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(msg.TaskId, true));
                });
                return msg;
            }
            return null;
        }
        #endregion 
        #region 上报位置
        /// <summary>
        /// Gives back no result, and every exception is caught and dropped. A failed report leaves
        /// the saved time unchanged.
        /// </summary>
        public async Task ReportLocation(double lat, double lng)
        {
            try
            {
                var client = WebServiceManager.Instance.UserManageServiceApi;
                // Sends latitude, then longitude, to the user-management service, not the
                // help-task service used elsewhere in this class.
                var ret = await client.RefreshLocation(lat, lng);
                if (ret.Successed)
                {
                    // Saves the report time for this user under a fixed key, using
                    // DateTime.ToString(), so the stored format follows the current culture.
                    // Anything that parses this value later must use the same culture.
                    Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance().SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
                }
            }
            catch
            {
 
            }
        }
        #endregion

    }
}
