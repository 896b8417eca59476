/*
 * Returns the message of the innermost exception by following InnerException recursively, or an
 * empty string for null.
 */
using System;

namespace Obvono.Core
{
    public static class ExceptionExtension
    {
        public static string GetMessage(this Exception ex)
        {
            if (ex == null) return string.Empty;
            if (ex.InnerException == null)
            {
                return ex.Message;
            }
            else
            {
                return GetMessage(ex.InnerException);
            }
        }
    }
}
