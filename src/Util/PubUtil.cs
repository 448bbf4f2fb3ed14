/*
 * Gives the application's base directory with any trailing slash or backslash removed, ready for
 * Path.Combine.
 */
namespace Talsanix.Util
{
    using System;

    /// <summary>
    /// 公用方法
    /// </summary>
    public static class PubUtil
    {
        /// <summary>
        /// 程序所在目录，不带末尾的分隔符
        /// </summary>
        public static string AbsolutelyPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }
    }
}
