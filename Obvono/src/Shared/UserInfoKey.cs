/*
 * Constant key names for user profile fields. Each string equals its member name, so code that
 * reads or writes a field by key must use these exact spellings.
 */
namespace Obvono.Shared
{
    public class UserInfoKey
    {
        public const string NickName = "NickName";

        public const string BirthDay = "BirthDay";

        public const string HomeProvince = "HomeProvince";

        public const string HomeCity = "HomeCity";

        public const string LiveProvince = "LiveProvince";

        public const string LiveCity = "LiveCity";

        public const string HeadImg = "HeadImg";

        public const string ImageWall = "ImageWall";

        public const string BackGround = "BackGround";

        public const string Signature = "Signature";

        public const string Sex = "Sex";

        /// <summary>
        /// Spelled Starts, while the profile types use a Stars property, so this key does not match
        /// that property name.
        /// </summary>
        public const string Starts = "Starts";
    }
}
