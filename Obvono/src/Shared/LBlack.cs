/*
 * Holds one blacklist entry: an id, nickname, head image, and a time kept as a string rather than
 * a DateTime.
 */
using System.Windows;
using Obvono.Enums;

namespace Obvono.Shared
{
    public class LBlack
    {
        
        /// <summary>
        /// Copies the four arguments into the matching properties in order. The parameterless
        /// constructor leaves them at their defaults.
        /// </summary>
        public LBlack(long obvonoid,string nickname,string blacktime,string headimg)
        {
            this.ObvoNoId = obvonoid;
            this.NickName = nickname;
            this.BlackTime = blacktime;
            this.HeadImg = headimg;
        }
        public LBlack() { }
        public long ObvoNoId { get; set; }

        public string NickName { get; set; }

        public string BlackTime { get; set; }

        public string HeadImg { get; set; }
        
    }
}
