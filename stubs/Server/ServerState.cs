// Stands in for the backend's storage and SMS gateway: users, sessions, relations, tasks, rooms, votes,
// pay orders and wallet records, all in memory. SMS codes are random, written to the log and used once.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Obvono.Enums;
using Obvono.Shared;
using Obvono.Shared.Core;
using Obvono.TransModel;

namespace Obvono.Server
{
    public class SUser
    {
        public long Id;
        public string Phone, Password, NickName, HeadImg, BackGround, Signature;
        public string HomeProvince, HomeCity, LiveProvince, LiveCity;
        public ESex Sex;
        public DateTime BirthDay, RegisterTime, LastFreshTime;
        public List<string> ImageWall = new List<string>();
        public Location2D Location;
        public HashSet<string> Devices = new HashSet<string>();
        public string InviteCode, InvitedBy;
        public int Balance, PresentBalance, Points;
        public ELocationVisible LocationVisible;
        public CertificateApplyRet Cert;
        public string PayPw;
        public bool NeedBalancePw;
        public PayType DefaultPayType = PayType.ObvoNo;
        public TaskRecSetting TaskRec = new TaskRecSetting
        {
            NearByRecConfig = new NearByRecConfig { Enabled = true },
            AttensionRecConfig = new AttensionRecConfig { Enabled = true }
        };
        public string WithdrawAccount, WithdrawAccountName;
        /// <summary>Users I follow / block, with the time the relation started.</summary>
        public Dictionary<long, DateTime> Attention = new Dictionary<long, DateTime>();
        public Dictionary<long, DateTime> Black = new Dictionary<long, DateTime>();
        public TaskPushSetting PushSetting = new TaskPushSetting { Enabled = true, ActiveTime = 3 };
        /// <summary>Last position and filters sent with FreshNearBy (people and tasks), for the Query calls.</summary>
        public Call LastPeopleQuery, LastTaskQuery, LastAttentionQuery;
        public List<AccountChangeRecord> Records = new List<AccountChangeRecord>();
        public List<(long From, string Reason)> Reports = new List<(long, string)>();

        public bool Certified { get { return Cert != null && !Cert.IsCertificating && Cert.CertifiError == null; } }
        public int Stars { get { return Math.Min(5, 1 + Points / 100); } }
    }

    public class STask
    {
        public string Id;
        public long MasterId;
        public HelpTaskAddInfo Info;
        public ETaskState State;
        public ETaskFinishCode FinishCode;
        public DateTime PublishTime, StartTime, LimitedTime, FinishTime, LastExtendTime;
        public int Hits, ExtendTimes;
        public bool Started;
        public string PayId;
        public List<long> Users = new List<long>();
        public List<long> Selected = new List<long>();
        public List<long> Left = new List<long>();
        public List<long> Kicked = new List<long>();
        public Dictionary<long, HashSet<long>> Praises = new Dictionary<long, HashSet<long>>();
        public List<UserSettleInfo> Settlement;
    }

    public class SVote
    {
        public string Id, TaskId, Reason;
        public ETaskVoteType Kind;
        public long Proposer, Target;
        public Dictionary<long, bool> Votes = new Dictionary<long, bool>();
        public bool Closed;
    }

    public class SOrder
    {
        public string PayId, TaskId;
        public long UserId;
        public int Amount;
        public PayType PayType;
        public bool Paid;
    }

    public class ServerState
    {
        /// <summary>Every handler runs under this lock.</summary>
        public readonly object Sync = new object();
        public readonly ILogger Log;
        public readonly Dictionary<long, SUser> Users = new Dictionary<long, SUser>();
        /// <summary>Live sessions: session id to user id.</summary>
        public readonly Dictionary<string, long> Sessions = new Dictionary<string, long>();
        /// <summary>Sessions ended by a login elsewhere (answered with LoginOnOther).</summary>
        public readonly HashSet<string> Replaced = new HashSet<string>();
        public readonly Dictionary<string, STask> Tasks = new Dictionary<string, STask>();
        public readonly Dictionary<string, SVote> Votes = new Dictionary<string, SVote>();
        public readonly Dictionary<string, SOrder> Orders = new Dictionary<string, SOrder>();
        /// <summary>Uploaded objects by key (bucket left out: the media hosts serve keys).</summary>
        public readonly Dictionary<string, byte[]> Objects = new Dictionary<string, byte[]>();
        /// <summary>STS credentials handed out, by AccessKeyId.</summary>
        public readonly Dictionary<string, Credentials> Credentials = new Dictionary<string, Credentials>();
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly Dictionary<string, string> lastCodes = new Dictionary<string, string>();
        readonly Random random = new Random();
        long nextUserId = 100000;
        long nextId = 1;

        /// <summary>Latest app version announced by Referee/GetReferee; null announces the caller's own.</summary>
        public int? LastVersion;
        public bool Compatible = true;
        /// <summary>Radius of "nearby" in km.</summary>
        public double NearbyKm = 50;
        /// <summary>Minutes a new room waits for helpers; also what ExtendRoomWaitTime adds.</summary>
        public int BiddingMinutes = 10;
        /// <summary>The push socket: sends a message to a user (sequenced, kept until confirmed).</summary>
        public PushHub Hub;

        public ServerState(ILogger log)
        {
            Log = log;
        }

        public string NewId(string prefix)
        {
            return prefix + (nextId++).ToString() + random.Next(1000, 9999).ToString();
        }

        public SUser AddUser(string phone, string password, string nickName, ESex sex = ESex.Male)
        {
            lock (Sync)
            {
                var u = new SUser
                {
                    Id = ++nextUserId, Phone = phone, Password = password, NickName = nickName, Sex = sex,
                    BirthDay = new DateTime(1990, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                    RegisterTime = DateTime.UtcNow, LastFreshTime = DateTime.UtcNow
                };
                u.InviteCode = "I" + u.Id;
                Users[u.Id] = u;
                return u;
            }
        }

        public SUser FindByPhone(string phone)
        {
            return Users.Values.FirstOrDefault(u => u.Phone == phone);
        }

        public SUser FindByLoginId(string loginId)
        {
            long id;
            return FindByPhone(loginId) ?? (long.TryParse(loginId, out id) && Users.ContainsKey(id) ? Users[id] : null);
        }

        // ---- SMS gateway ----
        public string SendCode(string purpose, string phone)
        {
            var code = random.Next(0, 1000000).ToString("D6");
            codes[purpose + ":" + phone] = code;
            lastCodes[phone] = code;
            Log.LogInformation("SMS to {Phone} ({Purpose}): {Code}", phone, purpose, code);
            return code;
        }

        /// <summary>The last code sent to a phone (what the SMS would have carried).</summary>
        public string LastSmsCode(string phone)
        {
            lock (Sync)
            {
                string c;
                return lastCodes.TryGetValue(phone ?? "", out c) ? c : null;
            }
        }

        public bool HasCode(string purpose, string phone)
        {
            return codes.ContainsKey(purpose + ":" + phone);
        }

        public bool CheckCode(string purpose, string phone, string code, bool use)
        {
            string c;
            if (string.IsNullOrEmpty(code) || !codes.TryGetValue(purpose + ":" + phone, out c) || c != code)
                return false;
            if (use)
                codes.Remove(purpose + ":" + phone);
            return true;
        }

        // ---- sessions ----
        public string NewSession(long userId)
        {
            foreach (var old in Sessions.Where(s => s.Value == userId).Select(s => s.Key).ToList())
            {
                Sessions.Remove(old);
                Replaced.Add(old);
            }
            var sid = Guid.NewGuid().ToString("N");
            Sessions[sid] = userId;
            return sid;
        }

        // ---- relations ----
        public ERelationShip Relation(SUser me, SUser other)
        {
            if (me == null || other == null) return ERelationShip.None;
            bool mine = me.Black.ContainsKey(other.Id), his = other.Black.ContainsKey(me.Id);
            if (mine && his) return ERelationShip.InEachOtherBlackList;
            if (mine) return ERelationShip.InMyBlackList;
            if (his) return ERelationShip.InHisBlackList;
            bool a = me.Attention.ContainsKey(other.Id), b = other.Attention.ContainsKey(me.Id);
            return a && b ? ERelationShip.Friend : a ? ERelationShip.Attention : b ? ERelationShip.BeAttention : ERelationShip.None;
        }

        public IEnumerable<SUser> Fans(SUser u)
        {
            return Users.Values.Where(o => o.Attention.ContainsKey(u.Id));
        }

        /// <summary>The user's position as shown to the viewer, null when hidden from them.</summary>
        public Location2D ShownLocation(SUser u, SUser viewer)
        {
            if (viewer != null && viewer.Id == u.Id) return u.Location;
            if (u.LocationVisible == ELocationVisible.HideAll) return null;
            if (u.LocationVisible == ELocationVisible.HidingToStranger && Relation(u, viewer) != ERelationShip.Friend) return null;
            return u.Location;
        }

        public T Show<T>(SUser u, SUser viewer, Location2D from) where T : NearyByUser, new()
        {
            var loc = ShownLocation(u, viewer);
            var n = new T
            {
                ObvoNoId = u.Id, NickName = u.NickName, Certificate = u.Certified, Sex = u.Sex, BirthDay = u.BirthDay,
                Location = loc, Stars = u.Stars, HeadImg = u.HeadImg, LiveProvince = u.LiveProvince, LiveCity = u.LiveCity,
                LastFreshTime = u.LastFreshTime, ImageWall = u.ImageWall.ToList(), BackGround = u.BackGround, Signature = u.Signature
            };
            n.Distance = loc == null || from == null ? -1 : GeoHelper.GetDistance(from, loc);
            n.DistanceStr = loc == null || from == null ? GeoHelper.GetDistanceStr(-1) : GeoHelper.GetDistanceStr(n.Distance);
            return n;
        }

        public LoginUser ShowLogin(SUser u)
        {
            var l = Show<LoginUser>(u, u, u.Location);
            l.BindPhone = u.Phone;
            l.IsCertificating = u.Cert != null && u.Cert.IsCertificating;
            l.CertifiErrorMsg = u.Cert == null ? null : u.Cert.CertifiError;
            return l;
        }

        // ---- wallet ----
        /// <summary>Changes a balance (cents; negative takes money) and writes the wallet record.</summary>
        public void Book(SUser u, int amount, AccountCType type, string des, PayType? payType = null)
        {
            u.Balance += amount;
            u.Records.Insert(0, new AccountChangeRecord
            {
                CType = type, Amount = amount, Amoount = amount, Des = des, CTime = DateTime.UtcNow,
                PayType = payType, State = 1, UserHeaderImg = u.HeadImg
            });
        }

        /// <summary>Gives a user money, as a system adjustment (for tests and tries).</summary>
        public void GiveBalance(long userId, int cents)
        {
            lock (Sync)
                Book(Users[userId], cents, AccountCType.SysAdjustment, "系统调整");
        }

        /// <summary>
        /// What the payment provider's notification does: the order is paid, so a top-up is booked
        /// and an unpaid task goes on line.
        /// </summary>
        public bool MarkPaid(string payId)
        {
            lock (Sync)
            {
                SOrder o;
                if (!Orders.TryGetValue(payId ?? "", out o) || o.Paid) return false;
                o.Paid = true;
                var u = Users[o.UserId];
                if (o.TaskId == null)
                {
                    Book(u, o.Amount, AccountCType.Recharge, "充值", o.PayType);
                    Push(u.Id, new Obvono.Shared.Messages.AccountChangeMessage { NotiMsg = "充值成功" });
                }
                else
                {
                    u.Records.Insert(0, new AccountChangeRecord { CType = AccountCType.PubTask, Amount = -o.Amount, Amoount = -o.Amount, Des = "发布任务", CTime = DateTime.UtcNow, PayType = o.PayType, State = 1, UserHeaderImg = u.HeadImg });
                    OnTaskPaid(Tasks[o.TaskId]);
                }
                return true;
            }
        }

        /// <summary>
        /// What the app hands the provider's SDK: Alipay's order string (out_trade_no is the pay id), or WeChat's
        /// PayReq fields as JSON (PrepayId is the pay id). The provider stand-ins report a payment by that id.
        /// </summary>
        public static string PayKey(SOrder o)
        {
            if (o.PayType == PayType.Weixin)
                return Newtonsoft.Json.JsonConvert.SerializeObject(new { AppId = "YOUR_WECHAT_APP_ID", PartnerId = "obvono", PrepayId = o.PayId, NonceStr = Guid.NewGuid().ToString("N"), TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), Sign = Guid.NewGuid().ToString("N") });
            return "out_trade_no=\"" + o.PayId + "\"&total_fee=\"" + (o.Amount / 100m).ToString("0.00") + "\"";
        }

        /// <summary>The real-name audit's answer to a pending application: passed when error is null.</summary>
        public void AuditCert(long userId, string error)
        {
            lock (Sync)
            {
                var u = Users[userId];
                u.Cert.IsCertificating = false;
                u.Cert.CertifiError = error;
                u.Cert.CertifiTime = DateTime.UtcNow;
                Push(userId, new Obvono.Shared.Messages.NameAuditMessage { NotiMsg = error == null ? "实名认证已通过" : "实名认证未通过:" + error });
            }
        }

        /// <summary>Set by the task part: closes rooms whose time ran out; run before each call.</summary>
        public Action Tick = () => { };

        /// <summary>Set by the task part: puts a paid task on line and pushes it.</summary>
        public Action<STask> OnTaskPaid = t => { };

        public void Push(long userId, Obvono.Messages.MessageBase msg)
        {
            if (Hub != null) Hub.Push(userId, msg);
        }
    }
}
