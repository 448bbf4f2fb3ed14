namespace Talsanix.Util
{
    using System;

    /// <summary>
    /// 日志，交给 LogHelper 写入
    /// </summary>
    public static class LogUtil
    {
        /// <summary>
        /// 记录带说明的异常
        /// </summary>
        public static void WriteError(string message, Exception ex)
        {
            LogHelper.Instance.WriteError(new Exception(message, ex), LogType.Error);
        }
    }
}
