/*
 * Holds a success flag, error message and error code. Construction sets nothing.
 */
using System.Windows;

namespace Obvono.Shared
{
    public class LPullBlack
    {
        public LPullBlack() { }

        public bool Successed { get; set; }

        public string ErrorMessage { get; set; }

        public int ErrorCode { get; set; }
        
    }
}
