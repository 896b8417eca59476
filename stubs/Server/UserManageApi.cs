// Stands in for the backend's Api/UserManage/* endpoints (accounts, login and sessions, SMS codes, profile,
// relations, nearby people, settings, real-name verification, wallet), called by UserManageServiceApiHttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.AspNetCore.Builder;
using Obvono.Core;
using Obvono.Enums;
using Obvono.Shared;
using Obvono.Shared.Core;
using Obvono.Shared.Messages;
using Obvono.TransModel;
using static Obvono.Server.ServerHost;

namespace Obvono.Server
{
    public static class UserManageApi
    {
        const string P = "Api/UserManage/";

        public static void Map(WebApplication app, ServerState state)
        {
            // ---- login and session ----
            app.Api(state, P + "Login", false, c =>
            {
                var u = state.FindByLoginId(c.Str("loginId") ?? "");
                if (u == null || u.Password != c.Str("pw"))
                    return Fail("账号或密码错误");
                // A device the account never used needs the SMS code sent by GetLoginCode.
                if (u.Devices.Count > 0 && !u.Devices.Contains(c.Mid))
                {
                    var code = c.Str("validateCode");
                    if (!state.CheckCode("login", u.Phone, code, true))
                        return Fail(string.IsNullOrEmpty(code) ? "在新设备上登录,请输入短信验证码" : "验证码错误", ErrorCode.LoginRequireCode);
                }
                u.Devices.Add(c.Mid);
                u.LastFreshTime = DateTime.UtcNow;
                var user = state.ShowLogin(u);
                user.SessionId = state.NewSession(u.Id);
                return Ok(user);
            });
            app.Api(state, P + "GetLoginCode", false, c =>
            {
                var u = state.FindByLoginId(c.Str("loginId") ?? "");
                if (u == null || u.Password != c.Str("pw"))
                    return Fail("账号或密码错误");
                state.SendCode("login", u.Phone);
                return Ok();
            });
            app.Api(state, P + "LogOut", true, c =>
            {
                state.Sessions.Remove(c.Sid);
                return Ok();
            });

            // ---- sign up ----
            app.Api(state, P + "GetRegistCode", false, c =>
            {
                var phone = c.Str("phoneNum");
                if (!ValidateHelper.IsTelephone(phone)) return Fail("手机号码格式不正确");
                if (state.FindByPhone(phone) != null) return Fail("该手机号已被注册", ErrorCode.PhoneNumHasBeUsed);
                state.SendCode("regist", phone);
                return Ok();
            });
            app.Api(state, P + "CheckRegistCode", false, c => CheckCode(state, "regist", c));
            app.Api(state, P + "Register", false, c =>
            {
                var r = c.As<Registration>();
                if (r == null || !ValidateHelper.IsTelephone(r.PhoneNumber)) return Fail("手机号码格式不正确");
                if (state.FindByPhone(r.PhoneNumber) != null) return Fail("该手机号已被注册", ErrorCode.PhoneNumHasBeUsed);
                if (string.IsNullOrWhiteSpace(r.NickName) || string.IsNullOrEmpty(r.PassWord)) return Fail("请填写昵称和密码");
                if (!state.CheckCode("regist", r.PhoneNumber, r.ValidateCode, true)) return Fail("验证码错误");
                var u = state.AddUser(r.PhoneNumber, r.PassWord, r.NickName.Trim(), r.Sex);
                u.BirthDay = r.BirthDay;
                u.HeadImg = r.HeadImg;
                u.Location = r.Location;
                u.LiveProvince = r.Province;
                u.LiveCity = r.City;
                u.InvitedBy = string.IsNullOrEmpty(r.InviteCode) || r.InviteCode == "0" ? null : r.InviteCode;
                u.Devices.Add(c.Mid);
                return Ok(u.Id);
            });

            // ---- passwords and phone ----
            app.Api(state, P + "GetResetPwCode", false, c =>
            {
                var phone = c.Str("phoneNum");
                if (state.FindByPhone(phone) == null) return Fail("该手机号未注册");
                state.SendCode("resetpw", phone);
                return Ok();
            });
            app.Api(state, P + "CheckResetPwCode", false, c => CheckCode(state, "resetpw", c));
            app.Api(state, P + "ResetPassWord", false, c =>
            {
                var u = state.FindByPhone(c.Str("phoneNum"));
                if (u == null) return Fail("该手机号未注册");
                if (string.IsNullOrEmpty(c.Str("newPw"))) return Fail("请输入新密码");
                if (!state.CheckCode("resetpw", u.Phone, c.Str("validateCode"), true)) return Fail("验证码错误");
                u.Password = c.Str("newPw");
                return Ok();
            });
            app.Api(state, P + "CheckPassWord", true, c => c.User.Password == c.Str("oldPw") ? Ok() : Fail("密码错误"));
            app.Api(state, P + "ModifyPassWord", true, c =>
            {
                if (c.User.Password != c.Str("oldPw")) return Fail("原密码错误");
                if (string.IsNullOrEmpty(c.Str("newPw"))) return Fail("请输入新密码");
                c.User.Password = c.Str("newPw");
                return Ok();
            });
            app.Api(state, P + "GetReBindCode", false, c =>
            {
                var phone = c.Str("phoneNum");
                if (!ValidateHelper.IsTelephone(phone)) return Fail("手机号码格式不正确");
                if (state.FindByPhone(phone) != null) return Fail("该手机号已被注册", ErrorCode.PhoneNumHasBeUsed);
                state.SendCode("rebind", phone);
                return Ok();
            });
            app.Api(state, P + "CheckReBindCode", false, c => CheckCode(state, "rebind", c));
            app.Api(state, P + "ReBindPhone", true, c =>
            {
                var phone = c.Str("phoneNum");
                if (c.User.Password != c.Str("oldPw")) return Fail("密码错误");
                if (state.FindByPhone(phone) != null) return Fail("该手机号已被注册", ErrorCode.PhoneNumHasBeUsed);
                if (!state.CheckCode("rebind", phone, c.Str("validateCode"), true)) return Fail("验证码错误");
                c.User.Phone = phone;
                return Ok();
            });

            // ---- profile ----
            app.Api(state, P + "GetUserShowInfo", true, c => Ok(state.Show<NearyByUser>(c.User, c.User, c.User.Location)));
            app.Api(state, P + "GetUserDetailInfo", true, c =>
            {
                SUser u;
                if (!state.Users.TryGetValue(c.Long("userId"), out u)) return Fail("用户不存在");
                return Ok(Detail(state, u, c.User));
            });
            app.Api(state, P + "ModifyUserInfo", true, c =>
            {
                var u = c.User;
                foreach (var p in c.Body == null ? Enumerable.Empty<JProperty>() : c.Body.Properties())
                {
                    var v = p.Value.Type == JTokenType.Null ? null : p.Value.ToString();
                    switch (p.Name)
                    {
                        case UserInfoKey.NickName: if (string.IsNullOrWhiteSpace(v)) return Fail("昵称不能为空"); u.NickName = v; break;
                        case UserInfoKey.BirthDay: DateTime d; if (!DateTime.TryParse(v, out d)) return Fail("生日格式不正确"); u.BirthDay = d; break;
                        case UserInfoKey.HomeProvince: u.HomeProvince = v; break;
                        case UserInfoKey.HomeCity: u.HomeCity = v; break;
                        case UserInfoKey.LiveProvince: u.LiveProvince = v; break;
                        case UserInfoKey.LiveCity: u.LiveCity = v; break;
                        case UserInfoKey.HeadImg: u.HeadImg = v; break;
                        case UserInfoKey.ImageWall: u.ImageWall = string.IsNullOrEmpty(v) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(v); break;
                        case UserInfoKey.BackGround: u.BackGround = v; break;
                        case UserInfoKey.Signature: u.Signature = v; break;
                        case UserInfoKey.Sex: ESex sex; if (!Enum.TryParse(v, out sex)) return Fail("性别不正确"); u.Sex = sex; break;
                    }
                }
                return Ok();
            });
            app.Api(state, P + "RefreshLocation", true, c =>
            {
                c.User.Location = new Location2D(c.Double("lon"), c.Double("lat"));
                c.User.LastFreshTime = DateTime.UtcNow;
                return Ok();
            });
            app.Api(state, P + "GetLocationVisible", true, c => Ok(c.User.LocationVisible));
            app.Api(state, P + "SetLocationVisible", true, c =>
            {
                c.User.LocationVisible = (ELocationVisible)c.Int("locationVisible");
                return Ok();
            });

            // ---- nearby people ----
            app.Api(state, P + "FreshNearByUser", true, c =>
            {
                c.User.Location = new Location2D(c.Double("lon"), c.Double("lat"));
                c.User.LastFreshTime = DateTime.UtcNow;
                c.User.LastPeopleQuery = c;
                return Ok(Page(NearbyPeople(state, c.User, c), c));
            });
            app.Api(state, P + "QueryNearByUser", true, c => Ok(Page(NearbyPeople(state, c.User, c.User.LastPeopleQuery), c.User.LastPeopleQuery)));

            // ---- relations ----
            app.Api(state, P + "AttentionFor", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("attentionFor"), out o) || o.Id == c.User.Id) return Fail("用户不存在");
                if (o.Black.ContainsKey(c.User.Id)) return Fail("对方已将你拉黑");
                if (c.User.Black.ContainsKey(o.Id)) return Fail("请先将对方移出黑名单");
                if (!c.User.Attention.ContainsKey(o.Id))
                {
                    c.User.Attention[o.Id] = DateTime.UtcNow;
                    state.Push(o.Id, new AttentionMessage { FromUser = c.User.Id, NotiMsg = c.User.NickName + "关注了你" });
                }
                return Ok(Detail(state, o, c.User));
            });
            app.Api(state, P + "CancelAttention", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("attentionFor"), out o)) return Fail("用户不存在");
                c.User.Attention.Remove(o.Id);
                return Ok(Detail(state, o, c.User));
            });
            app.Api(state, P + "PullBlack", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("userId"), out o) || o.Id == c.User.Id) return Fail("用户不存在");
                c.User.Black[o.Id] = DateTime.UtcNow;
                c.User.Attention.Remove(o.Id);
                o.Attention.Remove(c.User.Id);
                return Ok(Detail(state, o, c.User));
            });
            app.Api(state, P + "CancelPullBlack", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("userId"), out o)) return Fail("用户不存在");
                c.User.Black.Remove(o.Id);
                return Ok(Detail(state, o, c.User));
            });
            app.Api(state, P + "ReportUser", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("beReportId"), out o)) return Fail("用户不存在");
                o.Reports.Add((c.User.Id, c.Str("reason")));
                return Ok();
            });
            app.Api(state, P + "GetRelationList", true, c =>
                Ok<IList<RelationInfo>>(Related(state, c.User, (RelationOption)c.Int("option"))
                    .Select(o => new RelationInfo { UserId = o.Id, RelationShip = state.Relation(c.User, o), RelationStart = Since(c.User, o) }).ToList()));
            app.Api(state, P + "GetRelationNewVersionList", true, c => Ok<IList<UserVersionData>>(Versions(state, c, Related(state, c.User, (RelationOption)c.Int("option")))));
            app.Api(state, P + "QueryRelationList", true, c =>
            {
                var nick = c.Str("nickName");
                var list = Related(state, c.User, (RelationOption)c.Int("option")).Where(o => string.IsNullOrEmpty(nick) || (o.NickName ?? "").Contains(nick));
                if (c.Int("pageSize") > 0) list = list.Skip(c.Int("pageSize") * c.Int("startPage")).Take(c.Int("pageSize"));
                return Ok<IList<UserVersionData>>(Versions(state, c, list));
            });
            app.Api(state, P + "SayHi", true, c =>
            {
                SUser o;
                if (!state.Users.TryGetValue(c.Long("toUser"), out o)) return Fail("用户不存在");
                if (o.Black.ContainsKey(c.User.Id)) return Fail("对方已将你拉黑");
                state.Push(o.Id, new HiMessage { FromUser = c.User.Id, Sex = c.User.Sex, NotiMsg = c.User.NickName + "向你打了个招呼" });
                return Ok();
            });

            // ---- real-name verification ----
            app.Api(state, P + "NewIdCardApply", true, c =>
            {
                if (string.IsNullOrWhiteSpace(c.Str("certNum")) || string.IsNullOrWhiteSpace(c.Str("realName")) || string.IsNullOrEmpty(c.Str("front")))
                    return Fail("请填写完整的认证信息");
                if (c.User.Certified) return Fail("已经通过认证");
                c.User.Cert = new CertificateApplyRet
                {
                    CertificateInfo = new CertificateInfo { CertNum = c.Str("certNum"), RealName = c.Str("realName"), Front = c.Str("front") },
                    IsCertificating = true,
                    CertifiTime = DateTime.UtcNow
                };
                return Ok();
            });
            app.Api(state, P + "GetIdCardApplyInfo", true, c => Ok(c.User.Cert));

            // ---- settings ----
            app.Api(state, P + "SetPayPw", true, c =>
            {
                if (c.User.PayPw != null && c.User.PayPw != c.Str("oldPw")) return Fail("原支付密码错误");
                if (string.IsNullOrEmpty(c.Str("newPw"))) return Fail("请输入支付密码");
                c.User.PayPw = c.Str("newPw");
                return Ok();
            });
            app.Api(state, P + "SetDefaultPayType", true, c =>
            {
                c.User.DefaultPayType = (PayType)c.Int("payType");
                return Ok();
            });
            app.Api(state, P + "NeedBalancePw", true, c =>
            {
                if (c.Bool("need") && c.User.PayPw == null) return Fail("请先设置支付密码");
                c.User.NeedBalancePw = c.Bool("need");
                return Ok();
            });
            app.Api(state, P + "GetPersonalSetting", true, c => Ok(new PersonalSetting { TaskPushSetting = c.User.PushSetting, TaskRecSetting = c.User.TaskRec }));
            app.Api(state, P + "GetTaskRecSetting", true, c => Ok(c.User.TaskRec));
            app.Api(state, P + "SetAttensionRecEnable", true, c => { c.User.TaskRec.AttensionRecConfig.Enabled = c.Bool("enable"); return Ok(); });
            app.Api(state, P + "SetNearByRecEnable", true, c => { c.User.TaskRec.NearByRecConfig.Enabled = c.Bool("enable"); return Ok(); });
            app.Api(state, P + "SetNearRecSex", true, c => { c.User.TaskRec.NearByRecConfig.Sex = (ESex)c.Int("sex"); return Ok(); });
            app.Api(state, P + "SetNearRecCert", true, c => { c.User.TaskRec.NearByRecConfig.OnlyCert = c.Bool("onlyCert"); return Ok(); });
            app.Api(state, P + "GetInviteInfo", true, c => Ok(new InviteInfo
            {
                InviteCode = c.User.InviteCode,
                Line1 = "邀请好友注册时填写你的邀请码",
                Line2 = "好友注册成功后你们都能得到奖励",
                Line3 = "邀请越多奖励越多",
                ShareTitle = c.User.NickName + "邀请你加入",
                ShareDes = "注册时填写邀请码 " + c.User.InviteCode
            }));
            app.Api(state, P + "GetReputation", true, c => Ok(new Reputation { Stars = c.User.Stars, Points = c.User.Points, PointsForUpgrade = c.User.Stars >= 5 ? 0 : 100 - c.User.Points % 100 }));

            // ---- wallet ----
            app.Api(state, P + "GetAccountChangeInfo", true, c =>
            {
                var type = (EAccountChangeType)c.Int("chageType");
                var records = c.User.Records.Where(r => type == EAccountChangeType.All || (type == EAccountChangeType.In ? r.Amount > 0 : r.Amount < 0));
                if (c.Int("pageSize") > 0) records = records.Skip(c.Int("pageSize") * c.Int("startPage")).Take(c.Int("pageSize"));
                return Ok(new AccountChangeList { Balance = c.User.Balance, PresentBalance = c.User.PresentBalance, Records = records.ToList() });
            });
            app.Api(state, P + "GetUserWithdrawInfo", true, c => Ok(WithdrawInfo(c.User)));
            app.Api(state, P + "ApplyBalanceWithdraw", true, c =>
            {
                var info = WithdrawInfo(c.User);
                int amount = c.Int("amount");
                string account = c.Str("account"), name = c.Str("accountName");
                if (string.IsNullOrWhiteSpace(account) || string.IsNullOrWhiteSpace(name)) return Fail("请填写提现账户");
                if (!info.CanModify && (account != info.Account || name != info.AccountName)) return Fail("提现账户不能修改");
                if (info.AvailableChance <= 0) return Fail("本月提现次数已用完");
                if (amount <= 0 || amount > c.User.Balance - c.User.PresentBalance) return Fail("可提现余额不足");
                c.User.WithdrawAccount = account;
                c.User.WithdrawAccountName = name;
                state.Book(c.User, -amount, AccountCType.GetCash, "提现到 " + account, PayType.Alipay);
                state.Push(c.User.Id, new AccountChangeMessage { Title = "提现", NotiMsg = "提现申请已提交,预计2小时内到账" });
                return Ok();
            });
            app.Api(state, P + "AccountRecarge", true, c =>
            {
                int amount = c.Int("amount");
                var payType = (PayType)c.Int("payType");
                if (amount <= 0) return Fail("请输入充值金额");
                if (payType != PayType.Alipay && payType != PayType.Weixin) return Fail("不支持的支付方式");
                var order = new SOrder { PayId = state.NewId("P"), UserId = c.User.Id, Amount = amount, PayType = payType };
                state.Orders[order.PayId] = order;
                return new RecargeResult { Successed = true, PayId = order.PayId, PayKey = ServerState.PayKey(order) };
            });
            // The payment provider's notification (sent by the Alipay / WeChat stand-ins once paid).
            app.Api(state, "Pay/Notify", false, c => state.MarkPaid(c.Str("payId")) ? Ok() : Fail("订单不存在或已支付"));
        }

        /// <summary>Checks an SMS code without using it up; a wrong code may be retried ("Retry").</summary>
        static ProcessResult CheckCode(ServerState state, string purpose, Call c)
        {
            var phone = c.Str("phoneNum");
            if (state.CheckCode(purpose, phone, c.Str("validateCode"), false)) return Ok("");
            if (!state.HasCode(purpose, phone)) return Fail("请先获取验证码");
            return new ProcessResult<string> { ErrorCode = ErrorCode.UntreatedError, ErrorMessage = "验证码错误", Data = "Retry" };
        }

        static UserWithdrawInfo WithdrawInfo(SUser u)
        {
            var month = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            return new UserWithdrawInfo
            {
                Account = u.WithdrawAccount, AccountName = u.WithdrawAccountName, CanModify = u.WithdrawAccount == null,
                AvailableChance = 3 - u.Records.Count(r => r.CType == AccountCType.GetCash && r.CTime >= month),
                Balance = u.Balance, PresentBalance = u.PresentBalance
            };
        }

        public static UserDetailInfo Detail(ServerState state, SUser u, SUser viewer)
        {
            var d = state.Show<UserDetailInfo>(u, viewer, viewer.Location);
            var tasks = state.Tasks.Values.Where(t => t.MasterId == u.Id && t.State != ETaskState.Paying).OrderByDescending(t => t.PublishTime).ToList();
            d.RegisterTime = u.RegisterTime;
            d.LiveProvince = u.LiveProvince;
            d.LiveCity = u.LiveCity;
            d.HomeProvince = u.HomeProvince;
            d.HomeCity = u.HomeCity;
            d.DynamicCount = tasks.Count;
            d.LatestHelpSegment = tasks.Take(10).SelectMany(t => t.Info.Description.Where(s => s.SegType == HelpSegment.Text).Take(1)).ToList();
            d.Fans = Math.Min(10000, state.Fans(u).Count());
            d.ConcernNum = u.Attention.Count;
            d.RelationShip = state.Relation(viewer, u);
            return d;
        }

        static List<NearyByUser> NearbyPeople(ServerState state, SUser me, Call q)
        {
            if (q == null) return new List<NearyByUser>();
            var from = new Location2D(q.Double("lon"), q.Double("lat"));
            int xb = q.Int("xb"), sm = q.Int("sm");
            var fresh = (EFreshTime)q.Int("freshTime");
            var window = fresh == EFreshTime.FiftenMin ? TimeSpan.FromMinutes(15) : fresh == EFreshTime.OneHour ? TimeSpan.FromHours(1)
                : fresh == EFreshTime.OneDay ? TimeSpan.FromDays(1) : fresh == EFreshTime.ThreeDay ? TimeSpan.FromDays(3) : TimeSpan.MaxValue;
            return state.Users.Values
                .Where(u => u.Id != me.Id && state.Relation(me, u) < ERelationShip.InMyBlackList && state.ShownLocation(u, me) != null)
                .Where(u => (xb == 0 || (int)u.Sex == xb) && (sm == 0 || u.Certified))
                .Where(u => window == TimeSpan.MaxValue || DateTime.UtcNow - u.LastFreshTime <= window)
                .Select(u => state.Show<NearyByUser>(u, me, from))
                .Where(n => n.Distance >= 0 && n.Distance <= state.NearbyKm)
                .OrderBy(n => n.Distance).ToList();
        }

        static IEnumerable<SUser> Related(ServerState state, SUser me, RelationOption option)
        {
            return state.Users.Values.Where(o =>
            {
                var r = state.Relation(me, o);
                return (option.Has(RelationOption.Attention) && me.Attention.ContainsKey(o.Id))
                    || (option.Has(RelationOption.BeAttention) && o.Attention.ContainsKey(me.Id))
                    || (option.Has(RelationOption.Friend) && r == ERelationShip.Friend)
                    || (option.Has(RelationOption.BlackList) && me.Black.ContainsKey(o.Id));
            }).OrderByDescending(o => Since(me, o)).ToList();
        }

        static DateTime Since(SUser me, SUser o)
        {
            DateTime t;
            if (me.Black.TryGetValue(o.Id, out t) || me.Attention.TryGetValue(o.Id, out t) || o.Attention.TryGetValue(me.Id, out t)) return t;
            return DateTime.MinValue;
        }

        static List<UserVersionData> Versions(ServerState state, Call c, IEnumerable<SUser> users)
        {
            var from = c.Body != null && c.Body["lat"] != null ? new Location2D(c.Double("lon"), c.Double("lat")) : c.User.Location;
            return users.Select(o => new UserVersionData { UserInfo = state.Show<NearyByUser>(o, c.User, from), RelationShip = state.Relation(c.User, o) }).ToList();
        }
    }
}
