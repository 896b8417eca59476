/*
 * Collects the key names used with the preference store, and offers helpers that keep the
 * logged-in user's profile there as JSON under MyInfoKey in the shared store (user id 0).
 */
using System;
using System.Text;
using Obvono.Core;
using Obvono.AndroidDriver;

namespace Obvono.Shared.Business
{
    public class AppConfigConsts
    {
        public const String IsNewRegKey = "IsNewReg";

        public const String IsShowMainGuardKey = "IsShowMain";

        public const String IsShowTskDetailKey = "IsShowTskDetail";

        public const String IsShowRoomGuardKey = "IsShowRoomGuard";

        public const String IsShowTskPubKey = "IsShowTskPub";

        /// <summary>
        /// 推荐人
        /// </summary>
        public const String RefereeKey = "RefereeKey";

        /// <summary>
        /// 是否曾经打开过app
        /// </summary>
        public const String HasOpendAppKey = "HasOpendAppKey";

        public const String MyInfoKey = "MyInfoKey";

        public const String WxAPPID = "WX_APP_ID_PLACEHOLDER";

        /// <summary>
        /// This is the same key that GetDeviceId uses to persist the derived device id in the
        /// shared store.
        /// </summary>
        public const String ClientId = "ClientId";

        public const String LastMemLoginId = "LastMemLoginId";

        /// <summary>
        /// LastLocationEventArgs, LastLocationTime and LoginXmUserId match the literal keys
        /// AndroidGpsProvider uses for its cached fix, so changing one here leaves that class
        /// reading the old key.
        /// </summary>
        public const String LastLocationEventArgs = "LastLocationEventArgs";

        public const String LastLocationTime = "LastLocationTime";

        public const String LoginXmUserId = "LoginXmUserId";

        public const String LastReportLocationTime = "LastReportLocationTime";

        public const String LastReflushNearTaskTime = "LastReflushNearTaskTime";

        public const String LastReflushNearPeoTime = "LastReflushNearPeoTime";

        public const String LastReflushAttentionTaskTime = "LastReflushAttentionTaskTime";

        public const String LastReflushFriendTime = "LastReflushFriendTime";

        public const String LastReflushAttentionTime = "LastReflushAttentionTime";

        public const String LastReflushFansTime = "LastReflushFansTime";

        public const String QueryTaskSex = "QueryTaskSex";

        public const String QueryTaskShiming = "QueryTaskShiming";

        public const String QueryNearPeopleSex = "QueryNearPeopleSex";

        public const String QueryNearPeopleShiming = "QueryNearPeopleShiming";

        public const String QueryNearPeopleTime = "QueryNearPeopleTime";

        public const String LastLoginInfoKey = "LastLoginInfo";

        public const String SessionIdKey = "SessionId";

        public const String LastRemoteCallKey = "LastRemoteCall";

        public const String ClientSequenceKey = "ClientSequence";

        public const String DownMyActivityTasks = "DownMyActivityTasks";

        /// <summary>
        /// Total across tasks, kept in step with the per-task counters by the preference provider's
        /// update and clear methods.
        /// </summary>
        public const String TaskMsgTotalCount = "TaskMsgTotalCount";

        /// <summary>
        /// Used as a prefix: the preference provider appends the task id, so task 7 is stored under
        /// "TaskMsgCount7".
        /// </summary>
        public const String TaskMsgCount = "TaskMsgCount";

        /// <summary>
        /// AttetionMsgCount and PeoCenterMsgCount name counters that the preference provider floors
        /// at 0.
        /// </summary>
        public const String AttetionMsgCount = "AttetionMsgCount";

        public const String PeoCenterMsgCount = "PeoCenterMsgCount";

        public const String LastSysMessage = "LastSysMessage";

        /// <summary>
        /// The constant name and its stored key differ: the value is "NotifyMsg".
        /// </summary>
        public const String DontNotifyMsg = "NotifyMsg";

        public const String DontNotifyMsgWithVoice = "DontNotifyMsgWithVoice";

        public const String DontNotifyMsgWithShake = "DontNotifyMsgWithShake";

        public static Int32 GenelHeadImgWith = 0;

        /// <summary>
        /// Returns null when no profile is stored; otherwise it deserialises the stored JSON.
        /// </summary>
        public static LoginUser GetMyInfo()
        {
            var myInfoStr =
                ComponentManager.PreferenceProviderInstance().GetString(MyInfoKey);
            if (!String.IsNullOrEmpty(myInfoStr))
            {
                return myInfoStr.ToObject<LoginUser>(true);
            }
            return null;
        }

        /// <summary>
        /// A null profile is ignored, which leaves any stored profile in place.
        /// </summary>
        public static void SaveMyInfo(LoginUser myinfo)
        {
            if (myinfo == null)
            {
                return;
            }
            ComponentManager.PreferenceProviderInstance().SaveString(MyInfoKey, myinfo.ToJson());
        }
    }
}
