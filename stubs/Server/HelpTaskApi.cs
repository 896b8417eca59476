// Stands in for the backend's Api/HelpTask/* endpoints (publishing and paying tasks, nearby and followed
// tasks, task detail, rooms, chat, votes, finish and settlement), called by HelpTaskServiceApiHttpClient;
// room and chat events reach the other members through the push socket.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Obvono.Core;
using Obvono.Enums;
using Obvono.Messages;
using Obvono.Shared;
using Obvono.Shared.Core;
using Obvono.TransModel;
using ObvoNo.Messages;
using static Obvono.Server.ServerHost;

namespace Obvono.Server
{
    public static class HelpTaskApi
    {
        const string P = "Api/HelpTask/";

        /// <summary>The task classes this server offers, with the task times each allows.</summary>
        public static readonly List<HelpClassify> Classifies = new List<HelpClassify>
        {
            new HelpClassify { Id = "1", Name = "跑腿", Times = "30m,1h,2h" },
            new HelpClassify { Id = "2", Name = "搬运", Times = "1h,2h,4h" },
            new HelpClassify { Id = "3", Name = "陪伴", Times = "1h,3h,1d" },
            new HelpClassify { Id = "4", Name = "维修", Times = "1h,2h,1d" },
            new HelpClassify { Id = "5", Name = "其他", Times = "30m,1h,2h,1d" },
        };

        static readonly ETaskState[] Open = { ETaskState.Bidding, ETaskState.Running };

        public static void Map(WebApplication app, ServerState state)
        {
            state.OnTaskPaid = t => GoOnline(state, t);
            state.Tick = () => Expire(state);

            // ---- publish ----
            app.Api(state, P + "GetTaskClassify", true, c => Config(state, c.User));
            app.Api(state, P + "GetTaskConfig", true, c => Config(state, c.User));
            app.Api(state, P + "AddHelpTask", true, c =>
            {
                var info = c.As<HelpTaskAddInfo>();
                if (info == null || info.Description == null || !info.Description.Any(d => (d.SegType == HelpSegment.Text && !string.IsNullOrWhiteSpace(d.Content)) || d.SegType == HelpSegment.Voice))
                    return Fail("想让大家帮你什么忙呢？");
                if (info.Amount <= 0) return Fail("请输入悬赏金额");
                if (Duration(info.TaskTime) == null) return Fail("请选择互助时间");
                var t = new STask
                {
                    Id = !string.IsNullOrEmpty(info.TaskId) && !state.Tasks.ContainsKey(info.TaskId) ? info.TaskId : state.NewId("T"),
                    MasterId = c.User.Id, Info = info, State = ETaskState.Paying, PublishTime = DateTime.UtcNow
                };
                if (info.HelperNum == HelperNum.None) info.HelperNum = HelperNum.Single;
                if (info.PushSetting == null) info.PushSetting = c.User.PushSetting;
                if (info.PayType == PayType.ObvoNo)
                {
                    if (c.User.NeedBalancePw && info.PayPwd != c.User.PayPw) return Fail("支付密码错误");
                    if (c.User.Balance < info.Amount) return Fail("余额不足,请选择其它支付方式!");
                    state.Tasks[t.Id] = t;
                    state.Book(c.User, -info.Amount, AccountCType.PubTask, "发布任务", PayType.ObvoNo);
                    GoOnline(state, t);
                    return new HelpTaskAddResualt { Successed = true, TaskId = t.Id };
                }
                if (info.PayType != PayType.Alipay && info.PayType != PayType.Weixin) return Fail("不支持的支付方式");
                // Paid by the provider: the task waits unpaid until its notification (ServerState.MarkPaid).
                var order = new SOrder { PayId = state.NewId("P"), UserId = c.User.Id, Amount = info.Amount, PayType = info.PayType, TaskId = t.Id };
                t.PayId = order.PayId;
                state.Orders[order.PayId] = order;
                state.Tasks[t.Id] = t;
                return new HelpTaskAddResualt { Successed = true, TaskId = t.Id, PayId = order.PayId, PayKey = ServerState.PayKey(order) };
            });

            // ---- lists ----
            app.Api(state, P + "FreshNearBy", true, c =>
            {
                c.User.Location = new Location2D(c.Double("lon"), c.Double("lat"));
                c.User.LastFreshTime = DateTime.UtcNow;
                c.User.LastTaskQuery = c;
                return Ok(Page(NearbyTasks(state, c.User, c), c));
            });
            app.Api(state, P + "QueryNearBy", true, c => Ok(Page(NearbyTasks(state, c.User, c.User.LastTaskQuery), c.User.LastTaskQuery)));
            app.Api(state, P + "FreshAttention", true, c =>
            {
                c.User.LastAttentionQuery = c;
                return Ok(Page(AttentionTasks(state, c.User, c), c));
            });
            app.Api(state, P + "QueryAttention", true, c => Ok(Page(AttentionTasks(state, c.User, c.User.LastAttentionQuery), c.User.LastAttentionQuery)));
            app.Api(state, P + "GetUserDynamicTask", true, c => Ok<IList<NearByTask>>(state.Tasks.Values
                .Where(t => t.MasterId == c.Long("userId") && t.State != ETaskState.Paying)
                .OrderByDescending(t => t.PublishTime).Select(t => Show<NearByTask>(state, t, c.User.Location)).ToList()));

            // ---- detail and room ----
            app.Api(state, P + "GetHelpTaskDetail", true, c => WithTask(state, c, t =>
            {
                t.Hits++;
                var d = Show<HelpTaskDetail>(state, t, c.User.Location);
                var m = state.Users[t.MasterId];
                d.LastFreshTime = m.LastFreshTime;
                d.UserCount = t.Users.Count;
                d.Attensioned = c.User.Attention.ContainsKey(m.Id);
                d.RelationState = RelationState(t, c.User.Id);
                return Ok(d);
            }));
            app.Api(state, P + "GetHelpRoomDetail", true, c => WithTask(state, c, t => Ok(Room(state, t, c.User))));
            app.Api(state, P + "RefreshRoomStatus", true, c => WithTask(state, c, t => Ok(StateInfo(state, t, c.User))));
            app.Api(state, P + "GetUserParInTask", true, c => Ok<IList<TaskRoom>>(state.Tasks.Values
                .Where(t => (t.MasterId == c.User.Id || t.Users.Contains(c.User.Id)) && (Open.Contains(t.State) || t.State == ETaskState.Paying))
                .Select(t => Room(state, t, c.User)).ToList()));
            app.Api(state, P + "TryEnterHelpTask", true, c => WithTask(state, c, t =>
            {
                var me = c.User;
                if (t.MasterId == me.Id) return Fail("不能进入自己的房间");
                if (t.State != ETaskState.Bidding) return Fail("房间已经" + t.State.ToStr1());
                if (t.Kicked.Contains(me.Id)) return Fail("你已被房主请出房间");
                if (state.Relation(me, state.Users[t.MasterId]) >= ERelationShip.InMyBlackList) return Fail("无法进入该房间");
                me.Location = new Location2D(c.Double("lon"), c.Double("lat"));
                me.LastFreshTime = DateTime.UtcNow;
                if (!t.Users.Contains(me.Id))
                {
                    PushRoom(state, t, me.Id, new EntryRoomMessage { TaskId = t.Id, EntryUser = state.Show<NearyByUser>(me, null, null), NotiMsg = me.NickName + "进入了房间" });
                    t.Users.Add(me.Id);
                }
                return Ok(StateInfo(state, t, me));
            }));
            app.Api(state, P + "LeaveHelpTaskRoom", true, c => WithTask(state, c, t =>
            {
                if (!t.Users.Contains(c.User.Id)) return Fail("你不在房间里");
                if (t.State == ETaskState.Running) return Fail("任务进行中,请申请离开");
                Remove(t, c.User.Id, t.Left);
                PushRoom(state, t, c.User.Id, new LeaveRoomMessage { TaskId = t.Id, LeaveUserId = c.User.Id, NotiMsg = c.User.NickName + "离开了房间" });
                return Ok();
            }));
            app.Api(state, P + "KickOutHelpTaskRoom", true, c => AsMaster(state, c, ETaskState.Bidding, t =>
            {
                var uid = c.Long("userId");
                if (!t.Users.Contains(uid)) return Fail("该用户不在房间里");
                PushRoom(state, t, c.User.Id, new LeaveRoomMessage { TaskId = t.Id, LeaveUserId = uid, NotiMsg = state.Users[uid].NickName + "被请出了房间" });
                Remove(t, uid, t.Kicked);
                return Ok();
            }));
            app.Api(state, P + "SelectUser", true, c => AsMaster(state, c, ETaskState.Bidding, t =>
            {
                var uid = c.Long("userId");
                if (!t.Users.Contains(uid)) return Fail("该用户不在房间里");
                if (t.Info.HelperNum == HelperNum.Single && t.Selected.Any(s => s != uid)) return Fail("单人任务只能选择一个人");
                if (!t.Selected.Contains(uid)) t.Selected.Add(uid);
                PushRoom(state, t, c.User.Id, new RoomSelectMessage { TaskId = t.Id, TargetUserId = uid, IsSelected = true, NotiMsg = "房主选择了" + state.Users[uid].NickName });
                return Ok();
            }));
            app.Api(state, P + "UnSelectUser", true, c => AsMaster(state, c, ETaskState.Bidding, t =>
            {
                var uid = c.Long("userId");
                t.Selected.Remove(uid);
                PushRoom(state, t, c.User.Id, new RoomSelectMessage { TaskId = t.Id, TargetUserId = uid, IsSelected = false, NotiMsg = "房主取消选择了" + state.Users[uid].NickName });
                return Ok();
            }));
            app.Api(state, P + "ExtendRoomWaitTime", true, c => AsMaster(state, c, ETaskState.Bidding, t =>
            {
                t.StartTime = (t.StartTime > DateTime.UtcNow ? t.StartTime : DateTime.UtcNow).AddMinutes(state.BiddingMinutes);
                t.ExtendTimes++;
                t.LastExtendTime = DateTime.UtcNow;
                PushState(state, t, c.User.Id, "等待时间延长了" + state.BiddingMinutes + "分钟");
                return Ok(Status(state, t));
            }));
            app.Api(state, P + "CancelTask", true, c => WithTask(state, c, t =>
            {
                if (t.MasterId != c.User.Id) return Fail("只有房主可以取消");
                if (t.State != ETaskState.Bidding && t.State != ETaskState.Paying) return Fail("任务" + t.State.ToStr1() + ",不能取消");
                End(state, t, ETaskState.Canceled, ETaskFinishCode.ForceCancelByMaster);
                PushState(state, t, c.User.Id, "房主取消了任务");
                return Ok(Status(state, t));
            }));
            app.Api(state, P + "StartTask", true, c => AsMaster(state, c, ETaskState.Bidding, t =>
            {
                if (t.Selected.Count == 0) return Fail("请先选择帮助你的人");
                t.State = ETaskState.Running;
                t.Started = true;
                t.StartTime = DateTime.UtcNow;
                t.LimitedTime = t.StartTime + Duration(t.Info.TaskTime).Value;
                PushState(state, t, c.User.Id, "任务开始了");
                foreach (var uid in t.Users.Where(u => !t.Selected.Contains(u)).ToList())
                    Remove(t, uid, t.Left);
                var status = Status(state, t);
                status.WelcomeMsg = "房主已选择了你们,开始聊天吧!";
                PushRoom(state, t, c.User.Id, new SysChatNotifyMessage { NotiMsg = status.WelcomeMsg, IsSys = true });
                return Ok(status);
            }));
            app.Api(state, P + "HurryUp", true, c => WithTask(state, c, t =>
            {
                if (!t.Users.Contains(c.User.Id) || t.State != ETaskState.Bidding) return Fail("房间不在等待中");
                state.Push(t.MasterId, new RemindRoomMessage { TaskId = t.Id, RemindUserId = c.User.Id, NotiMsg = c.User.NickName + "催你开始任务" });
                return Ok("已提醒房主开始任务");
            }));

            // ---- chat ----
            app.Api(state, P + "SendTextMessage", true, c => Chat(state, c, new TextChatMessage { Content = c.Str("message") }, c.Str("message")));
            app.Api(state, P + "SendPhotoMessage", true, c => Chat(state, c, new PhotoChatMessage { Url = c.Str("url") }, c.Str("url")));
            app.Api(state, P + "SendFaceMessage", true, c => Chat(state, c, new FaceChatMessage { NotiMsg = c.Str("tag") }, c.Str("tag")));
            app.Api(state, P + "SendVoiceMessage", true, c => Chat(state, c, new VoiceChatMessage { Url = c.Str("url"), TSeconds = c.Double("tSeconds") }, c.Str("url")));
            app.Api(state, P + "SendGpsShareMessage", true, c => Chat(state, c, new GpsShareChatMessage { Latitude = c.Double("lat"), Longitude = c.Double("lon"), Address = c.Str("address") }, "gps"));
            app.Api(state, P + "PraiseSomeBody", true, c => WithTask(state, c, t =>
            {
                var uid = c.Long("userId");
                if (!Members(t).Contains(c.User.Id) || !Members(t).Contains(uid) || uid == c.User.Id) return Fail("不能点赞该用户");
                HashSet<long> by;
                if (!t.Praises.TryGetValue(uid, out by)) t.Praises[uid] = by = new HashSet<long>();
                if (c.Bool("praise")) by.Add(c.User.Id); else by.Remove(c.User.Id);
                return Ok();
            }));

            // ---- votes ----
            app.Api(state, P + "ApplyForLeave", true, c => Apply(state, c, ETaskVoteType.UserLeave, c.User.Id, new UserLeaveApplyMessage()));
            app.Api(state, P + "ApplyForKickOut", true, c => Apply(state, c, ETaskVoteType.KickOutUser, c.Long("userId"), new KickUserApplyMessage { UserBeKick = c.Long("userId") }));
            app.Api(state, P + "ApplyCancelTask", true, c => Apply(state, c, ETaskVoteType.CancelTask, 0, new CancelApplyTaskMessage()));
            app.Api(state, P + "VoteApply", true, c => WithVote(state, c, (v, t) =>
            {
                var voters = Voters(t, v);
                if (!voters.Contains(c.User.Id)) return Fail("你不能参与这次表决");
                if (v.Votes.ContainsKey(c.User.Id)) return Fail("你已经表决过了");
                v.Votes[c.User.Id] = c.Bool("agree");
                var msg = Line(t, c.User.Id, new VoteMessage { VoteId = v.Id, NotiMsg = c.User.NickName + (c.Bool("agree") ? "同意了" : "反对了") + "申请" });
                PushRoom(state, t, c.User.Id, msg);
                if (voters.All(u => v.Votes.ContainsKey(u)))
                {
                    var yes = v.Votes.Count(o => o.Value) * 2 > voters.Count;
                    Close(state, t, v, yes ? VoteResualt.Yes : VoteResualt.No, false, 0);
                }
                return Ok(msg);
            }));
            app.Api(state, P + "ForceExecuteApply", true, c => WithVote(state, c, (v, t) =>
            {
                if (v.Proposer != c.User.Id && t.MasterId != c.User.Id) return Fail("只有发起人可以强制执行");
                return Ok(Close(state, t, v, VoteResualt.Yes, true, c.User.Id));
            }));
            app.Api(state, P + "CancelApply", true, c => WithVote(state, c, (v, t) =>
            {
                if (v.Proposer != c.User.Id) return Fail("只有发起人可以撤回申请");
                return Ok(Close(state, t, v, VoteResualt.Cancel, true, c.User.Id));
            }));

            // ---- finish ----
            app.Api(state, P + "FinishTask", true, c => AsMaster(state, c, ETaskState.Running, t =>
            {
                var helpers = t.Users.Where(u => t.Selected.Contains(u)).ToList();
                int weights = helpers.Sum(u => 1 + Praises(t, u)), given = 0;
                var settle = helpers.Select(u => new UserSettleInfo
                {
                    UserId = u, NickName = state.Users[u].NickName, HeadImg = state.Users[u].HeadImg, BePraiseCount = Praises(t, u),
                    AllocationAmount = weights == 0 ? 0 : t.Info.Amount * (1 + Praises(t, u)) / weights
                }).OrderByDescending(s => s.AllocationAmount).ToList();
                given = settle.Sum(s => s.AllocationAmount);
                if (settle.Count > 0) settle[0].AllocationAmount += t.Info.Amount - given;
                foreach (var s in settle)
                {
                    var u = state.Users[s.UserId];
                    state.Book(u, s.AllocationAmount, AccountCType.GetTask, "完成任务获得");
                    u.Points += 10;
                }
                c.User.Points += 5;
                if (settle.Count == 0) state.Book(c.User, t.Info.Amount, AccountCType.CancelTask, "任务无人完成退款");
                t.Settlement = settle;
                t.State = ETaskState.Finished;
                t.FinishCode = ETaskFinishCode.Succeed;
                t.FinishTime = DateTime.UtcNow;
                var msg = Line(t, c.User.Id, new FinishChatMessage
                {
                    NotiMsg = "任务完成", MasterName = c.User.NickName, MasterHeadImg = c.User.HeadImg, TotalAmount = t.Info.Amount,
                    StartTime = t.StartTime, FinishTime = t.FinishTime, AllocationRet = settle, ServiceAmount = 0
                });
                PushRoom(state, t, c.User.Id, msg);
                return Ok(msg);
            }));
        }

        // ---- publishing ----
        static TaskConfigResualt Config(ServerState state, SUser u)
        {
            var month = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            return new TaskConfigResualt
            {
                Successed = true, Tags = Classifies, AccountMoney = u.Balance, NeedPwd = u.NeedBalancePw,
                TaskQty = state.Tasks.Values.Count(t => t.MasterId == u.Id && t.PublishTime >= month && t.State != ETaskState.Paying)
            };
        }

        /// <summary>"30m", "2h", "7d" as a time span; null when it can't be read.</summary>
        static TimeSpan? Duration(string time)
        {
            int n;
            if (string.IsNullOrEmpty(time) || time.Length < 2 || !int.TryParse(time.Substring(0, time.Length - 1), out n) || n <= 0) return null;
            switch (char.ToLower(time[time.Length - 1]))
            {
                case 'm': return TimeSpan.FromMinutes(n);
                case 'h': return TimeSpan.FromHours(n);
                case 'd': return TimeSpan.FromDays(n);
            }
            return null;
        }

        /// <summary>A paid task opens its room and is pushed to the users its push setting selects.</summary>
        static void GoOnline(ServerState state, STask t)
        {
            var master = state.Users[t.MasterId];
            t.State = ETaskState.Bidding;
            t.PublishTime = DateTime.UtcNow;
            t.StartTime = t.PublishTime.AddMinutes(state.BiddingMinutes);
            var ps = t.Info.PushSetting;
            var at = t.Info.Location ?? t.Info.TaskMarkLocation;
            var to = new HashSet<long>(t.Info.AtPersions ?? new List<long>());
            if (ps != null && ps.Enabled)
                foreach (var u in state.Users.Values.Where(u => u.Id != master.Id && state.Relation(u, master) < ERelationShip.InMyBlackList))
                {
                    bool wanted = (ps.Sex == ESex.None || u.Sex == ps.Sex) && (!ps.OnlyCert || u.Certified)
                        && (ps.ActiveTime <= 0 || DateTime.UtcNow - u.LastFreshTime <= TimeSpan.FromDays(ps.ActiveTime));
                    var near = u.TaskRec.NearByRecConfig;
                    var att = u.TaskRec.AttensionRecConfig;
                    if (wanted && near.Enabled && (near.Sex == ESex.None || near.Sex == master.Sex) && (!near.OnlyCert || master.Certified)
                        && u.Location != null && at != null && GeoHelper.GetDistance(at, u.Location) is var km && km >= 0 && km <= state.NearbyKm)
                        to.Add(u.Id);
                    if (ps.ToFans && u.Attention.ContainsKey(master.Id) && att.Enabled && (att.Sex == ESex.None || att.Sex == master.Sex) && (!att.OnlyCert || master.Certified))
                        to.Add(u.Id);
                }
            var text = t.Info.Description.Where(d => d.SegType == HelpSegment.Text).Select(d => d.Content).FirstOrDefault() ?? "[语音]";
            foreach (var uid in to.Where(id => id != master.Id && state.Users.ContainsKey(id)))
                state.Push(uid, new NewTaskPushMessage { TaskId = t.Id, NotiMsg = master.NickName + "需要帮助:" + text });
        }

        /// <summary>A room whose wait ended before its owner started it is closed and the reward refunded.</summary>
        static void Expire(ServerState state)
        {
            foreach (var t in state.Tasks.Values.Where(t => t.State == ETaskState.Bidding && t.StartTime < DateTime.UtcNow).ToList())
            {
                End(state, t, ETaskState.Canceled, ETaskFinishCode.BidingTimeOut);
                PushState(state, t, 0, "等待超时,任务已取消");
            }
        }

        // ---- lists ----
        static List<NearByTask> NearbyTasks(ServerState state, SUser me, Call q)
        {
            if (q == null) return new List<NearByTask>();
            var from = new Location2D(q.Double("lon"), q.Double("lat"));
            return Filter(state, me, q, state.Tasks.Values.Where(t => t.MasterId != me.Id))
                .Select(t => Show<NearByTask>(state, t, from))
                .Where(n => n.Distance >= 0 && n.Distance <= state.NearbyKm).OrderBy(n => n.Distance).ToList();
        }

        static List<NearByTask> AttentionTasks(ServerState state, SUser me, Call q)
        {
            if (q == null) return new List<NearByTask>();
            var from = new Location2D(q.Double("lon"), q.Double("lat"));
            return Filter(state, me, q, state.Tasks.Values.Where(t => me.Attention.ContainsKey(t.MasterId)))
                .OrderByDescending(t => t.PublishTime).Select(t => Show<NearByTask>(state, t, from)).ToList();
        }

        static IEnumerable<STask> Filter(ServerState state, SUser me, Call q, IEnumerable<STask> tasks)
        {
            int xb = q.Int("xb"), sm = q.Int("sm");
            return tasks.Where(t => Open.Contains(t.State)).Where(t =>
            {
                var m = state.Users[t.MasterId];
                return state.Relation(me, m) < ERelationShip.InMyBlackList && (xb == 0 || (int)m.Sex == xb) && (sm == 0 || m.Certified);
            });
        }

        static T Show<T>(ServerState state, STask t, Location2D from) where T : NearByTask, new()
        {
            var m = state.Users[t.MasterId];
            var loc = t.Info.Location ?? m.Location;
            return new T
            {
                ObvoNoId = m.Id, NickName = m.NickName, Certificate = m.Certified, Sex = m.Sex, Stars = m.Stars, BirthDay = m.BirthDay,
                HeadImg = m.HeadImg, Location = loc, TaskId = t.Id, Amount = t.Info.Amount, TaskLocation = t.Info.TaskMarkLocation,
                TaskLocationText = t.Info.TaskLocationText, ClassifyStr = t.Info.ClassifyStr, HelperNum = t.Info.HelperNum,
                Description = t.Info.Description, PublishTime = t.PublishTime, StartTime = t.StartTime, TaskState = t.State,
                TaskTime = t.Info.TaskTime, FinishTime = t.FinishTime, LimitedTime = t.LimitedTime, FinishCode = t.FinishCode,
                Hits = t.Hits, Distance = from == null || loc == null ? -1 : GeoHelper.GetDistance(from, loc)
            };
        }

        // ---- rooms ----
        static ProcessResult WithTask(ServerState state, Call c, Func<STask, ProcessResult> f)
        {
            STask t;
            if (!state.Tasks.TryGetValue(c.Str("taskId") ?? "", out t)) return Fail("任务不存在");
            return f(t);
        }

        static ProcessResult AsMaster(ServerState state, Call c, ETaskState need, Func<STask, ProcessResult> f)
        {
            return WithTask(state, c, t =>
            {
                if (t.MasterId != c.User.Id) return Fail("只有房主可以这样做");
                if (t.State != need) return Fail("任务" + t.State.ToStr1());
                return f(t);
            });
        }

        static List<long> Members(STask t)
        {
            return new[] { t.MasterId }.Concat(t.Users).ToList();
        }

        /// <summary>Sends a room event to every member but the one who caused it.</summary>
        static void PushRoom(ServerState state, STask t, long except, MessageBase msg)
        {
            if (msg is ChatMessage && ((ChatMessage)msg).TaskId == null) Line(t, except, (ChatMessage)msg);
            foreach (var uid in Members(t).Where(u => u != except))
                state.Push(uid, msg);
        }

        static void PushState(ServerState state, STask t, long except, string text)
        {
            PushRoom(state, t, except, new RoomStateMessage
            {
                TaskId = t.Id, ToState = t.State, StartTime = t.StartTime, SelectedUsers = t.Selected.ToList(),
                RemainTime = t.State == ETaskState.Bidding ? (t.StartTime - DateTime.UtcNow).TotalSeconds : 0, NotiMsg = text
            });
        }

        static T Line<T>(STask t, long from, T msg) where T : ChatMessage
        {
            msg.TaskId = t.Id;
            msg.TaskUserId = t.MasterId;
            msg.FromUser = from;
            msg.IsSys = from == 0 || msg.IsSys;
            msg.SendTime = DateTime.UtcNow;
            return msg;
        }

        static void Remove(STask t, long uid, List<long> into)
        {
            t.Users.Remove(uid);
            t.Selected.Remove(uid);
            if (!into.Contains(uid)) into.Add(uid);
        }

        /// <summary>Ends a task without settlement; a paid reward goes back to the owner.</summary>
        static void End(ServerState state, STask t, ETaskState to, ETaskFinishCode code)
        {
            if (t.State != ETaskState.Paying)
                state.Book(state.Users[t.MasterId], t.Info.Amount, AccountCType.CancelTask, "任务取消退款");
            t.State = to;
            t.FinishCode = code;
            t.FinishTime = DateTime.UtcNow;
        }

        static ERelationState RelationState(STask t, long uid)
        {
            if (t.MasterId == uid) return ERelationState.Master;
            if (t.Selected.Contains(uid)) return ERelationState.BeSelected;
            if (t.Users.Contains(uid)) return ERelationState.InRoom;
            if (t.Kicked.Contains(uid)) return ERelationState.BeKicked;
            return ERelationState.None;
        }

        static double Remain(STask t)
        {
            return t.State == ETaskState.Bidding ? Math.Max(0, (t.StartTime - DateTime.UtcNow).TotalSeconds) : 0;
        }

        static TaskRoom Room(ServerState state, STask t, SUser viewer)
        {
            var m = state.Users[t.MasterId];
            return new TaskRoom
            {
                Master = state.Show<NearyByUser>(m, viewer, viewer.Location),
                Users = t.Users.Select(u => state.Show<NearyByUser>(state.Users[u], viewer, viewer.Location)).ToList(),
                SelectedUsers = t.Selected.ToList(),
                PraisedHistory = t.Praises.Where(p => p.Value.Contains(viewer.Id)).Select(p => p.Key).ToList(),
                TaskId = t.Id, ClassifyStr = t.Info.ClassifyStr, StartTime = t.StartTime, Started = t.Started, TaskState = t.State,
                HelperNum = t.Info.HelperNum, Hits = t.Hits, RemainTime = Remain(t)
            };
        }

        static TaskStateInfo StateInfo(ServerState state, STask t, SUser viewer)
        {
            var m = state.Users[t.MasterId];
            return new TaskStateInfo
            {
                Location = state.ShownLocation(m, viewer), LastFreshTime = m.LastFreshTime, TaskState = t.State, Amount = t.Info.Amount,
                StartTime = t.StartTime, UserCount = t.Users.Count, RelationState = RelationState(t, viewer.Id), RemainTime = Remain(t),
                BidEndTime = t.StartTime, FinishTime = t.FinishTime
            };
        }

        static TaskRoomStatus Status(ServerState state, STask t)
        {
            return new TaskRoomStatus
            {
                TaskId = t.Id, MasterId = t.MasterId, PublishTime = t.PublishTime, StartTime = t.StartTime, TaskTime = t.Info.TaskTime,
                ClassifyStr = t.Info.ClassifyStr, Money = t.Info.Amount, LimitedTime = t.LimitedTime, FinishedTime = t.FinishTime,
                LastExtendTime = t.LastExtendTime, TaskState = t.State, HelperNum = t.Info.HelperNum, UsersInRoom = t.Users.ToList(),
                SelectedUser = t.Selected.ToList(), ExtenedTimes = t.ExtendTimes, LeaveUser = t.Left.ToList(), RemainTime = Remain(t)
            };
        }

        // ---- chat ----
        static ProcessResult Chat(ServerState state, Call c, ChatMessage msg, string content)
        {
            return WithTask(state, c, t =>
            {
                if (!Members(t).Contains(c.User.Id)) return Fail("你不在房间里");
                if (t.State != ETaskState.Running) return Fail("任务" + t.State.ToStr1() + ",不能聊天");
                if (string.IsNullOrEmpty(content)) return Fail("消息不能为空");
                PushRoom(state, t, c.User.Id, Line(t, c.User.Id, msg));
                return Ok();
            });
        }

        static int Praises(STask t, long uid)
        {
            HashSet<long> by;
            return t.Praises.TryGetValue(uid, out by) ? by.Count : 0;
        }

        // ---- votes ----
        static ProcessResult Apply(ServerState state, Call c, ETaskVoteType kind, long target, ApplyMessage msg)
        {
            return WithTask(state, c, t =>
            {
                if (!Members(t).Contains(c.User.Id)) return Fail("你不在房间里");
                if (t.State != ETaskState.Running) return Fail("任务" + t.State.ToStr1());
                if (kind == ETaskVoteType.UserLeave && t.MasterId == c.User.Id) return Fail("房主不能离开,可以申请取消任务");
                if (kind == ETaskVoteType.CancelTask && t.MasterId != c.User.Id) return Fail("只有房主可以申请取消任务");
                if (kind == ETaskVoteType.KickOutUser && (!t.Users.Contains(target) || target == c.User.Id)) return Fail("该用户不在房间里");
                if (state.Votes.Values.Any(v => v.TaskId == t.Id && !v.Closed)) return Fail("还有未结束的表决");
                var vote = new SVote { Id = state.NewId("V"), TaskId = t.Id, Kind = kind, Proposer = c.User.Id, Target = target, Reason = c.Str("reason") };
                state.Votes[vote.Id] = vote;
                msg.VoteId = vote.Id;
                msg.Proposer = c.User.Id;
                msg.ApplyReason = vote.Reason;
                msg.VoteResualt = VoteResualt.Voting;
                msg.NotiMsg = c.User.NickName + (kind == ETaskVoteType.UserLeave ? "申请离开任务" : kind == ETaskVoteType.KickOutUser ? "申请请出" + state.Users[target].NickName : "申请取消任务");
                PushRoom(state, t, c.User.Id, Line(t, c.User.Id, msg));
                return Ok(msg);
            });
        }

        static ProcessResult WithVote(ServerState state, Call c, Func<SVote, STask, ProcessResult> f)
        {
            SVote v;
            if (!state.Votes.TryGetValue(c.Str("voteId") ?? "", out v)) return Fail("表决不存在");
            if (v.Closed) return Fail("表决已经结束");
            return f(v, state.Tasks[v.TaskId]);
        }

        /// <summary>Who votes: the members but the proposer and the one to be kicked out.</summary>
        static List<long> Voters(STask t, SVote v)
        {
            return Members(t).Where(u => u != v.Proposer && u != v.Target).ToList();
        }

        /// <summary>
        /// Closes a vote with its result, carries it out when passed, and sends the result line to the
        /// members (and to the one who left or was put out) but the caller, who gets it as the answer.
        /// </summary>
        static VoteResualtMessage Close(ServerState state, STask t, SVote v, VoteResualt result, bool force, long caller)
        {
            var hear = Members(t);
            v.Closed = true;
            bool pass = result == VoteResualt.Yes, cancels = false;
            if (pass && v.Kind != ETaskVoteType.CancelTask)
            {
                Remove(t, v.Target, v.Kind == ETaskVoteType.UserLeave ? t.Left : t.Kicked);
                cancels = t.Selected.Count == 0;
                if (cancels) End(state, t, ETaskState.RunningCanceled, ETaskFinishCode.CanceledByUserLeave);
            }
            if (pass && v.Kind == ETaskVoteType.CancelTask)
                End(state, t, ETaskState.RunningCanceled, ETaskFinishCode.CanceledByVote);
            var word = result == VoteResualt.Yes ? "通过" : result == VoteResualt.No ? "未通过" : "已撤回";
            VoteResualtMessage msg;
            if (v.Kind == ETaskVoteType.UserLeave)
                msg = new UserLeaveApplyResualtMessage { LeaveUser = v.Target, CauseTaskCancel = cancels, NotiMsg = "离开申请" + word };
            else if (v.Kind == ETaskVoteType.KickOutUser)
                msg = new KickUserApplyResualtMessage { KitoutUser = v.Target, CauseTaskCancel = cancels, NotiMsg = "请出申请" + word };
            else
                msg = new CancelApplyTaskResualtMessage { NotiMsg = "取消任务申请" + word };
            msg.VoteId = v.Id;
            msg.VoteResualt = result;
            msg.IsFroce = force;
            Line(t, 0, msg);
            foreach (var uid in hear.Where(u => u != caller))
                state.Push(uid, msg);
            return msg;
        }
    }
}
