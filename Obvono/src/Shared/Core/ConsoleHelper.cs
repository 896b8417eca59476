/*
 * Writes console lines prefixed with the current time, the managed thread id and a method name.
 * GetCurrentMethod runs inside Print, so the bracketed name is that of Print.
 */
using System;

namespace Obvono.Shared.Core
{
    public class ConsoleHelper
    {
        public static void Print(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                message = "对象空";
            }
            Console.WriteLine("{0}--线程[{1}]--方法[{2}]:{3}", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, System.Reflection.MethodInfo.GetCurrentMethod().Name, message);
        }
        public static void Print(string format, params object[] arg)
        {
            var baseMsg = string.Format("{0}--线程[{1}]--方法[{2}]:", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            // The prefix is expanded before it is joined, so placeholders in format still number
            // from {0}.
            Console.WriteLine(baseMsg + format, arg);
        }
    }
}
