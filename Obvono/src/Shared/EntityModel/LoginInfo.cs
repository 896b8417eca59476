/*
 * A plain data holder for login fields, with no behaviour of its own.
 */
using System;

namespace Obvono.Shared.EntityModel
{
    public class LoginInfo
    {
        public string LoginId { get; set; }
        public string Sha1Pw { get; set; }
        public string Key { get; set; }
        public DateTime LastLoginTime { get; set; }
    }
}
