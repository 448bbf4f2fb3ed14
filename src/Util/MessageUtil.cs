/*
 * Wrappers over MessageBox with fixed captions; each blocks the caller until the user closes the
 * box.
 */
namespace Talsanix.Util
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 消息框
    /// </summary>
    public static class MessageUtil
    {
        /// <summary>
        /// 显示提示
        /// </summary>
        public static void Show(string message)
        {
            MessageBox.Show(message, "提示");
        }

        /// <summary>
        /// 显示异常
        /// </summary>
        public static void Show(Exception ex)
        {
            // Only ex.Message is shown, without the stack trace or inner exceptions.
            MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
