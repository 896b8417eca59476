using Obvono.Enums;
using Obvono.TransModel;

namespace Obvono.Shared
{
    /// <summary>
    /// A row of the nearby people list (cached as JSON between visits).
    /// </summary>
    public class LNearByPeo
    {
        public long ObvoNoId { get; set; }
        public string NickName { get; set; }
        public bool Certificate { get; set; }
        public ESex Sex { get; set; }
        public int Age { get; set; }
        public string HeadImg { get; set; }
        public Location2D Location { get; set; }

        /// <summary>
        /// Distance text from here.
        /// </summary>
        public string Distance { get; set; }

        /// <summary>
        /// Last seen, as "online time" text.
        /// </summary>
        public string LastestTime { get; set; }
        public string Signature { get; set; }
    }
}
