/*
 * Appends one timestamped line per exception to a log file in the program directory, tagged with
 * its LogType.
 */
namespace Talsanix.Util
{
    using System;
    using System.IO;

    /// <summary>
    /// 日志类别
    /// </summary>
    public enum LogType
    {
        Error
    }

    /// <summary>
    /// 日志，写入程序目录下的 Talsanix.log
    /// </summary>
    public class LogHelper
    {
        public static readonly LogHelper Instance = new LogHelper();

        /// <summary>
        /// 记录异常
        /// </summary>
        public void WriteError(Exception ex, LogType type)
        {
            // The exception's ToString adds its type and stack trace; the file is created on the
            // first write.
            File.AppendAllText(Path.Combine(PubUtil.AbsolutelyPath, "Talsanix.log"), DateTime.Now + " [" + type + "] " + ex + Environment.NewLine);
        }
    }
}
