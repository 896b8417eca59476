/*
 * Mutable user profile record holding an id, nickname, birthday, home and living place, images,
 * signature, sex, age and a verified flag. Distance and last refresh time are kept as strings.
 */
using System.Collections.Generic;
using System.Windows;
using Obvono.Enums;

namespace Obvono.Shared
{
    public class ModifyUserInfo
    {
        public ModifyUserInfo() { }

        public long ObvoNoId { get; set; }

        public string NickName { get; set; }
        public System.DateTime BirthDay { get; set; }

        public string HomeProvince { get; set; }

        public string HomeCity { get; set; }

        public string LiveProvince { get; set; }

        public string LiveCity { get; set; }

        public string HeadImg { get; set; }

        public List<string> ImageWall { set; get; }

        public string BackGround { get; set; }

        public string Signature { get; set; }

        public ESex Sex { get; set; }

        /// <summary>
        /// Age is stored alongside BirthDay, and nothing here derives one from the other, so
        /// callers must set both.
        /// </summary>
        public int Age { get; set; }

        public bool Verified { get; set; }

        public string Distance { get; set; }

        public string LastFreshTime { get; set; }

    }
}
