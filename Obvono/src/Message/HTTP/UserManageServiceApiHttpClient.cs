/*
 * Wraps each endpoint under Api/UserManage/ in one async method that packs its arguments into a
 * request body and returns the reply type named in its signature. Bodies come in two shapes: a
 * dictionary from NewPostDataDic filled by Add calls, or an anonymous object whose members mirror
 * the parameters; a few calls send only a path. Every call goes through the base class's
 * PostNoNeedLoginAsync or PostAsync, and only the first four PostNoNeedLoginAsync calls take a
 * CancellationToken. The constructor sets Host and no method here reads or changes it.
 * Registration, password reset and phone rebinding each span three methods: get a code, check it,
 * then act with it.
 */
using Obvono.Enums;
using Obvono.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Obvono.Core;
using System.Threading;

namespace Obvono.Message.HTTP
{
    //生成的协议接口类(所有协议中的类型将展开实现)
    public class UserManageServiceApiHttpClient : Obvono.HttpMessages.HttpClientProxyBase
    {
        //构造函数(请指定业务服务器地址参数)
        public UserManageServiceApiHttpClient(string host)
        {
            // Host is the only member this class assigns; no other code here reads or changes it,
            // so the server address is fixed once the client is built.
            Host = host;
        }

        //1
        public async Task<ProcessResult> GetRegistCode(string phoneNum, CancellationToken token)
        {
            // The body is the base helper's dictionary with one entry, the phone number under the
            // key phoneNum.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            // The caller's token is passed through, together with 20 as the last argument;
            // CheckRegistCode and GetLoginCode do the same, while Register and ReportUser pass 20
            // without a token.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/GetRegistCode", data, token, 20);
        }


        //2
        //成功:返回错误码("Retry"可重试), 失败:返回错误信息
        public async Task<ProcessResult<string>> CheckRegistCode(string phoneNum, string validateCode, CancellationToken token)
        {
            // Second sign-up step: the phone number that went to GetRegistCode is sent again with
            // the code the user entered.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            data.Add("validateCode", validateCode);
            // The string inside the reply is what the existing comment describes, so callers must
            // look at it even when the call succeeds.
            return await PostNoNeedLoginAsync<ProcessResult<string>>("Api/UserManage/CheckRegistCode", data, token, 20);
        }


        //3
        //成功:返回新用户ID, 失败:返回错误码
        public async Task<ProcessResult<long>> Register(Registration registration)
        {
            // Unlike its neighbours, the Registration object itself is the body and no token is
            // passed; on success the long in the reply is the new user's ID.
            return await PostNoNeedLoginAsync<ProcessResult<long>>("Api/UserManage/Register", registration, 20);
        }


        //4
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> GetLoginCode(string loginId, string pw, CancellationToken token)
        {
            // A single UTC timestamp is read and turned into text once; DateTime.ToString()
            // without a format follows the current culture, so the text differs from one locale to
            // another.
            var t = DateTime.UtcNow;
            string timeString = t.ToString();
            // The raw password never goes into the body; only EncodePw's output for this password
            // and this exact time text is sent.
            string securityPw = EncodePw(pw, timeString);
            // dateTime carries the same string that went into EncodePw, so the time text and the
            // encoded password always match within one request.
            var data = new
            {
                loginId = loginId,
                pw = securityPw,
                dateTime = timeString
            };
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/GetLoginCode", data, token, 20);
        }

        //5
        //成功:返回成功, 失败:返回错误信息
        public async Task<ProcessResult<UserDetailInfo>> GetUserDetailInfo(long userId)
        {
            // The member name userId becomes the only field of the body.
            var data = new
            {
                userId = userId
            };
            // PostAsync is called with just the path and the body, with no token and no third
            // argument, like every PostAsync call below.
            return await PostAsync<ProcessResult<UserDetailInfo>>("Api/UserManage/GetUserDetailInfo", data);
        }

        //6
        public async Task<ProcessResult> ModifyHeadImg(string headImg)
        {
            // Builds a one-entry dictionary keyed HeadImg, with a capital H, unlike the camel-case
            // keys elsewhere.
            var data = NewPostDataDic();
            data.Add("HeadImg", headImg);
            // Posts to the same ModifyUserInfo path as the next method, so changing the head image
            // is a one-field user-info update.
            return await PostAsync<ProcessResult>("Api/UserManage/ModifyUserInfo", data);
        }

        //7
        //该接口不返回详细信息，消息将通过UserInfoChange发送
        public async Task<ProcessResult> ModifyUserInfo(Dictionary<string, string> data)
        {
            // The caller's dictionary goes straight to PostAsync instead of one made by
            // NewPostDataDic; its keys and values are sent as given.
            return await PostAsync<ProcessResult>("Api/UserManage/ModifyUserInfo", data);
        }

        //8
        public async Task<ProcessResult<List<NearyByUser>>> FreshNearByUser(double lat, double lon, int xb, int sm, EFreshTime freshTime = EFreshTime.None)
        {
            // All five members are always present; when omitted, freshTime is sent as
            // EFreshTime.None, and xb and sm pass through unchanged.
            var data = new
            {
                lat = lat,
                lon = lon,
                xb = xb,
                sm = sm,
                freshTime = freshTime
            };
            // The reply is a list of NearyByUser, the same element type QueryNearByUser returns.
            return await PostAsync<ProcessResult<List<NearyByUser>>>("Api/UserManage/FreshNearByUser", data);
        }

        //9
        public async Task<ProcessResult<List<NearyByUser>>> QueryNearByUser()
        {
            // No body is sent; only the path is posted.
            return await PostAsync<ProcessResult<List<NearyByUser>>>("Api/UserManage/QueryNearByUser");
        }

        //10
        public async Task<ProcessResult> ReportUser(long beReportId, string reason)
        {
            // The body pairs the reported user's ID with the free-text reason.
            var data = new
            {
                beReportId = beReportId,
                reason = reason
            };
            // Goes through PostNoNeedLoginAsync with 20 but with no token, so this request has no
            // cancellation handle here.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/ReportUser", data, 20);
        }

        //11
        public async Task<ProcessResult<UserDetailInfo>> AttentionFor(long attentionFor)
        {
            // Following and unfollowing both use the member name attentionFor for the target
            // user's ID.
            var data = new
            {
                attentionFor = attentionFor
            };
            // The reply carries a UserDetailInfo, the same type that CancelAttention, PullBlack
            // and CancelPullBlack return.
            return await PostAsync<ProcessResult<UserDetailInfo>>("Api/UserManage/AttentionFor", data);
        }

        //12
        public async Task<ProcessResult<UserDetailInfo>> CancelAttention(long attentionFor)
        {
            // Same body shape as AttentionFor; only the endpoint path differs.
            var data = new
            {
                attentionFor = attentionFor
            };
            return await PostAsync<ProcessResult<UserDetailInfo>>("Api/UserManage/CancelAttention", data);
        }

        //13
        public async Task<ProcessResult<UserDetailInfo>> PullBlack(long userId)
        {
            // Blocking and unblocking use userId as the field name, not attentionFor.
            var data = new
            {
                userId = userId
            };
            // The reply type matches the follow calls above.
            return await PostAsync<ProcessResult<UserDetailInfo>>("Api/UserManage/PullBlack", data);
        }

        //14
        public async Task<ProcessResult<UserDetailInfo>> CancelPullBlack(long userId)
        {
            // Same body shape as PullBlack; only the path differs.
            var data = new
            {
                userId = userId
            };
            // Returns a UserDetailInfo, like the other relation-changing calls.
            return await PostAsync<ProcessResult<UserDetailInfo>>("Api/UserManage/CancelPullBlack", data);
        }

        //15
        public async Task<ProcessResult<IList<RelationInfo>>> GetRelationList(RelationOption option)
        {
            // The only field is the RelationOption value.
            var data = new
            {
                option = option
            };
            // The reply is an IList of RelationInfo, not the UserVersionData used by the next
            // three methods.
            return await PostAsync<ProcessResult<IList<RelationInfo>>>("Api/UserManage/GetRelationList", data);
        }

        //16
        public async Task<ProcessResult<IList<UserVersionData>>> GetRelationNewVersionList(RelationOption option, long lastVersion)
        {
            // Overload without location: only option and lastVersion go out, and lastVersion has
            // no default here.
            var data = new
            {
                option = option,
                lastVersion = lastVersion
            };
            // Posts to the same path as the overload below.
            return await PostAsync<ProcessResult<IList<UserVersionData>>>("Api/UserManage/GetRelationNewVersionList", data);
        }

        //17
        public async Task<ProcessResult<IList<UserVersionData>>> GetRelationNewVersionList(RelationOption option, double lat, double lon, long lastVersion = 0)
        {
            // Adds lat and lon to the body; (option, 5) binds to the two-parameter overload, while
            // (option, 30.5, 120.1) binds here and sends lastVersion 0.
            var data = new
            {
                lat = lat,
                lon = lon,
                option = option,
                lastVersion = lastVersion
            };
            // Same endpoint as the overload above; the body differs only by the two coordinates.
            return await PostAsync<ProcessResult<IList<UserVersionData>>>("Api/UserManage/GetRelationNewVersionList", data);
        }

        //18
        public async Task<ProcessResult<IList<UserVersionData>>> QueryRelationList(RelationOption option, double lat, double lon, string nickName = null, int pageSize = 0, int startPage = 0)
        {
            // Optional filters are always in the body even at their defaults, e.g. nickName null,
            // pageSize 0 and startPage 0 when the caller gives only option and coordinates.
            var data = new
            {
                option = option,
                lat = lat,
                lon = lon,
                nickName = nickName,
                pageSize = pageSize,
                startPage = startPage
            };
            // The reply has the same element type as GetRelationNewVersionList.
            return await PostAsync<ProcessResult<IList<UserVersionData>>>("Api/UserManage/QueryRelationList", data);
        }

        //19
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> CheckPassWord(string oldPw)
        {
            // The body holds only the password to check, as given.
            var data = new
            {
                oldPw = oldPw,
            };
            // Uses PostNoNeedLoginAsync with no token and no third argument, as do the reset and
            // rebind calls below.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/CheckPassWord", data);
        }

        //20
        //成功:ProcessResult, 失败:ProcessResult(FalureReason:UnRegister)
        public async Task<ProcessResult> GetResetPwCode(string phoneNum)
        {
            // First reset step: one phoneNum entry, the same dictionary shape as GetRegistCode.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/GetResetPwCode", data);
        }

        //21
        //成功:返回 返回成功, 失败:返回错误信息
        //此接口需要调用 GetResetPwCode 
        public async Task<ProcessResult<string>> CheckResetPwCode(string phoneNum, string validateCode)
        {
            // Second reset step sends the phone number again with the entered code.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            data.Add("validateCode", validateCode);
            // Like CheckRegistCode, the reply wraps a string.
            return await PostNoNeedLoginAsync<ProcessResult<string>>("Api/UserManage/CheckResetPwCode", data);
        }

        //22
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> ResetPassWord(string phoneNum, string newPw, string validateCode)
        {
            // Final reset step repeats phoneNum and validateCode from the check step, with newPw
            // added last.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            data.Add("validateCode", validateCode);
            data.Add("newPw", newPw);
            // The same three entries must agree with the earlier steps, because this call sends
            // the code again rather than relying on CheckResetPwCode.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/ResetPassWord", data);
        }

        //23
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> ModifyPassWord(string oldPw, string newPw)
        {
            // oldPw and newPw go in one anonymous body; note the parameter order is old then new.
            var data = new
            {
                oldPw = oldPw,
                newPw = newPw
            };
            // Posted through the login-free helper, as are CheckPassWord and the reset calls.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/ModifyPassWord", data);

        }

        //24
        //成功:ProcessResult, 失败:ProcessResult(FalureReason:UnRegister)
        public async Task<ProcessResult> GetReBindCode(string phoneNum)
        {
            // First rebind step, with the same body shape as GetResetPwCode.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/GetReBindCode", data);
        }

        //25
        //成功:返回 返回成功, 失败:返回错误信息
        //此接口需要调用 GetReBindCode 
        public async Task<ProcessResult<string>> CheckReBindCode(string phoneNum, string validateCode)
        {
            // Second rebind step sends the phone number with the entered code.
            var data = NewPostDataDic();
            data.Add("phoneNum", phoneNum);
            data.Add("validateCode", validateCode);
            // The reply wraps a string, as in the other code checks.
            return await PostNoNeedLoginAsync<ProcessResult<string>>("Api/UserManage/CheckReBindCode", data);
        }

        //26
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> ReBindPhone(string phoneNum, string oldPw, string validateCode)
        {
            // The final rebind step sends the phone number, the current password and the code
            // together in one body.
            var data = new
            {
                phoneNum = phoneNum,
                oldPw = oldPw,
                validateCode = validateCode
            };
            // No token is passed, so the call cannot be cancelled from here.
            return await PostNoNeedLoginAsync<ProcessResult>("Api/UserManage/ReBindPhone", data);
        }

        //27
        public async Task<ProcessResult<NearyByUser>> GetUserShowInfo()
        {
            // No body; the reply reuses the NearyByUser type from the nearby-user lists.
            return await PostAsync<ProcessResult<NearyByUser>>("Api/UserManage/GetUserShowInfo");
        }

        //28
        public async Task<ProcessResult<ELocationVisible>> GetLocationVisible()
        {
            // No body; the reply carries the current ELocationVisible value.
            return await PostAsync<ProcessResult<ELocationVisible>>("Api/UserManage/GetLocationVisible");
        }

        //29
        //成功:返回 返回成功, 失败:返回错误信息
        public async Task<ProcessResult> SetLocationVisible(ELocationVisible locationVisible)
        {
            // The single member is the enum value to store, the counterpart of GetLocationVisible.
            var data = new
            {
                locationVisible = locationVisible
            };
            // The reply holds no data beyond the ProcessResult outcome.
            return await PostAsync<ProcessResult>("Api/UserManage/SetLocationVisible", data);
            
        }

        //30
        public async Task<ProcessResult> NewIdCardApply(string certNum, string realName, string front)
        {
            // All three strings are forwarded unchanged; nothing here checks whether they are
            // empty.
            var data = new
            {
                certNum = certNum,
                realName = realName,
                front = front
            };
            // Plain ProcessResult; GetIdCardApplyInfo reads back the application.
            return await PostAsync<ProcessResult>("Api/UserManage/NewIdCardApply", data);
        }

        //31
        public async Task<ProcessResult<CertificateApplyRet>> GetIdCardApplyInfo()
        {
            // No body; the reply is a CertificateApplyRet.
            return await PostAsync<ProcessResult<CertificateApplyRet>>("Api/UserManage/GetIdCardApplyInfo");
        }

        //32
        //成功:ProcessResult, 失败:ProcessResult(Message)
        public async Task<ProcessResult> SetPayPw(string newPw, string oldPw)
        {
            // Parameter order here is new then old, the reverse of ModifyPassWord, so positional
            // callers must take care.
            var data = new
            {
                newPw = newPw,
                oldPw = oldPw
            };
            // The outcome is a plain ProcessResult, with any failure text in its Message as the
            // existing comment notes.
            return await PostAsync<ProcessResult>("Api/UserManage/SetPayPw", data);
        }

        //33
        public async Task<ProcessResult<CertificateApplyRet>> SetDefaultPayType(PayType payType)
        {
            // The body carries the PayType enum value alone.
            var data = new
            {
                payType = payType
            };
            // The reply type is CertificateApplyRet, the same as GetIdCardApplyInfo.
            return await PostAsync<ProcessResult<CertificateApplyRet>>("Api/UserManage/SetDefaultPayType", data);
        }


        //34
        public async Task<ProcessResult<CertificateApplyRet>> NeedBalancePw(bool need)
        {
            // The only field is the boolean flag.
            var data = new
            {
                need = need
            };
            // Like SetDefaultPayType, the reply is typed as CertificateApplyRet.
            return await PostAsync<ProcessResult<CertificateApplyRet>>("Api/UserManage/NeedBalancePw", data);
        }

        //35
        public async Task<ProcessResult<PersonalSetting>> GetPersonalSetting(bool need)
        {
            // Posts the path with no body.
            return await PostAsync<ProcessResult<PersonalSetting>>("Api/UserManage/GetPersonalSetting");
        }

        //36
        public async Task<ProcessResult<AccountChangeList>> GetAccountChangeInfo(EAccountChangeType chageType, int pageSize, int startPage)
        {
            // Member names follow the parameters as spelled, including chageType.
            var data = new
            {
                chageType= chageType,
                pageSize=pageSize,
                startPage= startPage
            };
            // The paging values pass through unchanged, and the reply is one AccountChangeList.
            return await PostAsync<ProcessResult<AccountChangeList>>("Api/UserManage/GetAccountChangeInfo", data);
        }

        //37
        public async Task<ProcessResult<UserWithdrawInfo>> GetUserWithdrawInfo()
        {
            // No body; the reply holds a UserWithdrawInfo.
            return await PostAsync<ProcessResult<UserWithdrawInfo>>("Api/UserManage/GetUserWithdrawInfo");
        }
        //38
        //成功:ProcessResult, 失败:ProcessResult(Message)
        public async Task<ProcessResult> ApplyBalanceWithdraw(int amount, string account , string accountName)
        {
            // amount is an int; all three values are sent as passed.
            var data = new
            {
                amount = amount,
                account = account,
                accountName = accountName
            };
            // The outcome is a plain ProcessResult, with failure text in Message.
            return await PostAsync<ProcessResult>("Api/UserManage/ApplyBalanceWithdraw", data);
        }

        //39
        public async Task<RecargeResult> AccountRecarge(int amount, PayType payType)
        {
            // amount and payType go out as passed.
            var data = new
            {
                amount = amount,
                payType = payType
            };
            // This is the only method whose reply type is RecargeResult rather than a
            // ProcessResult.
            return await PostAsync<RecargeResult>("Api/UserManage/AccountRecarge", data);
        }

        //40
        public async Task<ProcessResult<Reputation>> GetReputation()
        {
            // No body; the reply carries a Reputation.
            return await PostAsync<ProcessResult<Reputation>>("Api/UserManage/GetReputation");
        }

        //41
        public async Task<ProcessResult> SayHi(long toUser)
        {
            // The body is the target user's ID under toUser.
            var data = new
            {
                toUser = toUser
            };
            // Only a ProcessResult comes back.
            return await PostAsync<ProcessResult>("Api/UserManage/SayHi", data);
        }

        //42
        public async Task<ProcessResult<InviteInfo>> GetInviteInfo()
        {
            // No body; the reply is an InviteInfo.
            return await PostAsync<ProcessResult<InviteInfo>>("Api/UserManage/GetInviteInfo");
        }

        //43
        public async Task<ProcessResult<TaskRecSetting>> GetTaskRecSetting()
        {
            // No body; the reply is a TaskRecSetting.
            return await PostAsync<ProcessResult<TaskRecSetting>>("Api/UserManage/GetTaskRecSetting");
        }

        //44
        public async Task<ProcessResult> SetAttensionRecEnable(bool enable)
        {
            // Single boolean field named enable, the same name SetNearByRecEnable uses.
            var data = new
            {
                enable = enable
            };
            // The outcome is a plain ProcessResult.
            return await PostAsync<ProcessResult>("Api/UserManage/SetAttensionRecEnable", data);
        }

        //45
        public async Task<ProcessResult> SetNearByRecEnable(bool enable)
        {
            // Same body shape as SetAttensionRecEnable; only the path differs.
            var data = new
            {
                enable = enable
            };
            // Only the path tells this switch apart from the one above.
            return await PostAsync<ProcessResult>("Api/UserManage/SetNearByRecEnable", data);
        }

        //46
        public async Task<ProcessResult<InviteInfo>> SetNearRecSex(ESex sex)
        {
            // The ESex value is sent under the name sex.
            var data = new
            {
                sex = sex
            };
            // The reply is typed as InviteInfo, as in SetNearRecCert.
            return await PostAsync<ProcessResult<InviteInfo>>("Api/UserManage/SetNearRecSex", data);
        }

        //47
        public async Task<ProcessResult< InviteInfo>> SetNearRecCert(bool onlyCert)
        {
            // The only field is onlyCert.
            var data = new
            {
                onlyCert = onlyCert
            };
            // Shares SetNearRecSex's reply type.
            return await PostAsync<ProcessResult<InviteInfo>>("Api/UserManage/SetNearRecCert", data);
        }

        //48
        public async Task<ProcessResult> RefreshLocation(double lat, double lon)
        {
            // The body holds the two coordinates alone, unlike FreshNearByUser which adds filters.
            var data = new
            {
                lat = lat,
                lon = lon
            };
            // The reply is a plain ProcessResult with no user list.
            return await PostAsync<ProcessResult>("Api/UserManage/RefreshLocation", data);
        }
    }
}
