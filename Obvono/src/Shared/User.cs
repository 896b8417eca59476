using System;
using System.Collections.Generic;
using System.Linq;
using Obvono.Core;
using Obvono.Enums;
using Obvono.Shared.Core;
using Obvono.Shared.LocalDb;
using Obvono.TransModel;

namespace Obvono.Shared
{
    public class NearyByUser
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long ObvoNoId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 是否已经认证
        /// </summary>
        public bool Certificate { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDay { get; set; }

        /// <summary>
        /// 当前位置
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// 星星数
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 现在居住的省份
        /// </summary>
        public string LiveProvince { get; set; }

        /// <summary>
        /// 现在居住的城市
        /// </summary>
        public string LiveCity { get; set; }

        /// <summary>
        /// 最后刷新时间
        /// </summary>
        public DateTime LastFreshTime { get; set; }

        /// <summary>
        /// 图片墙中的图片地址
        /// </summary>
        public IList<string> ImageWall { get; set; }

        /// <summary>
        /// 卡片背景图片
        /// </summary>
        public string BackGround { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 到访问者的距离
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// 距离的文本表示
        /// </summary>
        public string DistanceStr { get; set; }

        /// <summary>
        /// Builds the screen model from this user. Age is computed from BirthDay, the star count
        /// becomes Credit, and the formatted distance text is copied rather than the numeric
        /// Distance. ImageWall is copied into a new list; when it is null the result stays null.
        /// </summary>
        public LPeoDetail ToPeoDetail()
        {
            return new LPeoDetail
            {
                Age = DateTimeHelper.CalAge(this.BirthDay),
                BornDate = this.BirthDay,
                Certificate = this.Certificate,
                Credit = Stars,
                HeadImg = HeadImg,
                ImageWall = this.ImageWall == null ? null : this.ImageWall.ToList(),
                NickName = this.NickName,
                Sex = this.Sex,
                Signature = this.Signature,
                ObvoNoId = ObvoNoId,
                Location = this.Location,
                LastestFreshTime = GeoHelper.GetOnlineTime(this.LastFreshTime),
                Distance = this.DistanceStr
            };
        }
    }

    /// <summary>
    /// 登录成功时的用户信息
    /// </summary>
    public class LoginUser : NearyByUser
    {
        /// <summary>
        /// 绑定的手机号码
        /// </summary>
        public string BindPhone { get; set; }

        /// <summary>
        /// 是否正在申请认证
        /// </summary>
        public bool IsCertificating { get; set; }

        /// <summary>
        /// 认证失败时的原因
        /// </summary>
        public string CertifiErrorMsg { get; set; }

        /// <summary>
        /// The session the server opened for this login; saved as "SessionId" (sid header, push login).
        /// </summary>
        public string SessionId { get; set; }
    }



    /// <summary>
    /// Client platform and version reported to the server.
    /// </summary>
    public class UserAgent
    {
        /// <summary>
        /// 平台
        /// </summary>
        public EPlatform Os { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
    }

    /// <summary>
    /// 用户的关系信息
    /// </summary>
    public class RelationInfo
    {
        /// <summary>
        /// 关系类型
        /// </summary>
        public ERelationShip RelationShip { get; set; }

        /// <summary>
        /// 关联人的Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 建立关系的时间
        /// </summary>
        public DateTime RelationStart { get; set; }

        public RelationInfo()
        {
        }

        /// <summary>
        /// The start time is stamped in UTC at construction, so it records when this object was
        /// created.
        /// </summary>
        public RelationInfo(long userId)
        {
            this.UserId = userId;
            this.RelationStart = DateTime.UtcNow;
        }

        /// <summary>
        /// Orders records by the related user's id only, so two records for the same user compare
        /// equal whatever their start times. The class does not declare IComparable, so sorting
        /// helpers will not pick this method up on their own.
        /// </summary>
        public int CompareTo(RelationInfo other)
        {
            return this.UserId.CompareTo(other.UserId);
        }
    }

    /// <summary>
    /// 个人的一些定制信息
    /// </summary>
    public class PersonalSetting
    {
        /// <summary>
        /// 推送任务的设置
        /// </summary>
        public TaskPushSetting TaskPushSetting { get; set; }

        /// <summary>
        /// 任务推荐的设置
        /// </summary>
        public TaskRecSetting TaskRecSetting { get; set; }
    }

    /// <summary>
    /// 任务推送的设置
    /// </summary>
    public class TaskPushSetting
    {
        /// <summary>
        /// 是否开启推送功能
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 性别偏好
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 推送给登陆在X天内的活跃用户
        /// </summary>
        public int ActiveTime { get; set; }

        /// <summary>
        /// 只推送给通过认证的用户
        /// </summary>
        public bool OnlyCert { get; set; }

        /// <summary>
        /// 推送给我的粉丝
        /// </summary>
        public bool ToFans { get; set; }
    }

    /// <summary>
    /// 任务推荐的设置
    /// </summary>
    public class TaskRecSetting
    {
        /// <summary>
        /// 附近发布的任务的设置
        /// </summary>
        public NearByRecConfig NearByRecConfig { get; set; }

        /// <summary>
        /// 我关注的人发布的任务的设置
        /// </summary>
        public AttensionRecConfig AttensionRecConfig { get; set; }
    }

    /// <summary>
    /// 获取附近发布的任务的配置
    /// </summary>
    public class NearByRecConfig
    {
        /// <summary>
        /// 是否开启此项功能
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 性别偏好
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 是否只推送通过认证的用户发布的任务
        /// </summary>
        public bool OnlyCert { get; set; }
    }

    /// <summary>
    /// 获取那些我关注的人发布的任务的配置
    /// </summary>
    public class AttensionRecConfig
    {
        /// <summary>
        /// 是否开启此项功能
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 性别偏好
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 是否只推送通过认证的用户发布的任务
        /// </summary>
        public bool OnlyCert { get; set; }
    }

    /// <summary>
    /// 用户信誉信息，等级
    /// </summary>
    public class Reputation
    {
        /// <summary>
        /// 星级别
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 当前的积分
        /// </summary>
        public int Points { get; set; }

        /// <summary>
        /// 升级还需要积分
        /// </summary>
        public int PointsForUpgrade { get; set; }
    }

    /// <summary>
    /// 发起认证请求时需要提供的参数
    /// </summary>
    public class CertificateInfo
    {
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string CertNum { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// 身份证正面照片的Key
        /// </summary>
        public string Front { get; set; }
    }

    /// <summary>
    /// 查询认证状态后返回的信息
    /// </summary>
    public class CertificateApplyRet
    {
        /// <summary>
        /// 认证的信息
        /// </summary>
        public CertificateInfo CertificateInfo { get; set; }

        /// <summary>
        /// 是否正在认证中
        /// </summary>
        public bool IsCertificating { get; set; }

        /// <summary>
        /// 是否返回认证失败的信息
        /// </summary>
        public string CertifiError { get; set; }

        /// <summary>
        /// 认证的时间
        /// </summary>
        public DateTime CertifiTime { get; set; }
    }

    /// <summary>
    /// 根据用户Id查询到的用户信息
    /// 根据和访问者的关系不同，可能会返回不同的信息
    /// </summary>
    public class UserVersionData
    {
        /// <summary>
        /// 用户信息
        /// </summary>
        public NearyByUser UserInfo { get; set; }

        /// <summary>
        /// 关系类型
        /// </summary>
        public ERelationShip RelationShip { get; set; }
    }


    /// <summary>
    /// 获取用户的邀请码和相关信息
    /// </summary>
    public class InviteInfo
    {
        /// <summary>
        /// 邀请码
        /// </summary>
        public string InviteCode { get; set; }

        /// <summary>
        /// 支持方3 了支持方1 和 支持方2
        /// </summary>
        public string Line1 { get; set; }

        /// <summary>
        /// 支持方3 了支持方1 和 支持方2
        /// </summary>
        public string Line2 { get; set; }

        /// <summary>
        /// 支持方3 了支持方1 和 支持方2
        /// </summary>
        public string Line3 { get; set; }

        /// <summary>
        /// Title and description text for sharing the invite.
        /// </summary>
        public string ShareTitle { get; set; }

        public string ShareDes { get; set; }
    }


    /// <summary>
    /// 用户提现的记录
    /// </summary>
    public class UserWithdrawInfo
    {
        /// <summary>
        /// Fields of the payout account and the account balances.
        /// </summary>
        public string Account { get; set; }

        public string AccountName { get; set; }

        public bool CanModify { get; set; }

        public int AvailableChance { get; set; }

        /// <summary>
        /// Balance amounts are whole numbers, so any fraction of a unit must already be folded into
        /// the value.
        /// </summary>
        public int Balance { get; set; }

        public int PresentBalance { get; set; }
    }

    /// <summary>
    /// 返回进行充值时的结果
    /// </summary>
    public class RecargeResult : ProcessResult
    {
        /// <summary>
        /// 快钱支付订单号
        /// </summary>
        public string PayId { get; set; }

        /// <summary>
        /// Payment key returned along with the payment id.
        /// </summary>
        public string PayKey { get; set; }
    }

    /// <summary>
    /// Both balances together with the list of changes that make them up.
    /// </summary>
    public class AccountChangeList
    {
        public int Balance { get; set; }

        public int PresentBalance { get; set; }

        public IList<AccountChangeRecord> Records { get; set; }
    }

    public class AccountChangeRecord
    {
        /// <summary>
        /// Category of this balance change.
        /// </summary>
        public AccountCType CType { get; set; }

        /// <summary>
        /// 变动资金
        /// </summary>
        public int Amoount { get; set; }

        /// <summary>
        /// 变动金额
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 变动描述
        /// </summary>
        public string Des { get; set; }

        /// <summary>
        /// 变动时间
        /// </summary>
        public DateTime CTime { get; set; }

        /// <summary>
        /// Nullable, so a change made without a payment type carries null.
        /// </summary>
        public PayType? PayType { get; set; }

        /// <summary>
        /// State code of the change as a raw number.
        /// </summary>
        public int State { get; set; }

        public string UserHeaderImg { get; set; }
    }

    /// <summary>
    /// 用户详情信息
    /// 查看其他用户的信息时使用此实体
    /// </summary>
    public class UserDetailInfo : NearyByUser
    {
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime RegisterTime { get; set; }

        /// <summary>
        /// 正在居住的省份
        /// </summary>
        public string LiveProvince { get; set; }

        /// <summary>
        /// 正在居住的城市
        /// </summary>
        public string LiveCity { get; set; }

        /// <summary>
        /// 登记的家乡的省份
        /// </summary>
        public string HomeProvince { get; set; }

        /// <summary>
        /// 登记的家乡的城市
        /// </summary>
        public string HomeCity { get; set; }

        /// <summary>
        /// 发送的动态总数
        /// </summary>
        public int DynamicCount { get; set; }

        /// <summary>
        /// 用户最近的10条求助记录，其中没有数据代表获取失败
        /// </summary>
        public IList<HelpSegment> LatestHelpSegment { get; set; }

        /// <summary>
        /// 关注他的人的数量,小于等于10000
        /// </summary>
        public int Fans { get; set; }

        /// <summary>
        /// 他关注的人的数量
        /// </summary>
        public int ConcernNum { get; set; }

        /// <summary>
        /// 新增加：用户的关系状态
        /// </summary>
        public ERelationShip RelationShip { get; set; }
    }

    /// <summary>
    /// 求助种类的官方分类
    /// </summary>
    public class HelpClassify
    {
        /// <summary>
        /// 分类Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 分类的名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 翻译过的时间
        /// </summary>
        public string Times { get; set; }

        /// <summary>
        /// 分类的图标
        /// </summary>
        public string Img { get; set; }
    }

    /// <summary>
    /// 求助内容的文本段落
    /// </summary>
    public class HelpSegment
    {
        /// <summary>
        /// Segment type codes stored in SegType. The text, voice and picture filters on NearByTask
        /// compare against these numbers.
        /// </summary>
        public const int Text = 1;
        public const int Voice = 2;
        public const int Picture = 3;

        /// <summary>
        /// 段落类型
        /// </summary>
        public int SegType { get; set; }

        /// <summary>
        /// 段落的实际内容，如果是图片类型的段落，该值是图片的Id
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 描述，仅对于图片类型的段落有效
        /// </summary>
        public string Memo { get; set; }
    }

    /// <summary>
    /// 获取任务分类相关信息的返回
    /// </summary>
    public class TaskConfigResualt : ProcessResult
    {
        /// <summary>
        /// 返回的标签列表
        /// </summary>
        public IList<HelpClassify> Tags { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public int AccountMoney { get; set; }

        /// <summary>
        /// 是否需要输入支付密码
        /// </summary>
        public bool NeedPwd { get; set; }

        /// <summary>
        /// 本月已经发布的任务的数量
        /// </summary>
        public int TaskQty { get; set; }
    }

    /// <summary>
    /// 用户发布求助任务时需要提供的信息
    /// </summary>
    public class HelpTaskAddInfo
    {
        /// <summary>
        /// 当支付类型为微信或支付宝时，该值是先前通过统一接口调用返回的支付Id
        /// 支付类型为余额支付时该值忽略
        /// </summary>
        public string PayId { get; set; }

        /// <summary>
        /// 当支付类型为微信或支付宝时，该值业余上面的支付ID一致
        /// 支付类型为余额支付时该值代表任务的Id
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// 地图上的标识位置
        /// </summary>
        public Location2D TaskMarkLocation { get; set; }

        /// <summary>
        /// 地图上标记的文本
        /// </summary>
        public string TaskLocationText { get; set; }

        /// <summary>
        /// 求助的悬赏数额
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 余额安全密码的加密字符串
        /// payType为余额时此字段必填
        /// </summary>
        public string PayPwd { get; set; }

        /// <summary>
        /// 求助的标签
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 求助的描述
        /// </summary>
        public List<HelpSegment> Description { get; set; }

        /// <summary>
        /// 求助的人数
        /// </summary>
        public HelperNum HelperNum { get; set; }

        /// <summary>
        /// @的对象
        /// </summary>
        public IList<long> AtPersions { get; set; }

        /// <summary>
        /// 求助结束的时间
        /// </summary>
        public string TaskTime { get; set; }

        /// <summary>
        /// 发布任务的支付类型
        /// </summary>
        public PayType PayType { get; set; }

        /// <summary>
        /// Time of the payment for this task.
        /// </summary>
        public DateTime PayTime { get; set; }

        /// <summary>
        /// 推送设置
        /// </summary>
        public TaskPushSetting PushSetting { get; set; }
    }

    /// <summary>
    /// 添加求助任务操作的返回
    /// </summary>
    public class HelpTaskAddResualt : ProcessResult
    {
        /// <summary>
        /// Id of the task that was created.
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 当支付类型为微信或支付宝时，该值代表支付的标志
        /// </summary>
        public string PayId { get; set; }

        /// <summary>
        /// 支付的标识
        /// </summary>
        public string PayKey { get; set; }
    }

    /// <summary>
    /// 附近用户发布的求助任务
    /// </summary>
    public class NearByTask
    {
        /// <summary>
        /// 发起者的Id
        /// </summary>
        public long ObvoNoId { get; set; }

        /// <summary>
        /// 发起者的昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 是否通过了认证
        /// </summary>
        public bool Certificate { get; set; }

        /// <summary>
        /// 发起者的性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 星级别
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDay { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 发布求助者的位置
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// 任务的Id
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 求助的悬赏
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 地图上打上标识的位置
        /// </summary>
        public Location2D TaskLocation { get; set; }

        /// <summary>
        /// /在地图上标识的文本
        /// </summary>
        public string TaskLocationText { get; set; }

        /// <summary>
        /// 求助的标签，类型之间使用逗号链接
        /// 当其中有"_other_"类型的时候FreeTag有效
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 求助的人数
        /// </summary>
        public HelperNum HelperNum { get; set; }

        /// <summary>
        /// 求助的描述
        /// </summary>
        public List<HelpSegment> Description { get; set; }

        /// <summary>
        /// 任务发布的时间
        /// </summary>
        public DateTime PublishTime { get; set; }

        /// <summary>
        /// 任务开始报名的时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 任务的状态
        /// </summary>
        public ETaskState TaskState { get; set; }

        /// <summary>
        /// 可互助的时间
        /// </summary>
        public string TaskTime { get; set; }

        /// <summary>
        /// 任务结束的时间
        /// 只有当状态为已完成或已取消时有效
        /// </summary>
        public DateTime FinishTime { get; set; }

        /// <summary>
        /// Latest allowed end time of the task.
        /// </summary>
        public DateTime LimitedTime { get; set; }

        /// <summary>
        /// 任务完成的状态码
        /// 只有当状态为已完成时有效
        /// </summary>
        public ETaskFinishCode FinishCode { get; set; }

        /// <summary>
        /// Any value other than Male shows as "女", including unset or unknown sex.
        /// </summary>
        public string SexStr
        {
            get
            {
                return this.Sex == ESex.Male ? "男" : "女";
            }
        }

        /// <summary>
        /// Any value other than Single shows as multi-person.
        /// </summary>
        public string HelperNumStr
        {
            get
            {
                return this.HelperNum == HelperNum.Single ? "单人" : "多人";
            }
        }

        /// <summary>
        /// Returns the content of the first text segment. A null description, or one with no text
        /// segment, gives an empty string, never null.
        /// </summary>
        public string TextDes
        {
            get
            {
                if (this.Description != null)
                {
                    var seg = this.Description.FirstOrDefault(d => d.SegType == HelpSegment.Text);
                    if (seg != null)
                        return seg.Content;
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// First voice segment, or null when there is none.
        /// </summary>
        public HelpSegment VoicetDes
        {
            get
            {
                if (this.Description != null)
                    return this.Description.FirstOrDefault(d => d.SegType == HelpSegment.Voice);
                else
                    return null;
            }
        }

        /// <summary>
        /// Content of every picture segment, which the segment comments describe as image ids, kept
        /// in order. This never returns null; with no description it gives an empty list.
        /// </summary>
        public List<string> PicDes
        {
            get
            {
                if (this.Description != null)
                    return this.Description.Where(d => d.SegType == HelpSegment.Picture).Select(d => d.Content).ToList();
                else
                    return new List<string>();
            }
        }

        /// <summary>
        /// 被浏览次数
        /// </summary>
        public int Hits { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public double Distance { get; set; }
    }

    /// <summary>
    /// 任务的详细信息
    /// </summary>
    public class HelpTaskDetail : NearByTask
    {
        /// <summary>
        /// 位置刷新时间
        /// </summary>
        public DateTime LastFreshTime { get; set; }

        /// <summary>
        /// 房间里的用户数量
        /// </summary>
        public int UserCount { get; set; }

        /// <summary>
        /// 距离互助开始的时间
        /// </summary>
        public double RemainTime
        {
            // Seconds left until the task starts, counted only while the state is Bidding; any
            // other state gives 0. The result goes negative once the start time has passed, and
            // StartTime is compared against UtcNow, so it must be in UTC. Example: StartTime 90 s
            // after now gives 90.
            get
            {
                if (this.TaskState == ETaskState.Bidding)
                    return (this.StartTime - DateTime.UtcNow).TotalSeconds;
                else
                    return 0;
            }
        }

        /// <summary>
        /// 任务发布者是否关注了我
        /// </summary>
        public bool Attensioned { get; set; }

        /// <summary>
        /// 与任务发布者的关系状态
        /// </summary>
        public ERelationState RelationState { get; set; }
    }

    /// <summary>
    /// Room snapshot for a task: its owner, the joined users, the chosen users and the praise
    /// history.
    /// </summary>
    public class TaskRoom
    {
        /// <summary>
        /// 任务的发起者
        /// </summary>
        public NearyByUser Master { get; set; }

        /// <summary>
        /// 所有已参与任务的用户
        /// </summary>
        public IList<NearyByUser> Users { get; set; }

        /// <summary>
        /// 被房主选中的用户
        /// </summary>
        public IList<long> SelectedUsers { get; set; }

        /// <summary>
        /// Ids kept as a praise history for the room.
        /// </summary>
        public IList<long> PraisedHistory { get; set; }

        /// <summary>
        /// 任务Id
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 任务的分类，当分类有三个的时候，说明是完全自定义的
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 任务开始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 是否已经开始
        /// </summary>
        public bool Started { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public ETaskState TaskState { get; set; }

        /// <summary>
        /// /是否是单人任务
        /// </summary>
        public HelperNum HelperNum { get; set; }

        /// <summary>
        /// 点击次数
        /// </summary>
        public int Hits { get; set; }

        /// <summary>
        /// 距离任务开始的时间
        /// </summary>
        public double RemainTime { get; set; }

        /// <summary>
        /// 将当前任务对象转化为自身的历史记录对象
        /// </summary>
        /// <returns></returns>
        public MyTaskRecord ToMyTaskRecord()
        {
            // The lists are assigned by reference, so the new record shares Users, SelectedUsers
            // and PraisedHistory with this room. A missing Master gives an owner id of 0.
            // HelperNum is stored as its integer value.
            return new MyTaskRecord
            {
                Master = this.Master,
                Users = this.Users,
                TaskId = this.TaskId,
                TaskState = this.TaskState,
                StartTime = this.StartTime,
                ObvoNoId = this.Master==null?0:this.Master.ObvoNoId,
                SelectedUsers = this.SelectedUsers,
                ClassifyStr = this.ClassifyStr,
                RemainTime = this.RemainTime,
                HelperNum = (int)this.HelperNum,
                PraisedHistory = this.PraisedHistory,
                Started = this.Started,
                Hits = this.Hits
            };
        }
    }

    /// <summary>
    /// Server-side status of a task room, including extension count and the users who left.
    /// </summary>
    public class TaskRoomStatus
    {
        /// <summary>
        /// 任务Id
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 发布任务人的Id
        /// </summary>
        public long MasterId { get; set; }

        /// <summary>
        /// 求助发布的时间
        /// </summary>
        public DateTime PublishTime { get; set; }

        /// <summary>
        /// /开始接单的时间
        /// 标记任务开始的时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 求助的可互助时间
        /// </summary>
        public string TaskTime { get; set; }

        /// <summary>
        /// 求助的标签
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// 最晚结束时间
        /// 超过这个时间服务器会强制结束
        /// </summary>
        public DateTime LimitedTime { get; set; }

        /// <summary>
        /// 任务结束的时间
        /// </summary>
        public DateTime FinishedTime { get; set; }

        /// <summary>
        /// 任务最后一次续期的时间
        /// </summary>
        public DateTime LastExtendTime { get; set; }

        /// <summary>
        /// 任务的状态
        /// </summary>
        public ETaskState TaskState { get; set; }

        /// <summary>
        /// 是否是单人任务
        /// </summary>
        public HelperNum HelperNum { get; set; }

        /// <summary>
        /// 在房间里的用户
        /// </summary>
        public IList<long> UsersInRoom { get; set; }

        /// <summary>
        /// 被房主选中的用户的Id
        /// </summary>
        public IList<long> SelectedUser { get; set; }

        /// <summary>
        /// 延长了几次
        /// </summary>
        public int ExtenedTimes { get; set; }

        /// <summary>
        /// 退出房间的用户
        /// </summary>
        public IList<long> LeaveUser { get; set; }

        /// <summary>
        /// 欢迎文本
        /// 用户进入房间后播报的欢迎辞，房主填写的
        /// </summary>
        public string WelcomeMsg { get; set; }

        /// <summary>
        /// 距离任务开始的时间
        /// </summary>
        public double RemainTime { get; set; }
    }

    /// <summary>
    /// 一个任务结束时为一个Role用户发放红包的情况
    /// </summary>
    public class TaskSettleInfo : ITaskSettleInfo
    {
        /// <summary>
        /// 任务发布者的昵称
        /// </summary>
        public string MasterName { get; set; }
        /// <summary>
        /// 任务发布者的头像
        /// </summary>
        public string MasterHeadImg { get; set; }
        /// <summary>
        /// 该任务的悬赏金额
        /// </summary>
        public int TotalAmount { get; set; }
        /// <summary>
        /// 任务开始的时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 任务结束的时间
        /// </summary>
        public DateTime FinishTime { get; set; }

        /// <summary>
        /// 任务里的用户分点的情况
        /// </summary>
        public IList<UserSettleInfo> AllocationRet { get; set; }

        /// <summary>
        /// 当次任务返还给平台的资金
        /// </summary>
        public int ServiceAmount { get; set; }
    }

    /// <summary>
    /// 一个任务中一个Role用户的分点情况
    /// </summary>
    public class UserSettleInfo
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 头像地址
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 心的数量
        /// </summary>
        public int BePraiseCount { get; set; }

        /// <summary>
        /// 分点金额
        /// </summary>
        public int AllocationAmount { get; set; }
    }

    /// <summary>
    /// Current state of a task as reported for its publisher and location.
    /// </summary>
    public class TaskStateInfo
    {
        public Location2D Location { get; set; }

        public DateTime LastFreshTime { get; set; }

        public ETaskState TaskState { get; set; }
        /// <summary>
        /// 任务的悬赏金额
        /// </summary>
        public int Amount { get; set; }
        /// <summary>
        /// 当任务处于报名阶段时，该值表示距离任务开始还剩余的时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 报名的总人数
        /// </summary>
        public int UserCount { get; set; }

        /// <summary>
        /// Relation between the viewer and the task publisher.
        /// </summary>
        public ERelationState RelationState { get; set; }

        /// <summary>
        /// Remaining seconds until the task starts, as sent by the server rather than computed
        /// here.
        /// </summary>
        public double RemainTime { get; set; }

        /// <summary>
        /// 截止报名时间
        /// </summary>
        public DateTime BidEndTime { get; set; }
        /// <summary>
        /// 任务结束的时间
        /// </summary>
        public DateTime FinishTime { get; set; }
    }
}
