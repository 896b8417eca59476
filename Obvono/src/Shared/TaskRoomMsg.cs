using System;
using System.Collections.Generic;
using Obvono.Enums;
using Obvono.TransModel;
using Obvono.Shared.Core;
using Obvono.Shared.LocalDb;

namespace Obvono.Shared
{
    /// <summary>
    /// 任务聊天室中显示的发布的任务的详情
    /// </summary>
    public class LNearByTaskDetail
    {
        /// <summary>
        /// Empty constructor, so the properties can be filled by object initializers.
        /// </summary>
        public LNearByTaskDetail()
        {

        }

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
        /// 发布者的年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 发布求助者的位置
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// 地图上打上标识的位置
        /// </summary>
        public Location2D TaskLocation { get; set; }

        /// <summary>
        /// /在地图上标识的文本
        /// </summary>
        public string TaskLocationStr { get; set; }
        /// <summary>
        /// 任务的Id
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// 求助的悬赏
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// 求助的标签，类型之间使用逗号链接
        /// 当其中有"_other_"类型的时候FreeTag有效
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 求助的人数
        /// </summary>
        public string HelperNumStr { get; set; }

        /// <summary>
        /// 用户的性别字符串
        /// </summary>
        public string SexStr { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public string Distance { get; set; }

        /// <summary>
        /// 求助的文本介绍
        /// </summary>
        public string HelpSegmentText { get; set; }

        /// <summary>
        /// 求助的语音介绍
        /// </summary>
        public string HelpSegmentVoice { get; set; }

        /// <summary>
        /// 求助的语音介绍的地址
        /// </summary>
        public string HelpSegmentVoiceUrl { get; set; }

        /// <summary>
        /// 求助的图片的详细介绍
        /// </summary>
        public List<string> HelpSegmentImage { get; set; }

        /// <summary>
        /// 任务发布的时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 任务结束的时间
        /// 只有当状态为已完成或已取消时有效
        /// </summary>
        public DateTime FinishTime { get; set; }

        /// <summary>
        /// 房间距离开始的剩余时间
        /// </summary>
        public double RemainTime { get; set; }

        /// <summary>
        /// 最后刷新的时间
        /// </summary>
        public string LastFreshTime { get; set; }

        /// <summary>
        /// 发布的时间
        /// </summary>
        public string PubTime { get; set; }

        /// <summary>
        /// 任务的状态
        /// </summary>
        public string TaskStateStr { get; set; }

        /// <summary>
        /// 自己与任务发布者之间的关系状态
        /// </summary>
        public ERelationState MeState { get; set; }

        /// <summary>
        /// 任务的状态码
        /// </summary>
        public ETaskState TaskState { get; set; }

        /// <summary>
        /// 任务房间里的人数
        /// </summary>
        public int RoomPeo { get; set; }

        /// <summary>
        /// 发布任务的星星数
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 任务是正在进行中
        /// </summary>
        public bool IsPlay { get; set; }

        /// <summary>
        /// 互助的时间
        /// </summary>
        public string TaskTime { get; set; }

        /// <summary>
        /// 是不是单人任务
        /// </summary>
        public HelperNum HelperNum { get; set; }

        /// <summary>
        /// 是否关注了发布者
        /// </summary>
        public bool IsAttention { get; set; }

        /// <summary>
        /// 发布人的性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 点击数
        /// </summary>
        public int Hits { get; set; }
    }

    /// <summary>
    /// 任务聊天室显示的任务列表的项目
    /// </summary>
    public class LRoomListItem
    {
        /// <summary>
        /// Fills the display fields by position, and several string arguments sit next to each
        /// other, so passing them out of order still compiles. The poster id ObvoNoId and
        /// LatestObvoNoId are not set here.
        /// </summary>
        public LRoomListItem(string nickname, string classifystr, string taskstatestr, string latesttiem, string latestnicknaem,
            string latestmsg, int totalmsgnum,string headimg)
        {
            this.NickName = nickname;
            this.ClassifyStr = classifystr;
            this.TaskStateStr = taskstatestr;
            this.LatestTime = latesttiem;
            this.LatestNickName = latestnicknaem;
            this.LatestMsg = latestmsg;
            this.TotalMsgNum = totalmsgnum;
            this.HeadImg = headimg;
        }

        /// <summary>
        /// 任务发起者的Id
        /// </summary>
        public long ObvoNoId { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 任务的分类
        /// </summary>
        public string ClassifyStr { get; set; }

        /// <summary>
        /// 任务的状态
        /// </summary>
        public string TaskStateStr { get; set; }

        /// <summary>
        /// 最后消息的时间
        /// </summary>
        public string LatestTime { get; set; }

        /// <summary>
        /// 最后消息的动态编号
        /// </summary>
        public string LatestObvoNoId { get; set; }

        /// <summary>
        /// 最后一个消息发布人的昵称
        /// </summary>
        public string LatestNickName { get; set; }

        /// <summary>
        /// 最后一条消息的内容
        /// </summary>
        public string LatestMsg { get; set; }

        /// <summary>
        /// 消息的总数
        /// </summary>
        public int TotalMsgNum { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string HeadImg { get; set; }
    }

    /// <summary>
    /// 任务聊天室中的任务发起者的信息
    /// </summary>
    public class LPeoDetail
    {
        /// <summary>
        /// Empty constructor for initializer and serializer use.
        /// </summary>
        public LPeoDetail()
        {

        }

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
        /// 性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public string Distance { get; set; }

        /// <summary>
        /// 最后刷新时间
        /// </summary>
        public string LastestFreshTime { get; set; }

        /// <summary>
        /// 图片墙中的图片地址
        /// </summary>
        public List<string> ImageWall { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 信誉值
        /// </summary>
        public int Credit { get; set; }

        /// <summary>
        /// 是否有关系
        /// </summary>
        public ERelationShip RelationShip { get; set; }

        /// <summary>
        /// 注册时间
        /// </summary>
        public string RegisterTime { get; set; }

        /// <summary>
        /// 现在居住的省份
        /// </summary>
        public string LiveProvince { get; set; }

        /// <summary>
        /// 现在居住的城市
        /// </summary>
        public string LiveCity { get; set; }

        /// <summary>
        /// 家乡的省份
        /// </summary>
        public string HomeProvince { get; set; }

        /// <summary>
        /// 家乡的城市
        /// </summary>
        public string HomeCity { get; set; }

        /// <summary>
        /// 动态的数量
        /// </summary>
        public int DynamicCount { get; set; }

        /// <summary>
        /// 最新求助的文字介绍
        /// </summary>
        public string LatestHelpSegmentText { get; set; }

        /// <summary>
        /// 关注人的数量
        /// </summary>
        public int Fans { get; set; }

        /// <summary>
        /// 我关注的人的数量
        /// </summary>
        public int ConcernNum { get; set; }

        /// <summary>
        /// 任务发布的背景图
        /// </summary>
        public string CoverImage { get; set; }

        /// <summary>
        /// 发布任务的位置
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// 发布者的出生日期
        /// </summary>
        public DateTime BornDate { get; set; }

        /// <summary>
        /// 转化为用户基本信息
        /// </summary>
        /// <param name="lastFreshTime"></param>
        /// <returns></returns> 
        public NearyByUser ToNearyByUser(DateTime lastFreshTime)
        {
            // Reverse of ToPeoDetail. CoverImage becomes BackGround and Credit becomes Stars.
            // ImageWall is shared, not copied. The numeric Distance is left at 0, and LiveProvince
            // and LiveCity are not carried over.
            return new NearyByUser
            {
                BackGround = this.CoverImage,
                BirthDay = this.BornDate,
                Certificate = this.Certificate,
                DistanceStr = this.Distance,
                HeadImg = this.HeadImg,
                ImageWall = this.ImageWall,
                LastFreshTime = lastFreshTime,
                Location = this.Location,
                NickName = this.NickName,
                Sex = this.Sex,
                Signature = this.Signature,
                Stars = this.Credit,
                ObvoNoId = this.ObvoNoId
            };
        }
    }

    /// <summary>
    /// 任务聊天室中继续接单的用户的资料概要
    /// </summary>
    public class LRoomUserProfile
    {
        /// <summary>
        /// Takes thirteen values by position, with two distances (text and number) and many
        /// adjacent strings, so argument order must match exactly. The starts argument fills Stars.
        /// </summary>
        public LRoomUserProfile(string nickname, bool ifcertificate, ESex sex, int age, string distance, double dis, string time,
            string signature, int starts, string cardbackgroundimageurl, string headimg, string liveprovince, string livecity)
        {
            this.NickName = nickname;
            this.Certificate = ifcertificate;
            this.Sex = sex;
            this.Age = age;
            this.Distance = distance;
            this.Dis = dis;
            this.LastRefreshTime = time;
            this.Signature = signature;
            this.Stars = starts;
            this.CardBackgroundImageUrl = cardbackgroundimageurl;
            this.HeadImageUrl = headimg;
            this.LiveProvince = liveprovince;
            this.LiveCity = livecity;

        }

        /// <summary>
        /// 用户的Id
        /// </summary>
        public long ObvoNoId { get; set; }

        /// <summary>
        /// 用户的昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 是否通过了认证
        /// </summary>
        public bool Certificate { get; set; }

        /// <summary>
        /// 用户的真实性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 用户的年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public string Distance { get; set; }


        /// <summary>
        /// 距离 double类型
        /// </summary>
        public double Dis { get; set; }

        /// <summary>
        /// 最后刷新时间
        /// </summary>
        public string LastRefreshTime { get; set; }

        /// <summary>
        /// 个性签名
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 用于兼容用户信誉值
        /// </summary>
        public int Stars { get; set; }

        /// <summary>
        /// 背景卡片图片
        /// </summary>
        public string CardBackgroundImageUrl { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        public string HeadImageUrl { get; set; }

        /// <summary>
        /// 现在居住的省份
        /// </summary>
        public string LiveProvince { get; set; }

        /// <summary>
        /// 现在居住的城市
        /// </summary>
        public string LiveCity { get; set; }

        /// <summary>
        /// The user's id is set after construction because the constructor has no id argument. The
        /// last refresh time is turned into display text, and age is computed from BirthDay. A null
        /// user throws on the first property read.
        /// </summary>
        public static LRoomUserProfile FromUserInfo(NearyByUser oUser)
        {
            var tTime = GeoHelper.GetOnlineTime(oUser.LastFreshTime);
            return new LRoomUserProfile(oUser.NickName, oUser.Certificate, oUser.Sex, Obvono.Core.DateTimeHelper.CalAge(oUser.BirthDay),
                oUser.DistanceStr, oUser.Distance, tTime, oUser.Signature, oUser.Stars, oUser.BackGround, oUser.HeadImg, oUser.LiveProvince, oUser.LiveCity)
            {
                ObvoNoId = oUser.ObvoNoId
            };
        }
    }

    /// <summary>
    /// 关注的用户的资料概要
    /// </summary>
    public class LAttention
    {
        /// <summary>
        /// Fills everything except ObvoNoId, which has to be set separately.
        /// </summary>
        public LAttention(string nickname, ESex sex, int age, string headimg, string distance, string time,
            string signature, bool newatttention)
        {
            this.NickName = nickname;
            this.Sex = sex;
            this.Age = age;
            this.HeadImg = headimg;
            this.Distance = distance;
            this.LastestTime = time;
            this.Signature = signature;
            this.NewAttention = newatttention;
        }

        public LAttention()
        {

        }

        /// <summary>
        /// User id of the person followed.
        /// </summary>
        public long ObvoNoId { get; set; }

        /// <summary>
        /// 用户的昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 用户的年龄
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// 用户的头像图片
        /// </summary>
        public string HeadImg { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public string Distance { get; set; }

        /// <summary>
        /// 最近更新时间
        /// </summary>
        public string LastestTime { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 是不是新的关注
        /// 为true代表是新关注
        /// </summary>
        public bool NewAttention { get; set; }
    }
}
