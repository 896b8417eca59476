/*
 * Checks ValidateHelper's phone, password and nickname rules against sample inputs, each case
 * naming whether it should pass.
 */
using Obvono.Shared;
using Xunit;

namespace Obvono.Tests.Core
{
    public class ValidateHelperTests
    {
        [Theory]
        [InlineData("13800138000", true)]
        [InlineData("8613800138000", true)]
        [InlineData("1380013800", false)]
        [InlineData("138-0013-8000", false)]
        [InlineData("+8613800138000", false)]
        [InlineData(" ", false)]
        [InlineData(null, false)]
        public void Phone_is_11_to_19_digits(string phone, bool ok)
        {
            // Only plain digits pass: dashes, a leading plus, a space and null all fail, and 10
            // digits is too short.
            Assert.Equal(ok, ValidateHelper.IsTelephone(phone));
        }

        [Theory]
        [InlineData("abc123", true)]
        [InlineData("ABCdef123456", true)]
        [InlineData("abc12", false)]
        [InlineData("abcdef1234567", false)]
        [InlineData("abc 123", false)]
        [InlineData("密码密码密码", false)]
        public void Password_is_6_to_12_letters_or_digits(string pw, bool ok)
        {
            // A password passes only if both checks hold. abc12 (5 characters) and abcdef1234567
            // (13 characters) fail on length, while a space or Chinese characters fail the
            // letters-and-digits rule.
            Assert.Equal(ok, ValidateHelper.ValidatePw(pw) && ValidateHelper.ValidatePwdLength(pw));
        }

        [Theory]
        [InlineData("小明", true)]
        [InlineData("Tom", true)]
        [InlineData("a", false)]
        [InlineData("!!@@", false)]
        public void Nickname_needs_two_letters_digits_or_Chinese(string name, bool ok)
        {
            // One letter is too few and punctuation does not count, while two Chinese characters
            // are enough.
            Assert.Equal(ok, ValidateHelper.ValidateNickName(name));
        }
    }
}
