/*
 * Plain holder for a task user's nickname, head image, integer Praise, Harvest text and user id.
 */
using System.Windows;

namespace Obvono.Shared
{
    public class LTaskUser
    {
        public LTaskUser() { }

        public string NickName { get; set; }

        public string HeadImg { get; set; }

        public int Praise { get; set; }

        public string Harvest { get; set; }

        public long UserId { get; set; }
        
    }
}
