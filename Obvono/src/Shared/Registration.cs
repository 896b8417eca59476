using System;
using Obvono.Enums;
using Obvono.TransModel;

namespace Obvono.Shared
{
    /// <summary>
    /// 用户注册时提交的基本信息
    /// </summary>
    public class Registration
    {
        /// <summary>
        /// 手机号码
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public String NickName { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public ESex Sex { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDay { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        public String HeadImg { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidateCode { get; set; }
        /// <summary>
        /// 位置信息
        /// </summary>
        public Location2D Location { get; set; }

        /// <summary>
        /// Province and city are sent as text beside the coordinates, not derived from them here.
        /// </summary>
        public string Province { get; set; }

        public string City { get; set; }

        /// <summary>
        /// 该参数为空或为0都表示没有输入邀请码
        /// </summary>
        public string InviteCode { get; set; }

        /// <summary>
        /// User id sent with the registration data; nothing in this class fills it.
        /// </summary>
        public long UserId { get; set; }
    }
}
