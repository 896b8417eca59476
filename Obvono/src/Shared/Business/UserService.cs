/*
 * Gives the app its user-account operations: registration and login, nearby-people search, profile
 * detail, follow and block lists, wallet history, profile edits, password, real-name
 * certification, withdrawal, credit, invites and recommendation settings. Most methods call the
 * remote user-management API singleton and map its results into the app's display types. Where a
 * method caches, a load method reads the local user database under a fixed activity key, and a
 * matching refresh method fetches from the server and writes that key back. Query filters and
 * refresh times are per-user preferences scoped by the inherited XmUserId. Several methods finish
 * local cache and profile updates on a background task after they have already returned. In many
 * methods null means the remote call failed, while an empty list means the call succeeded with no
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Reflection;
using Obvono;
using Obvono.TransModel;
using Obvono.Shared.Core;
using Obvono.AndroidDriver;
using Obvono.Shared.Messages;
using Obvono.Core;
using Obvono.Core.Business;
using Obvono.HttpMessages;
using Obvono.Shared.LocalDb;
using Obvono.Shared.EntityModel;
using Obvono.Enums;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// Holds no fields of its own beyond constants. The user database (UserDb), the preference
    /// store (Peference) and the current user id (XmUserId) are inherited members that every cached
    /// or per-user step below relies on.
    /// </summary>
    public class UserService : BusinessBase
    {
        /// <summary>
        /// Passes the registration straight to the server and returns the server's result unchanged
        /// to the caller.
        /// </summary>
        public async Task<ProcessResult> Regist(Registration registration)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var result = await remote.Register(registration);

            // The new-registration flag is written only after a successful registration. It is
            // scoped by result.Data, the same scope argument that other preference calls fill with
            // the user id or 0.
            if (result.Successed)
            {
                ComponentManager.PreferenceProviderInstance().SaveBool("IsNewReg", true, result.Data);
            }

            return result;
        }

        /// <summary>
        /// Returns the server's login result as is. The only local side effect on success is to let
        /// the message client keep its connection open.
        /// </summary>
        public async Task<ProcessResult> Login(string loginid, string pwd, string validateCode, System.Threading.CancellationToken token)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.Login(loginid, pwd, validateCode, token);

            // A failed login leaves KeepConnection at whatever value it already had, so a previous
            // session's setting is not cleared here.
            if (ret.Successed)
            {
                XmMessageClient.Instance.KeepConnection = true;
            }

            return ret;
        }

        /// <summary>
        /// Like Login, but without credentials: it calls AfterLogin so an existing session can be
        /// resumed, and enables the message connection only on success.
        /// </summary>
        public async Task<ProcessResult> AutoLogin()
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.AfterLogin();
            if (ret.Successed)
            {
                XmMessageClient.Instance.KeepConnection = true;
            }
            return ret;
        }

        /// <summary>
        /// Returns void, so callers cannot await it or see whether the server logout worked. The
        /// message text is forwarded to the remote LogOut.
        /// </summary>
        public async void LoginOut( string msg = "", bool logoutServer = true)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            // LogOut is started without being awaited, so this method returns before the remote
            // call has finished.
            remote.LogOut(msg, true);
        }


        #region "find people near"

        /// <summary>
        /// Cache key shared by LoadFreshNearByWhenOpen, which reads it, and FreshNearBy, which
        /// writes it. Both must use the same key for the opening screen to show the last refresh.
        /// </summary>
        const string NearyByUserActivity = "NearyByUser";

        /// <summary>
        /// Returns only what the last successful FreshNearBy stored, with no network call, so the
        /// list can be shown at once while a refresh runs.
        /// </summary>
        public async Task<List<LNearByPeo>> LoadFreshNearByWhenOpen()
        {
            var db = this.UserDb;
            var cached = await db.GetActivityCache<List<LNearByPeo>>(NearyByUserActivity, 0);
            return cached;
        }

        /// <summary>
        /// Stores the three nearby-search filters as per-user integers. FreshNearBy reads these
        /// exact keys, so renaming one here without changing it there would make the search use a
        /// stale or default value.
        /// </summary>
        public void SetTaskQuery(int sex, int shiming, Obvono.Enums.EFreshTime freshTime)
        {
            Peference.SaveInt32("QueryNearPeopleSex", sex, this.XmUserId);
            Peference.SaveInt32("QueryNearPeopleShiming", shiming, this.XmUserId);
            // The enum is saved as its integer value. FreshNearBy casts it back to EFreshTime, so
            // enum values must stay numerically stable across app versions.
            Peference.SaveInt32("QueryNearPeopleTime", (int)freshTime, this.XmUserId);
        }

        /// <summary>
        /// Reads the sex filter saved by SetTaskQuery for the current user.
        /// </summary>
        public int GetQuerySex()
        {
            return Peference.GetInt32("QueryNearPeopleSex", this.XmUserId);
        }

        /// <summary>
        /// Reads the value saved under the "Shiming" key by SetTaskQuery. The method name differs
        /// from the key, but the key is what links it to FreshNearBy.
        /// </summary>
        public int GetQueryRealName()
        {
            return Peference.GetInt32("QueryNearPeopleShiming", this.XmUserId);
        }

        /// <summary>
        /// Returns the saved refresh-time filter as a raw integer, not as EFreshTime.
        /// </summary>
        public int GetQueryNearPeopleTime()
        {
            return Peference.GetInt32("QueryNearPeopleTime", this.XmUserId);
        }

        /// <summary>
        /// Queries the server for nearby users around the given location, using the filters saved
        /// by SetTaskQuery. Returns null if the call fails, an empty list if it succeeds with no
        /// users, and otherwise the mapped list.
        /// </summary>
        public async Task<List<LNearByPeo>> FreshNearBy(Location2D location)
        {
            List<LNearByPeo> result = new List<LNearByPeo>();
            // The filters are read from preferences on every call, so a SetTaskQuery made just
            // before a refresh takes effect at once.
            var sex = Peference.GetInt32("QueryNearPeopleSex", this.XmUserId);
            var shiming = Peference.GetInt32("QueryNearPeopleShiming", this.XmUserId);
            var freshTime = Peference.GetInt32("QueryNearPeopleTime", this.XmUserId);
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.FreshNearByUser(location.Latitude, location.Longitude, sex, shiming, (EFreshTime)freshTime);

            if (ret.Successed)
            {
                if (ret.Data != null && ret.Data.Count > 0)
                {
                    var nearByPers = ret.Data;
                    // Distance is measured from the caller-supplied location, not from the GPS
                    // provider, so the displayed distances match the position that was sent to the
                    // server.
                    result = nearByPers.Select(o => new LNearByPeo
                    {
                        ObvoNoId = o.ObvoNoId,
                        NickName = o.NickName,
                        Certificate = o.Certificate,
                        Sex = o.Sex,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        HeadImg = o.HeadImg,
                        Location = o.Location,
                        Distance = GeoHelper.GetDistanceStr( location, o.Location),
                        LastestTime = GeoHelper.GetOnlineTime( o.LastFreshTime),
                        Signature = o.Signature
                    }).ToList();
                }
                else
                {
                    // This branch also covers a null Data, so a successful call always produces a
                    // non-null list.
                    result = new List<LNearByPeo>(); ;
                }

                // Both timestamps are the current UTC time formatted as text in the current
                // culture. Anything that parses them back must use the same culture.
                Peference.SaveString("LastReflushNearPeoTime", Convert.ToString(DateTime.UtcNow), this.XmUserId);
                Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);

                // The cache is rewritten on every successful refresh, even with an empty list, so
                // the opening screen never shows users that a newer refresh no longer returned.
                this.UserDb.SaveActivityCache(NearyByUserActivity, result);
            }
            else
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Fetches the server's nearby list without sending a location or filters. Unlike
        /// FreshNearBy, it neither caches the result nor updates refresh times.
        /// </summary>
        public async Task<List<LNearByPeo>> QueryNearBy()
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            List<LNearByPeo> result = new List<LNearByPeo>();
            var ret = await remote.QueryNearByUser();

            if (ret.Successed)
            {
                if (ret.Data != null && ret.Data.Count > 0)
                {
                    // The GPS provider is asked for its last fix only when there are users to map.
                    // Each distance is measured from that fix, so it can differ from the position
                    // used by FreshNearBy.
                    var location = ComponentManager.CreateGpsProvier().GetLastLocation();
                    result = ret.Data.Select(o => new LNearByPeo
                    {
                        ObvoNoId = o.ObvoNoId,
                        NickName = o.NickName,
                        Certificate = o.Certificate,
                        Sex = o.Sex,
                        Age = DateTimeHelper.CalAge(o.BirthDay),
                        HeadImg = o.HeadImg,
                        Location = o.Location,
                        Signature = o.Signature,
                        Distance = GeoHelper.GetDistanceStr( location, o.Location),
                        LastestTime = GeoHelper.GetOnlineTime( o.LastFreshTime),
                    }).ToList();
                }
                else
                {
                    result = new List<LNearByPeo>();
                }
            }
            else
            {
                // Null tells the caller the request failed, as opposed to the empty list returned
                // when it succeeded with no users.
                return null;
            }
            return result;
        }

        #endregion

        #region People Detail

        /// <summary>
        /// Loads another user's profile, maps it to the detail view model, caches it, and refreshes
        /// any local task records for that user. Returns null if the call fails or returns no data.
        /// </summary>
        public async Task<LPeoDetail> GetUserFullInfo(long xmUserId)
        {
            LPeoDetail peodetail = new LPeoDetail();

            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.GetUserDetailInfo(xmUserId);

            // The last GPS fix is read before the success check because it is needed to compute
            // the distance once the profile arrives.
            var location = ComponentManager.CreateGpsProvier().GetLastLocation();

            if (ret.Successed && ret.Data != null)
            {
                peodetail.Age = DateTimeHelper.CalAge(ret.Data.BirthDay);
                peodetail.Certificate = ret.Data.Certificate;
                peodetail.ConcernNum = ret.Data.ConcernNum;
                peodetail.CoverImage = ret.Data.BackGround;
                peodetail.Credit = ret.Data.Stars;
                peodetail.Distance = GeoHelper.GetDistanceStr(location, ret.Data.Location);
                peodetail.DynamicCount = ret.Data.DynamicCount;
                peodetail.Fans = ret.Data.Fans;
                peodetail.HeadImg = ret.Data.HeadImg;
                peodetail.HomeCity = ret.Data.HomeCity;
                peodetail.HomeProvince = ret.Data.HomeProvince;
                // If the server sends no image wall, ImageWall keeps whatever default LPeoDetail
                // gives it.
                if (ret.Data.ImageWall != null)
                {
                    peodetail.ImageWall = ret.Data.ImageWall.ToList();
                }
                // The registration date becomes a short date string in the current culture, so it
                // is for display only.
                peodetail.RegisterTime = ret.Data.RegisterTime.ToShortDateString();
                peodetail.ObvoNoId = ret.Data.ObvoNoId;
                peodetail.LiveCity = ret.Data.LiveCity;
                peodetail.LiveProvince = ret.Data.LiveProvince;
                peodetail.Sex = ret.Data.Sex;
                peodetail.NickName = ret.Data.NickName;
                peodetail.LastestFreshTime = GeoHelper.GetOnlineTime(ret.Data.LastFreshTime);

                if (ret.Data.LatestHelpSegment != null)
                {
                    // Only the first help segment with SegType 1 supplies the text. Other segment
                    // types, and any later type-1 segments, are ignored.
                    var helpSeg = ret.Data.LatestHelpSegment.FirstOrDefault(d => d.SegType == 1);
                    if (helpSeg != null)
                    {
                        peodetail.LatestHelpSegmentText = helpSeg.Content;
                    }
                }
                peodetail.Signature = ret.Data.Signature;
                peodetail.RelationShip = ret.Data.RelationShip;

                peodetail.BornDate = ret.Data.BirthDay;

                // The cache is keyed by the ObvoNoId returned by the server, not by the xmUserId
                // argument.
                this.UserDb.SaveUserFullInfoCache( peodetail.ObvoNoId, peodetail);

                // This block runs on a background task, so the method returns the detail before
                // the local task records are updated. It waits on the database call synchronously
                // because the lambda is not async.
                Task.Run(() =>
                {
                    var user = this.UserDb.GetOneTaskUser( xmUserId).GetAwaiter().GetResult();
                    // Stored task records are updated only when this user already has one, and the
                    // AppUpdateCaches message is sent only then, so screens refresh just for users
                    // they already show.
                    if (user != null)
                    {
                        var newInfo = peodetail.ToNearyByUser(ret.Data.LastFreshTime);
                        this.UserDb.UpdateAllTaskUser( xmUserId, newInfo);

                        LocalMsgCenter.Instance.SendMsg(new LocalMessage((int)EMessageType.AppUpdateCaches, newInfo));
                    }
                });
            }
            else
            {
                return null;
            }

            return peodetail;
        }

        /// <summary>
        /// Follows the given user and returns the server status together with that user's updated
        /// profile. ResultPeoDetail is always non-null: on failure it stays an empty LPeoDetail,
        /// and callers must check Successed before using it.
        /// </summary>
        public async Task<LAttentionResult> AttentionForU(long attentionFor)
        {
            var location = ComponentManager.CreateGpsProvier().GetLastLocation();
            var data = new LAttentionResult();
            data.ResultPeoDetail = new LPeoDetail();

            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.AttentionFor(attentionFor);

            // The status fields are copied before the success check, so a failed call still gives
            // the caller its error code and message.
            data.Successed = ret.Successed;
            data.ErrorCode = ret.ErrorCode;
            data.ErrorMessage = ret.ErrorMessage;

            if (ret.Successed && ret.Data != null)
            {
                data.ResultPeoDetail.Age = DateTimeHelper.CalAge(ret.Data.BirthDay);
                data.ResultPeoDetail.Certificate = ret.Data.Certificate;
                data.ResultPeoDetail.ConcernNum = ret.Data.ConcernNum;
                data.ResultPeoDetail.CoverImage = ret.Data.BackGround;
                data.ResultPeoDetail.Credit = ret.Data.Stars;
                data.ResultPeoDetail.Distance = GeoHelper.GetDistanceStr( location, ret.Data.Location);
                data.ResultPeoDetail.DynamicCount = ret.Data.DynamicCount;
                data.ResultPeoDetail.Fans = ret.Data.Fans;
                data.ResultPeoDetail.HeadImg = ret.Data.HeadImg;
                data.ResultPeoDetail.HomeCity = ret.Data.HomeCity;
                data.ResultPeoDetail.HomeProvince = ret.Data.HomeProvince;
                if (ret.Data.ImageWall != null)
                {
                    data.ResultPeoDetail.ImageWall = ret.Data.ImageWall.ToList();
                }
                else
                {
                    // A missing image wall becomes an empty list here, so callers of this method
                    // can enumerate ImageWall without a null check.
                    data.ResultPeoDetail.ImageWall = new List<string>();
                }
                data.ResultPeoDetail.RegisterTime = ret.Data.RegisterTime.ToShortDateString();
                data.ResultPeoDetail.ObvoNoId = ret.Data.ObvoNoId;
                data.ResultPeoDetail.LiveCity = ret.Data.LiveCity;
                data.ResultPeoDetail.LiveProvince = ret.Data.LiveProvince;
                data.ResultPeoDetail.Sex = ret.Data.Sex;
                data.ResultPeoDetail.NickName = ret.Data.NickName;
                data.ResultPeoDetail.LastestFreshTime = GeoHelper.GetOnlineTime(ret.Data.LastFreshTime);
                if (ret.Data.LatestHelpSegment != null)
                {
                    var helpSeg = ret.Data.LatestHelpSegment.FirstOrDefault(d => d.SegType == 1);
                    if (helpSeg != null)
                    {
                        data.ResultPeoDetail.LatestHelpSegmentText = helpSeg.Content;
                    }
                }
                data.ResultPeoDetail.Signature = ret.Data.Signature;
                data.ResultPeoDetail.RelationShip = ret.Data.RelationShip;
            }


            return data;
        }

        /// <summary>
        /// Unfollows the given user and builds the same result shape as AttentionForU. Here,
        /// though, ImageWall is left at its default when the server sends none.
        /// </summary>
        public async Task<LAttentionResult> CancelAttentionU(long attentionFor)
        {
            var location = ComponentManager.CreateGpsProvier().GetLastLocation();
            var data = new LAttentionResult();
            data.ResultPeoDetail = new LPeoDetail();

            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.CancelAttention(attentionFor);

            data.Successed = ret.Successed;
            data.ErrorCode = ret.ErrorCode;
            data.ErrorMessage = ret.ErrorMessage;

            // Nothing is cached or broadcast after an unfollow. Only the returned detail reflects
            // the change.
            if (ret.Successed && ret.Data != null)
            {
                data.ResultPeoDetail.Age = DateTimeHelper.CalAge(ret.Data.BirthDay);
                data.ResultPeoDetail.Certificate = ret.Data.Certificate;
                data.ResultPeoDetail.ConcernNum = ret.Data.ConcernNum;
                data.ResultPeoDetail.CoverImage = ret.Data.BackGround;
                data.ResultPeoDetail.Credit = ret.Data.Stars;
                data.ResultPeoDetail.Distance = GeoHelper.GetDistanceStr( location, ret.Data.Location);
                data.ResultPeoDetail.DynamicCount = ret.Data.DynamicCount;
                data.ResultPeoDetail.Fans = ret.Data.Fans;
                data.ResultPeoDetail.HeadImg = ret.Data.HeadImg;
                data.ResultPeoDetail.HomeCity = ret.Data.HomeCity;
                data.ResultPeoDetail.HomeProvince = ret.Data.HomeProvince;
                if (ret.Data.ImageWall != null)
                {
                    data.ResultPeoDetail.ImageWall = ret.Data.ImageWall.ToList();
                }
                data.ResultPeoDetail.RegisterTime = ret.Data.RegisterTime.ToShortDateString();
                data.ResultPeoDetail.ObvoNoId = ret.Data.ObvoNoId;
                data.ResultPeoDetail.LiveCity = ret.Data.LiveCity;
                data.ResultPeoDetail.LiveProvince = ret.Data.LiveProvince;
                data.ResultPeoDetail.Sex = ret.Data.Sex;
                data.ResultPeoDetail.NickName = ret.Data.NickName;
                data.ResultPeoDetail.LastestFreshTime = GeoHelper.GetOnlineTime(ret.Data.LastFreshTime);
                if (ret.Data.LatestHelpSegment != null)
                {
                    var helpSeg = ret.Data.LatestHelpSegment.FirstOrDefault(d => d.SegType == 1);
                    if (helpSeg != null)
                    {
                        data.ResultPeoDetail.LatestHelpSegmentText = helpSeg.Content;
                    }
                }
                data.ResultPeoDetail.Signature = ret.Data.Signature;
                data.ResultPeoDetail.RelationShip = ret.Data.RelationShip;
            }
            return data;
        }

        /// <summary>
        /// Returns the raw server result for a follow, without the mapping that AttentionForU
        /// performs.
        /// </summary>
        public async Task<ProcessResult<UserDetailInfo>> AttentionFor(long attentionFor)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.AttentionFor(attentionFor);
            return ret;
        }

        /// <summary>
        /// Returns the raw server result for an unfollow, without the mapping that CancelAttentionU
        /// performs.
        /// </summary>
        public async Task<ProcessResult<UserDetailInfo>> CancelAttention(long attentionFor)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.CancelAttention(attentionFor);
            return ret;
        }

        /// <summary>
        /// Reduces the report result to its success flag, so the error code and message are not
        /// passed on.
        /// </summary>
        public async Task<bool> ReportUser(long reportId, string reason = "")
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.ReportUser(reportId, reason);

            return ret.Successed;
        }

        /// <summary>
        /// 拉黑
        /// </summary>
        public async Task<LPullBlack> PullBlack(long pullid)
        {
            // Copies only the status fields into LPullBlack, so the caller gets success, code and
            // message but no user data.
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.PullBlack(pullid);
            if (ret.Successed)
            {
                LPullBlack rst = new LPullBlack();
                rst.ErrorMessage = ret.ErrorMessage;
                rst.Successed = ret.Successed;
                rst.ErrorCode = ret.ErrorCode;
                return rst;
            }
            else
            {
                LPullBlack rst = new LPullBlack();
                rst.ErrorMessage = ret.ErrorMessage;
                rst.Successed = ret.Successed;
                rst.ErrorCode = ret.ErrorCode;
                return rst;
            }
        }

        /// <summary>
        /// 取消拉黑
        /// </summary>
        public async Task<bool> CancelPullBlack(long obvonoid)
        {
            // Reduces the server result to a plain success flag.
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.CancelPullBlack(obvonoid);
            if (ret.Successed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取黑名单
        /// </summary>
        public async Task<List<LBlack>> GetBlackList()
        {
            // Builds the block list by joining two server calls. The relation list supplies when
            // each block started, and the versioned list supplies each user's name and head image.
            var rst = new List<LBlack>();
            List<RelationInfo> infos = new List<RelationInfo>();
            List<UserVersionData> uvdata = new List<UserVersionData>();
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.GetRelationList(RelationOption.BlackList);
            // If this call fails, infos stays empty and the join below produces no entries, even
            // when the second call succeeds.
            if (ret.Successed)
            {
                infos = ret.Data.Select(o => new RelationInfo
                {
                    RelationStart = o.RelationStart,
                    UserId = o.UserId
                }).ToList();
            }
            // The 0 argument is passed as the version number to the versioned relation call.
            var retVersionData = await remote.GetRelationNewVersionList(RelationOption.BlackList, 0);
            if (retVersionData.Successed)
            {
                uvdata = retVersionData.Data.Select(o => new UserVersionData
                {
                    UserInfo = o.UserInfo,
                    RelationShip = o.RelationShip,
                }).ToList();
            }
            if (infos != null && uvdata != null)
            {
                // Nested-loop join on UserId equal to UserInfo.ObvoNoId, with cost proportional to
                // the product of the two list sizes. For example, infos holding user 5, and uvdata
                // holding users 5 and 7, gives one LBlack for user 5. Duplicate matches give
                // duplicate entries.
                for (int i = 0; i < infos.Count; i++)
                {
                    for (int j = 0; j < uvdata.Count; j++)
                    {
                        if (infos[i].UserId == uvdata[j].UserInfo.ObvoNoId)
                        {
                            // The block start time is turned into text with the default DateTime
                            // format of the current culture.
                            LBlack l = new LBlack(uvdata[j].UserInfo.ObvoNoId, uvdata[j].UserInfo.NickName, infos[i].RelationStart.ToString(), uvdata[j].UserInfo.HeadImg);
                            rst.Add(l);
                        }
                    }
                }
            }
            return rst;
        }
        #endregion

        #region "wallet"
        /// <summary>
        /// Reads the cached wallet page synchronously, blocking the calling thread until the
        /// database returns, so it suits an immediate first draw. With no cache, both balances come
        /// back as 0 and the list is empty.
        /// </summary>
        public List<LTransactionItem> LoadFristTransactionFromCache(out int amountRemain, out int giftamount)
        {
            var list = UserDb.GetActivityCache<AccountChangeList>("mywalletactivity", 0).GetAwaiter().GetResult();
            if (list != null)
            {
                amountRemain = list.Balance;
                giftamount = list.PresentBalance;
                // Amounts are formatted with ToMoneyStr, and record times are converted to local
                // time and rendered as strings for display.
                return list.Records.Select(o => new LTransactionItem { DealAmount = o.Amount.ToMoneyStr(), DealName = o.Des, DealTime = o.CTime.ToLocalTime().ToString(), DealIcon = o.UserHeaderImg,PayType= o.PayType,CType= o.CType }).ToList();
            }
            else
            {
                amountRemain = 0;
                giftamount = 0;
                return new List<LTransactionItem>();
            }
        }

        /// <summary>
        /// Fetches the first page (page index 0) of all account changes and blocks the calling
        /// thread until the server answers, because out parameters cannot be used in an async
        /// method.
        /// </summary>
        public List<LTransactionItem> LoadFirstTransaction(int pageSize, out int amountRemain, out int giftamount)
        {
            var ret = new List<LTransactionItem>();
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var result = remote.GetAccountChangeInfo(EAccountChangeType.All, pageSize, 0).GetAwaiter().GetResult();
            // Records must be non-null as well, otherwise the mapping below would fail. Any
            // missing piece is handled like a failed call, with zero balances and an empty list.
            if (result.Successed && result.Data != null && result.Data.Records != null)
            {
                amountRemain = result.Data.Balance;
                giftamount = result.Data.PresentBalance;
                ret = result.Data.Records.Select(o => new LTransactionItem { DealAmount = o.Amount.ToMoneyStr(), DealName = o.Des, DealTime = o.CTime.ToLocalTime().ToString(), DealIcon = o.UserHeaderImg,PayType= o.PayType,CType= o.CType }).ToList();
                // The raw server page is cached on a background task for
                // LoadFristTransactionFromCache, so a very early cache read may still see the
                // older page.
                Task.Run(() => { this.UserDb.SaveActivityCache("mywalletactivity", result.Data); });
            }
            else
            {
                amountRemain = 0;
                giftamount = 0;
            }
            return ret;
        }

        /// <summary>
        /// Fetches the given page and blocks the calling thread until the server answers. Unlike
        /// LoadFirstTransaction, it returns null rather than an empty list when the call fails.
        /// </summary>
        public List<LTransactionItem> LoadNextPageTransaction(int pageSize, int pageIndex)
        {
            List<LTransactionItem> ret = null;
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var result = remote.GetAccountChangeInfo(EAccountChangeType.All, pageSize, pageIndex).GetAwaiter().GetResult();
            if (result.Successed && result.Data != null && result.Data.Records != null)
            {
                ret = result.Data.Records.Select(o => new LTransactionItem { DealAmount = o.Amoount.ToMoneyStr(), DealName = o.Des, DealTime = o.CTime.ToLocalTime().ToString(), DealIcon = o.UserHeaderImg,PayType= o.PayType,CType= o.CType }).ToList();
                // This writes under the same key as the first page, so the cache holds whichever
                // page was fetched last.
                Task.Run(() => { this.UserDb.SaveActivityCache("mywalletactivity", result.Data); });
            }
            return ret;
        }
        #endregion

        #region "friend,attention"

        /// <summary>
        /// Cache keys for the friend, following and fan lists. Each is read by its LoadXWhenOpen
        /// method and written by its FreshX method.
        /// </summary>
        const string FriendUserActivity = "FriendUserActivity";

        const string AttentionUserActivity = "AttentionUserActivity";

        const string FansUserActivity = "FansUserActivity";

        /// <summary>
        /// Returns the last cached friend list without a network call.
        /// </summary>
        public async Task<List<LAttention>> LoadFriendWhenOpen()
        {
            var db = this.UserDb;
            var cached = await db.GetActivityCache<List<LAttention>>(FriendUserActivity, 0);
            return cached;
        }

        /// <summary>
        /// Fetches friends around the given location and maps them for display. Returns null if the
        /// call fails, which separates failure from an empty friend list.
        /// </summary>
        public async Task<List<LAttention>> FreshFriend(Location2D location)
        {
            List<LAttention> result = null;
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            // RelationOption.Friend selects the friend relation. The location is sent so the
            // server can work with the caller's current position, and 0 is the version argument.
            var ret = await remote.GetRelationNewVersionList(RelationOption.Friend, location.Latitude, location.Longitude, 0);
            if (ret.Successed)
            {
                if (ret.Data != null && ret.Data.Count > 0)
                {
                    var uvdata = ret.Data;
                    result = uvdata.Select(o => new LAttention
                    {
                        ObvoNoId = o.UserInfo.ObvoNoId,
                        NickName = o.UserInfo.NickName,
                        Sex = o.UserInfo.Sex,
                        Age = DateTimeHelper.CalAge(o.UserInfo.BirthDay),
                        HeadImg = o.UserInfo.HeadImg,
                        Distance = GeoHelper.GetDistanceStr( location, o.UserInfo.Location),
                        LastestTime = GeoHelper.GetOnlineTime( o.UserInfo.LastFreshTime),
                        Signature = o.UserInfo.Signature,
                    }).ToList();
                    // The cache is written only when at least one friend is returned. An empty
                    // reply leaves the previously cached list in place.
                    UserDb.SaveActivityCache(FriendUserActivity, result);
                }
                else
                {
                    result = new List<LAttention>();
                }
                // Refresh times are recorded after every successful call, even an empty one, in
                // current-culture UTC text.
                Peference.SaveString("LastReflushFriendTime", Convert.ToString(DateTime.UtcNow), this.XmUserId);
                Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
            }
            return result;
        }
        public async Task<List<LAttention>> FriendPaged(int pageIndex)
        {
            return null;
        }

        public async Task<List<LAttention>> SearchFriend(string keyword)
        {
            return null;
        }

        /// <summary>
        /// Returns the last cached following list without a network call.
        /// </summary>
        public async Task<List<LAttention>> LoadAttentionWhenOpen()
        {
            var db = this.UserDb;
            var cached = await db.GetActivityCache<List<LAttention>>(AttentionUserActivity, 0);
            return cached;
        }

        /// <summary>
        /// Same flow as FreshFriend, but with RelationOption.Attention and its own cache key and
        /// refresh-time key.
        /// </summary>
        public async Task<List<LAttention>> FreshAttention(Location2D location)
        {
            List<LAttention> result = null;
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.GetRelationNewVersionList(RelationOption.Attention, location.Latitude, location.Longitude, 0);
            if (ret.Successed)
            {
                if (ret.Data != null && ret.Data.Count > 0)
                {
                    var uvdata = ret.Data;
                    result = uvdata.Select(o => new LAttention
                    {
                        ObvoNoId = o.UserInfo.ObvoNoId,
                        NickName = o.UserInfo.NickName,
                        Sex = o.UserInfo.Sex,
                        Age = DateTimeHelper.CalAge(o.UserInfo.BirthDay),
                        HeadImg = o.UserInfo.HeadImg,
                        Distance = GeoHelper.GetDistanceStr( location, o.UserInfo.Location),
                        LastestTime = GeoHelper.GetOnlineTime( o.UserInfo.LastFreshTime),
                        Signature = o.UserInfo.Signature,
                    }).ToList();
                    // Written only when the list is non-empty, as with the friend cache.
                    UserDb.SaveActivityCache(AttentionUserActivity, result);
                }
                else
                {
                    result = new List<LAttention>();
                }
                Peference.SaveString("LastReflushAttentionTime", Convert.ToString(DateTime.UtcNow), this.XmUserId);
                Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
            }
            return result;
        }

        public async Task<List<LAttention>> AttentionPaged(int pageIndex)
        {
            return null;
        }

        public async Task<List<LAttention>> SearchAttention(string keyword)
        {
            return null;
        }

        /// <summary>
        /// Returns the last cached fan list without a network call.
        /// </summary>
        public async Task<List<LAttention>> LoadFansWhenOpen()
        {
            var db = this.UserDb;
            var cached = await db.GetActivityCache<List<LAttention>>(FansUserActivity, 0);
            return cached;
        }

        /// <summary>
        /// Same flow as FreshFriend, using RelationOption.BeAttention for users who follow the
        /// current user. A successful refresh also resets the unread follow counter.
        /// </summary>
        public async Task<List<LAttention>> FreshFans(Location2D location)
        {
            List<LAttention> result = null;
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
            var ret = await remote.GetRelationNewVersionList(RelationOption.BeAttention, location.Latitude, location.Longitude, 0);
            if (ret.Successed)
            {
                if (ret.Data != null && ret.Data.Count > 0)
                {
                    var uvdata = ret.Data;
                    result = uvdata.Select(o => new LAttention
                    {
                        ObvoNoId = o.UserInfo.ObvoNoId,
                        NickName = o.UserInfo.NickName,
                        Sex = o.UserInfo.Sex,
                        Age = DateTimeHelper.CalAge(o.UserInfo.BirthDay),
                        HeadImg = o.UserInfo.HeadImg,
                        Distance = GeoHelper.GetDistanceStr( location, o.UserInfo.Location),
                        LastestTime = GeoHelper.GetOnlineTime( o.UserInfo.LastFreshTime),
                        Signature = o.UserInfo.Signature,
                    }).ToList();
                    UserDb.SaveActivityCache(FansUserActivity, result);
                }
                else
                {
                    result = new List<LAttention>();
                }
                Peference.SaveString("LastReflushFansTime", Convert.ToString(DateTime.UtcNow), this.XmUserId);
                Peference.SaveString("LastReportLocationTime", DateTime.UtcNow.ToString(), this.XmUserId);
                // Clearing the counter runs on a background task, so the refreshed list is
                // returned without waiting for the counter update or its message.
                System.Threading.Tasks.Task.Run(() => { this.ClearAttentionMsgCount(); });
            }
            return result;
        }

        public async Task<List<LAttention>> FansPaged(int pageIndex)
        {
            return null;
        }

        public async Task<List<LAttention>> SearchFans(string keyword)
        {
            return null;
        }

        /// <summary>
        /// Brings the per-user unread follow count back to zero by adding its negative through the
        /// locked update. For example, a stored 3 is updated by -3 to 0. Nothing happens when the
        /// count is 0 or below, so no change message is sent then.
        /// </summary>
        private void ClearAttentionMsgCount()
        {
            var cacheCount = ComponentManager.PreferenceProviderInstance().GetInt32("AttetionMsgCount", this.XmUserId);
            if (cacheCount > 0)
            {
                ComponentManager.PreferenceProviderInstance().UpdateInt32WidthLock("AttetionMsgCount", -cacheCount, this.XmUserId);
                var msg = new Obvono.Shared.Messages.OtherOnReadMsgChanged(1);
                // OtherOnReadMsgChanged is constructed with 1, and the two null arguments are
                // passed through to SendMsg.
                Obvono.Shared.Messages.LocalMsgCenter.Instance.SendMsg(msg, null, null);
            }
        }

        #endregion

        #region "edit user info"

        #region "更改头像"

        /// <summary>
        /// Changes the head image on the server, then updates the locally saved own profile
        /// synchronously and the current user's task records on a background task. Returns whether
        /// the server accepted the change.
        /// </summary>
        public async Task<bool> ModifyUserHeader(string headUrl)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.ModifyHeadImg(headUrl);

            if (ret.Successed)
            {
                // The saved own profile is updated before returning, so screens that read it right
                // after this call already see the new image.
                var currLoginUser = AppConfigConsts.GetMyInfo();
                currLoginUser.HeadImg = headUrl;
                AppConfigConsts.SaveMyInfo(currLoginUser);

                // Task records are updated only if the current user already has one. The update
                // message is sent only in that case.
                Task.Run(() =>
                {
                    var user = this.UserDb.GetOneTaskUser(this.XmUserId).GetAwaiter().GetResult();
                    if (user != null)
                    {
                        user.HeadImg = headUrl;
                        this.UserDb.UpdateAllTaskUser(this.XmUserId, user);
                        LocalMsgCenter.Instance.SendMsg(new LocalMessage((int)EMessageType.AppUpdateCaches, user));
                    }
                });

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Sends a dictionary of field name to new text value to the server. On success it applies
        /// the same changes to the locally saved profile and the task records on a background task.
        /// </summary>
        public async Task<bool> ModifyUserInfo(System.Collections.Generic.Dictionary<string, string> changeDatas)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            // A null dictionary counts as success with no server call, so callers cannot tell it
            // apart from a real update.
            if (changeDatas == null) return true;

            var ret = await remote.ModifyUserInfo(changeDatas);

            if (ret.Successed)
            {
                // The method returns true before this task runs, so the local profile may still
                // hold the old values for a short time after the call.
                Task.Run(() =>
                {
                    var currLoginUser = AppConfigConsts.GetMyInfo();
                    this.AutoChangeProper(currLoginUser, changeDatas);
                    AppConfigConsts.SaveMyInfo(currLoginUser);

                    this.UserDb.UpdateAllTaskUser(this.XmUserId, currLoginUser);

                    LocalMsgCenter.Instance.SendMsg(new LocalMessage((int) EMessageType.AppUpdateCaches, currLoginUser));

                });
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies dictionary values onto writable public properties of the object's runtime type
        /// whose names match the keys exactly, case included. For example, {"HeadImg": "a.png",
        /// "headimg": "b.png"} sets HeadImg to "a.png" and ignores the second key.
        /// </summary>
        private void AutoChangeProper(NearyByUser user, System.Collections.Generic.Dictionary<string, string> changeDatas)
        {
            var tpy = user.GetType();
            var ps = tpy.GetProperties().ToList();

            foreach (var key in changeDatas.Keys)
            {
                var targetProper = ps.FirstOrDefault(o => o.CanWrite && o.Name == key);

                if (targetProper != null)
                {
                    // Only string and DateTime properties are set. Keys that name properties of
                    // other types, or no property at all, are skipped without error.
                    if (targetProper.PropertyType == typeof(string))
                    {
                        targetProper.SetValue(user, changeDatas[key]);
                    }
                    else if (targetProper.PropertyType == typeof(DateTime))
                    {
                        // Convert.ToDateTime parses with the current culture and throws
                        // FormatException on text it cannot read, which would end the background
                        // task started by ModifyUserInfo.
                        targetProper.SetValue(user, Convert.ToDateTime(changeDatas[key]));
                    }
                }
            }
        }
        #endregion

        #region "change password & problem"

        /// <summary>
        /// Passes the current password to the server for checking and returns its result unchanged.
        /// </summary>
        public async Task<ProcessResult> CheckPassword(string oldPwd)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.CheckPassWord( oldPwd);

            return ret;
        }

        /// <summary>
        /// Changes the password on the server. On success it rewrites the stored last-login record,
        /// scoped by 0, so that record matches the new password.
        /// </summary>
        public async Task<ProcessResult> SetNewPassword(string oldPwd, string newPwd)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.ModifyPassWord( oldPwd, newPwd);

            if (ret.Successed)
            {
                var loginInfo = ComponentManager.PreferenceProviderInstance().GetString("LastLoginInfo", 0).ToObject<LoginInfo>(true);
                // A fresh key, the current UTC time as text, is generated and stored next to the
                // password encoded with it. The key and the encoded value must always be saved
                // together.
                var keyInfo = DateTime.UtcNow.ToString();
                loginInfo.Key = keyInfo;
                loginInfo.Sha1Pw = HttpClientProxyBase.EncodePw(newPwd, keyInfo);
                ComponentManager.PreferenceProviderInstance().SaveString("LastLoginInfo", loginInfo.ToJson(), 0);
            }

            return ret;
        }

        #endregion

        #region "change LocationVisible"

        /// <summary>
        /// Sends the location-visibility setting and reduces the result to its success flag.
        /// </summary>
        public async Task<bool> SetLocationVisible(Obvono.Enums.ELocationVisible visible)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.SetLocationVisible(visible);

            return ret.Successed;
        }

        /// <summary>
        /// Returns the server's Data without checking Successed, so on a failed call the caller
        /// gets whatever Data holds.
        /// </summary>
        public async Task<Obvono.Enums.ELocationVisible> GetLocationVisisble()
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.GetLocationVisible();

            return ret.Data;
        }
        #endregion

        #region "certificate"

        /// <summary>
        /// Submits a real-name application. The remote call takes number before name, the reverse
        /// of this method's parameter order.
        /// </summary>
        public async Task<ProcessResult> SaveIdCardInfo( string name, string number, string photo)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.NewIdCardApply( number, name, photo);

            // After a successful submit, the local profile is marked as under review and any
            // earlier error text is cleared, so screens show the pending state before the server
            // is asked again.
            if (ret.Successed)
            {
                var currLoginUser = AppConfigConsts.GetMyInfo();
                currLoginUser.IsCertificating = true;
                currLoginUser.CertifiErrorMsg = "";
                AppConfigConsts.SaveMyInfo(currLoginUser);
            }

            return ret;
        }

        /// <summary>
        /// Returns the cached certification result if one exists. Otherwise it asks the server,
        /// updates the local profile's certification flags, and caches the result only when the
        /// user ends up certified.
        /// </summary>
        public async Task<CertificateApplyRet> GetMyCertificateInfo()
        {
            var cached = await this.UserDb.GetActivityCache<CertificateApplyRet>("verified_realname", 0);
            CertificateApplyRet rst = cached;

            if (rst == null)
            {
                var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;
                var ret = await remote.GetIdCardApplyInfo();

                if (ret.Successed)
                {
                    var currLoginUser = AppConfigConsts.GetMyInfo();
                    if (ret.Data != null)
                    {
                        currLoginUser.IsCertificating = ret.Data.IsCertificating;
                        currLoginUser.CertifiErrorMsg = ret.Data.CertifiError;
                        // Certified means not under review and no error at all. For example,
                        // IsCertificating false and CertifiError null gives true, while
                        // CertifiError "" gives false because only null counts as no error.
                        currLoginUser.Certificate = !currLoginUser.IsCertificating && currLoginUser.CertifiErrorMsg == null;
                        AppConfigConsts.SaveMyInfo(currLoginUser);
                        // Pending or rejected results are not cached, so each later call asks the
                        // server again until certification succeeds. After that, the cache answers
                        // without a network call.
                        if (currLoginUser.Certificate)
                        {
                            this.UserDb.SaveActivityCache("verified_realname", ret.Data);
                        }
                    }

                    // On success, the raw Data is returned even when it is null.
                    rst = ret.Data;
                }
                else
                {
                    rst = null;
                }
            }

            return rst;
        }
        #endregion

        #region "充值&提现"

        /// <summary>
        /// Returns the server's withdrawal details, or null if the call fails.
        /// </summary>
        public async Task<UserWithdrawInfo> GetUserWithdrawInfo()
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.GetUserWithdrawInfo();

            if (ret.Successed)
            {
                return ret.Data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Submits a withdrawal request. The remote call takes amount, account and name in that
        /// order, unlike this method's parameters.
        /// </summary>
        public async Task<ProcessResult> SubmitUserWithdraw(string account, string name, int amount)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.ApplyBalanceWithdraw( amount, account, name);

            return ret;
        }

        /// <summary>
        /// Starts a recharge for the given amount and payment type, and returns the server's
        /// RecargeResult as is.
        /// </summary>
        public async Task<RecargeResult> SubmitRecharge(Obvono.Enums.PayType payType, int amount)
        {
            var remote = HttpRemote.WebServiceManager.Instance.UserManageServiceApi;

            var ret = await remote.AccountRecarge( amount, payType);

            return ret;
        }
        #endregion



        #region "Credit"

        /// <summary>
        /// Reads the credit record that GetCreditInfo caches, without a network call.
        /// </summary>
        public async Task<Reputation> GetCreditInfoFromCache()
        {
            var ret = await this.UserDb.GetActivityCache<Reputation>("personalcreditActivity", 0);
            return ret;
        }

        /// <summary>
        /// Fetches the credit record. When data arrives, it updates the saved profile's stars and
        /// the cache on a background task. Returns null only when the call fails.
        /// </summary>
        public async Task<Reputation> GetCreditInfo()
        {
            var rst = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.GetReputation();
            if (rst.Successed)
            {
                if (rst.Data != null)
                {
                    Task.Run(() =>
                    {
                        var currLoginUser = AppConfigConsts.GetMyInfo();
                        currLoginUser.Stars = rst.Data.Stars;
                        AppConfigConsts.SaveMyInfo(currLoginUser);
                        this.UserDb.SaveActivityCache("personalcreditActivity", rst.Data);
                    });
                }
                // A successful call with no data returns null here as well, and the background
                // update is skipped.
                return rst.Data;
            }
            return null;
        }
        #endregion

        #region "教程"

        /// <summary>
        /// Sends a greeting to the given user and returns the server result unchanged.
        /// </summary>
        public async Task<ProcessResult> SayHi(long userId)
        {

            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.SayHi( userId);

            return ret;
        }

        #endregion

        #region "设置"

        /// <summary>
        /// Cache-first: a cached record is returned without contacting the server. The cache read
        /// passes 60 * 24 as its second argument, where the other cache reads in this class pass 0.
        /// </summary>
        public async Task<InviteInfo> GetInviteInfo()
        {
            var cached = await this.UserDb.GetActivityCache<InviteInfo>("InviteInfo", 60 * 24);
            if (cached != null)
            {
                return cached;
            }

            var ret= await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.GetInviteInfo();

            if (ret.Successed)
            {
                // Only successful results are cached. A failed call returns null and leaves any
                // existing cache untouched.
                this.UserDb.SaveActivityCache("InviteInfo", ret.Data);
                return ret.Data;
            }

            return null;
        }

        /// <summary>
        /// Server-first, the reverse of GetInviteInfo: every successful call updates the cache, and
        /// the cache is read only as a fallback when the server call fails.
        /// </summary>
        public async Task<TaskRecSetting> GetTaskRecSetting()
        {
            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.GetTaskRecSetting();
            if (ret.Successed)
            {
                this.UserDb.SaveActivityCache("TaskRecSetting", ret.Data);
                return ret.Data;
            }
            else
            {
                return await this.UserDb.GetActivityCache<TaskRecSetting>("TaskRecSetting", 0);
            }
        }

        /// <summary>
        /// Enables or disables recommendations from followed users and returns the server result
        /// unchanged.
        /// </summary>
        public async Task<ProcessResult> SetAttensionRecEnable(bool enable)
        {
            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.SetAttensionRecEnable(enable);

            return ret;
        }

        /// <summary>
        /// Enables or disables nearby recommendations and returns the server result unchanged.
        /// </summary>
        public async Task<ProcessResult> SetNearByRecEnable(bool enable)
        {
            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.SetNearByRecEnable( enable);
            return ret;
        }

        /// <summary>
        /// Sets the sex filter for nearby recommendations and returns the remote result, typed as
        /// ProcessResult&lt;InviteInfo&gt;, unchanged.
        /// </summary>
        public async Task<ProcessResult<InviteInfo>> SetNearRecSex(ESex sex)
        {
            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.SetNearRecSex(sex);
            return ret;
        }

        /// <summary>
        /// Sets whether nearby recommendations are limited to certified users, and returns the
        /// server result unchanged.
        /// </summary>
        public async Task<ProcessResult<InviteInfo>> SetNearRecCert(bool onlyCert)
        {
            var ret = await HttpRemote.WebServiceManager.Instance.UserManageServiceApi.SetNearRecCert(onlyCert);
            return ret;
        }

        #endregion
    }
}
