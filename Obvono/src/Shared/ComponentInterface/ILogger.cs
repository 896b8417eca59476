using Obvono.PlatformComponent;

namespace Obvono.Shared.ComponentInterface
{
    /// <summary>
    /// 日志记录
    /// </summary>
    public interface ILogger
    {
        void Info(string tag, string format, params object[] args);
        void Debug(string tag, string format, params object[] args);
        void Warn(string tag, string format, params object[] args);
        /// <summary>
        /// Warn, also appended to the log file when log2File is set.
        /// </summary>
        void Warn(string tag, string format, object[] args, bool log2File);
        void Error(string tag, string format, params object[] args);
        /// <summary>
        /// These are separate no-argument overloads; a call with only a tag and text binds here,
        /// not to the params version.
        /// </summary>
        void Info(string tag, string format);
        void Debug(string tag, string format);
        void Warn(string tag, string format);
        void Error(string tag, string format);
    }
}
