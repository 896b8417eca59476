/*
 * RoomService handles help-task rooms. Each method calls the remote HelpTaskServiceApi and blocks
 * until it returns, then copies the outcome into the local UserDb, and often announces it with a
 * NotiyNewTaskMsg through LocalMsgCenter. Most methods return null on success and the server's
 * error message on failure; RoomDetail, ExtendRoomWaitTime and RemindTask return the server result
 * object instead. Several local updates run in a Task.Run that is not awaited, so the caller gets
 * its result before the database write finishes. StartTask is the exception: it waits for its
 * background work before storing the welcome chat message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvono.Core;
using Obvono.Core.Business;
using Obvono.Shared.Core;
using Obvono.Shared.Messages;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.LocalDb;
using Obvono.Enums;
using Obvono.AndroidDriver;
using Obvono.Shared;
using Obvono.Message.HTTP;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// 房间管理类
    /// 房主加入或者创建房间
    /// </summary>
    public class RoomService : BusinessBase
    {

        #region 服务接口

        /// <summary>
        /// 获取房间内的信息
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <returns></returns>
        public ProcessResult<TaskRoom> RoomDetail(string roomTaskId)
        {
            // GetAwaiter().GetResult() blocks the calling thread until the request completes, and
            // it rethrows any exception without wrapping it in an AggregateException.
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.GetHelpRoomDetail(roomTaskId).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                //更新距离
                var room = rst.Data;
                // Distances are only worked out when the room has a master, because every distance
                // is measured from the master's location.
                if (room.Master != null)
                {
                    // When the current user owns the room, the master entry shows zero distance.
                    if (room.Master.ObvoNoId == XmUserId)
                    {
                        room.Master.Distance = 0;
                        room.Master.DistanceStr = "0km";
                    }
                    var loc = rst.Data.Master.Location;
                    var users = rst.Data.Users;
                    foreach (var u in users)
                    {
                        u.DistanceStr = GeoHelper.GetDistanceStr(loc, u.Location);
                        u.Distance = GeoHelper.GetDistance(loc, u.Location);
                        // When the current user is a member, the master entry takes that member's
                        // distance from the master. For example, if the current user is 3 km away,
                        // Master.Distance becomes 3 and overwrites any earlier value.
                        if (u.ObvoNoId == XmUserId)
                        {
                            room.Master.Distance = u.Distance;
                            room.Master.DistanceStr = u.DistanceStr;
                        }
                    }
                }
            }
            // The local database is updated whenever data came back, even if Successed is false.
            // In that case the else branch below records only the task state.
            if (rst.Data != null)
            {
                Task.Run(() =>
                {
                    var room = rst.Data;
                    //保存到数据库
                    if (rst.Successed && (rst.Data.TaskState == ETaskState.Bidding || room.TaskState == ETaskState.Running))
                    {
                        var roomRecord = room.ToMyTaskRecord();
                        // The record's TaskId is set to the id that was requested, so it matches
                        // the key used by the other UserDb calls in this class.
                        roomRecord.TaskId = roomTaskId;
                        UserDb.SaveMyTaskRecord(roomRecord);
                    }
                    else
                    {
                        UserDb.UpdateTaskState(roomTaskId, (int)room.TaskState);
                    }
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(roomTaskId, false), null, null);
                });
            }
            return rst;
        }

        /// <summary>
        /// 离开房间
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <returns></returns>
        public string LeaveRoom(string roomTaskId)
        {
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.LeaveHelpTaskRoom(roomTaskId).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                Task.Run(() =>
                {
                    //更新当前房间，移除当前用户
                    UserDb.RemoveLocalTaskUser(roomTaskId, XmUserId);
                    // Besides removing the user from the room's user list, the user is also taken
                    // out of the saved selection, so the two lists stay consistent.
                    var record = UserDb.GetMyTaskRecord(roomTaskId,false,true,false);
                    if (record != null)
                    {
                        // The Contains check skips the database write when the user was never
                        // selected.
                        if (record.SelectedUsers.Contains(XmUserId))
                        {
                            record.SelectedUsers.Remove(XmUserId);
                            UserDb.UpdateTaskSelectUsers(roomTaskId, record.SelectedUsers);
                        }
                    }
                    // A leave notice is stored as the task's latest message before the UI is told
                    // to refresh.
                    UserDb.UpdateTaskMsg(roomTaskId, "离开房间", 0, DateTime.UtcNow, null, true).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(roomTaskId,true), null, null);
                });
                return null;
            }
            else
            {
                return rst.ErrorMessage;
            }
        }

        /// <summary>
        /// 从房间内踢人
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <param name="outUser"></param>
        /// <returns></returns>
        public string KickOutFromRoom(string roomTaskId, long outUser)
        {
            // Unlike LeaveRoom, the local cleanup here runs on the caller's thread and no
            // NotiyNewTaskMsg is sent.
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.KickOutHelpTaskRoom(roomTaskId, outUser).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                UserDb.RemoveLocalTaskUser(roomTaskId, outUser);
                var record = UserDb.GetMyTaskRecord(roomTaskId, false, true, false);
                if (record != null)
                {
                    if (record.SelectedUsers.Contains(outUser))
                    {
                        record.SelectedUsers.Remove(outUser);
                        UserDb.UpdateTaskSelectUsers(roomTaskId, record.SelectedUsers);
                    }
                }
                return null;
            }
            else
            {
                return rst.ErrorMessage;
            }
        }

        /// <summary>
        /// 选择抢单任务
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string SelectUser(string roomTaskId, long userId)
        {
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.SelectUser(roomTaskId, userId).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                var record = UserDb.GetMyTaskRecord(roomTaskId, false, true, false);
                if (record != null)
                {
                    // The id is only added when it is absent, so repeated selects cannot create
                    // duplicates in SelectedUsers.
                    if (!record.SelectedUsers.Contains(userId))
                    {
                        record.SelectedUsers.Add(userId);
                        UserDb.UpdateTaskSelectUsers(roomTaskId, record.SelectedUsers);
                    }
                }
                return null;
            }
            else
            {
                return rst.ErrorMessage;
            }
        }

        /// <summary>
        /// 取消选择抢单任务
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public string UnSelectUser(string roomTaskId, long userId)
        {
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.UnSelectUser(roomTaskId, userId).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                var record = UserDb.GetMyTaskRecord(roomTaskId, false, true, false);
                if (record != null)
                {
                    // Removing an id that is not there changes nothing and writes nothing.
                    if (record.SelectedUsers.Contains(userId))
                    {
                        record.SelectedUsers.Remove(userId);
                        UserDb.UpdateTaskSelectUsers(roomTaskId, record.SelectedUsers);
                    }
                }
                return null;
            }
            else
            {
                return rst.ErrorMessage;
            }
        }

        /// <summary>
        /// 延长房间等待时间
        /// </summary>
        /// <param name="roomTaskId"></param>
        /// <returns></returns>
        public ProcessResult<TaskRoomStatus> ExtendRoomWaitTime(string roomTaskId)
        {
            // The server result is returned at once, while the background task writes the new wait
            // time as a message. The time is converted to local hours and minutes: for example, a
            // start time of 08:30 UTC on a UTC+8 device shows as 16时30分.
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.ExtendRoomWaitTime(roomTaskId).GetAwaiter().GetResult();
            Task.Run(() =>
            {
                UserDb.UpdateTaskMsg(roomTaskId, "等待时间延长到" + rst.Data.StartTime.ToLocalTime().ToString("HH时mm分"), 0, DateTime.UtcNow).GetAwaiter().GetResult();
                LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(roomTaskId), null, null);
            });
            return rst;
        }

        /// <summary>
        /// 开始任务, 群发消息
        /// </summary>
        /// <param name="taskId"></param>
        public string StartTask(string taskId,IList<long> selectUsers)
        {
            // Only the task id goes to the server; the list of accepted users is applied only to
            // the local record.
            var service = WebServiceManager.Instance.HelpTaskServiceApi.StartTask(taskId).GetAwaiter().GetResult();
            if (service.Successed)
            {
                // This background work is waited on (Wait), so the record is saved as Running
                // before the system chat message below is inserted.
                Task.Run(() =>
                {
                    var record = UserDb.GetMyTaskRecord(taskId, true, true, false);
                    if (record != null)
                    {
                        record.SelectedUsers = selectUsers;
                        // Users is cut down to the selected ids. For example, Users {1,2,3} with
                        // selectUsers {2} leaves only user 2.
                        var listUsers = new List<NearyByUser>();
                        foreach (var u in record.Users)
                        {
                            if (selectUsers.Contains(u.ObvoNoId))
                            {
                                listUsers.Add(u);
                            }
                        }
                        record.Users = listUsers;//只保留接受任务者的信息
                        record.TaskState = ETaskState.Running;
                        record.Started = true;
                        // The latest message shown is the server's welcome text, or a default
                        // start-chat text when that text is empty.
                        if (!string.IsNullOrEmpty(service.Data.WelcomeMsg))
                        {
                            record.LatestMsg = service.Data.WelcomeMsg;
                        }
                        else
                        {
                            record.LatestMsg = "开始聊天";
                        }
                        record.LastestUserId = 0;
                        record.LastTime = DateTime.UtcNow;
                        record.IsLeavel = false;
                        UserDb.SaveMyTaskRecord(record);
                    }
                    else
                    {
                        // A missing local record is only logged; the notification after this still
                        // goes out, and the server-side start is not undone.
                        ComponentManager.Logger.Error("ProcessRoomState", "本地缓存异常，取任务为空");
                    }
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId), null, null);
                }).Wait();
                
                //系统消息
                var room = service.Data;
                // The welcome message is stored as a received system chat message from the current
                // user, already marked Done, and only when it is not empty.
                if (!string.IsNullOrEmpty(room.WelcomeMsg))
                {
                    var msg = new ObvoNo.Messages.SysChatNotifyMessage();
                    msg.NotiMsg = room.WelcomeMsg;
                    msg.TaskId = room.TaskId;
                    msg.TaskUserId = XmUserId;
                    msg.SendTime = DateTime.UtcNow;
                    msg.IsSys = true;
                    var chatrecord = UserDb.InsertReceiveChatMsg(room.TaskId, msg,TransState.Done,true).GetAwaiter().GetResult();
                    msg.LocalMsgRecord = chatrecord;
                }
                return null;
            }
            // On failure nothing local is touched; the server's error message is returned.
            return service.ErrorMessage;
        }

        /// <summary>
        /// 撤销任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public string CancelTask(string taskId)
        {
            // On success a cancellation notice is stored as the latest task message in the
            // background and listeners are notified; on failure the error message is returned.
            var rst = WebServiceManager.Instance.HelpTaskServiceApi.CancelTask(taskId).GetAwaiter().GetResult();
            if (rst.Successed)
            {
                Task.Run(() =>
                {
                    UserDb.UpdateTaskMsg(taskId,"小芒房间已取消",0,DateTime.UtcNow,110).GetAwaiter().GetResult();
                    LocalMsgCenter.Instance.SendMsg(new NotiyNewTaskMsg(taskId), null, null);
                });
                return null;
            }
            else
            {
                return rst.ErrorMessage;
            }
        }
        /// <summary>
        /// 提醒接任务的小芒
        /// </summary>
        /// <param name="taskId"></param>
        public ProcessResult<string> RemindTask(string taskId)
        {
            var service = WebServiceManager.Instance.HelpTaskServiceApi;
            // HurryUp returns the reminder text as its data, and that text becomes the latest task
            // message. This update runs synchronously and sends no notification.
            var reuslt = service.HurryUp(taskId).GetAwaiter().GetResult();
            if (reuslt.Successed)
            {
                UserDb.UpdateTaskMsg(taskId, reuslt.Data, 0, DateTime.UtcNow).GetAwaiter().GetResult();
            }
            return reuslt;
        }
        #endregion

    }
}
