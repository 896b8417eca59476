/*
 * Checks registration input with regular expressions and length rules. Only IsTelephone tolerates
 * null; the other checks throw on a null argument.
 */
using System;
using System.Text.RegularExpressions;

namespace Obvono.Shared
{
    public static class ValidateHelper
    {
        //  手机号
        public static bool IsTelephone(string telephoneNum)
        {
            return !String.IsNullOrWhiteSpace(telephoneNum) && Regex.IsMatch(telephoneNum, @"^\d{11,19}$");
        }

        //  验证用户名
        public static bool ValidateNickName(string nickname)
        {
            // Not anchored, so it passes when any run of 2 to 10 CJK characters, ASCII letters or
            // digits appears: "ab!" passes and "!" fails.
            return Regex.IsMatch(nickname, "[\u4e00-\u9fa5a-zA-Z0-9]{2,10}");
        }
        //  验证密码格式
        public static bool ValidatePw(string passWord)
        {
            return Regex.IsMatch(passWord, "^[A-Za-z0-9]+$");
        }
        //  验证账号
        public static bool ValidateXmNum(string xmNum)
        {
            // Requires 4 to 11 digits without a leading zero, the same length range that
            // ValidateXmIdLength enforces.
            return Regex.IsMatch(xmNum, @"^[1-9]\d{3,10}$");
        }
        //   验证账号长度
        public static bool ValidateXmIdLength(string userid)
        {
            bool blengthPass = true;
            if ((userid.Length < 4) || (userid.Length > 11)) { blengthPass = false; }
            return blengthPass;
        }
        //   验证密码长度
        public static bool ValidatePwdLength(string pwd)
        {
            bool blengthPass = true;
            if ((pwd.Length < 6) || (pwd.Length > 12)) { blengthPass = false; }
            return blengthPass;
        }

    }
}
