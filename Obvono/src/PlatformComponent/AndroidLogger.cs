/*
 * Writes tagged messages to the Android system log, filtered by a level fixed when the logger is
 * built. Info, Debug, Warn and Error each have one overload that passes the text as is and one
 * that forwards format arguments to Android.Util.Log. The four-argument Warn picks between those
 * by whether args is null. When asked, it also appends the message to log.txt in the temp folder
 * given by ComponentManager's device info provider, so that locator's context must be set first.
 */
using Obvono.Shared.ComponentInterface;

namespace Obvono.PlatformComponent
{
    /// <summary>
    /// Higher LogLevel values let more through: a message is written when the configured level is
    /// at least its own level, so Debug output needs a level at or above Debug.
    /// </summary>
    public class AndroidLogger : ILogger
    {
        /// <summary>
        /// Set only in the constructor, so the filter stays the same for the life of this instance.
        /// </summary>
        LogLevel _logLevel;
        public AndroidLogger(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        /// <summary>
        /// This overload passes the text unformatted, so braces in it are not treated as
        /// placeholders.
        /// </summary>
        public void Info(string tag, string format)
        {
            if (_logLevel >= LogLevel.Info)
            {
                Android.Util.Log.Info(tag, format);
            }
        }

        public void Info(string tag, string format, params object[] args)
        {
            if (_logLevel >= LogLevel.Info)
            {
                Android.Util.Log.Info(tag, format, args);
            }
        }

        public void Debug(string tag, string format)
        {
            if (_logLevel >= LogLevel.Debug)
            {
                Android.Util.Log.Debug(tag, format);
            }
        }

        public void Debug(string tag, string format, params object[] args)
        {
            if (_logLevel >= LogLevel.Debug)
            {
                Android.Util.Log.Debug(tag, format, args);
            }
        }

        public void Warn(string tag, string format)
        {
            if (_logLevel >= LogLevel.Warn)
            {
                Android.Util.Log.Warn(tag, format);
            }
        }

        public void Warn(string tag, string format, params object[] args)
        {
            if (_logLevel >= LogLevel.Warn)
            {
                Android.Util.Log.Warn(tag, format, args);
            }
        }

        public void Warn(string tag, string format, object[] args, bool log2File)
        {
            // Null args means the text is logged unformatted, through the overload that takes no
            // arguments.
            if (args == null)
            {
                Warn(tag, format);
            }
            else
            {
                Warn(tag, format, args);
            }
            // The file write does not check the level, so it happens even when the Warn call above
            // was filtered out.
            if (log2File)
            {
                var logFile = System.IO.Path.Combine(Obvono.AndroidDriver.ComponentManager.DeviceInfoProviderInstance().TempFilePath(), "log.txt");
                // CreateDirectory does nothing when the folder already exists, so this is safe to
                // repeat on every call.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(logFile));
                // Each line is time;W;tag;text, with the time in the current culture's format. For
                // example, tag "Net", format "retry {0}" and args {3} give "…;W;Net;retry 3".
                System.IO.File.AppendAllText(logFile, System.DateTime.Now + ";W;" + tag + ";" + (args == null ? format : string.Format(format, args)) + System.Environment.NewLine);
            }
        }

        public void Error(string tag, string format)
        {
            if (_logLevel >= LogLevel.Error)
            {
                Android.Util.Log.Error(tag, format);
            }
        }

        public void Error(string tag, string format, params object[] args)
        {
            if (_logLevel >= LogLevel.Error)
            {
                Android.Util.Log.Error(tag, format, args);
            }
        }
    }
}
