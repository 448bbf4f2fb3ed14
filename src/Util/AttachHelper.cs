/*
 * Copies a local file into a numbered folder under the configured attachment root, then delivers a
 * success message to a window on that window's own thread. DefWndProc turns the message into the
 * static OnUploadSuccess event, and IsDefWndProc lets a window handler recognise the message.
 */
namespace Talsanix.Util
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// 附件上传：复制到配置 AttachPath 所指的附件服务器目录，再向窗口发送上传成功消息
    /// </summary>
    public static class AttachHelper
    {
        /// <summary>
        /// 上传成功消息（WM_USER + 0x100）
        /// </summary>
        public const int WM_UPLOAD_SUCCESS = 0x0500;

        /// <summary>
        /// 收到上传成功消息时触发，sender 为该消息
        /// </summary>
        public static event EventHandler OnUploadSuccess;

        /// <summary>
        /// 把文件上传到目录 dirId 下，成功后同步地向 handle 所指窗口发送上传成功消息
        /// </summary>
        public static void UpLoadFile(IntPtr handle, int dirId, string fileName, string userCode)
        {
            // For example, root R and dirId 12 give R\12; CreateDirectory does nothing when the
            // folder already exists.
            var dir = Path.Combine(ConfigurationManager.AppSettings["AttachPath"], dirId.ToString());
            Directory.CreateDirectory(dir);
            // Backslashes are changed to the platform separator first, so GetFileName also strips
            // Windows-style folders on other systems; true overwrites a file of the same name.
            File.Copy(fileName, Path.Combine(dir, Path.GetFileName(fileName.Replace('\\', Path.DirectorySeparatorChar))), true);

            var control = Control.FromHandle(handle);
            var message = Message.Create(handle, WM_UPLOAD_SUCCESS, IntPtr.Zero, IntPtr.Zero);
            // Invoke runs the delivery on the thread that owns the window and waits for it, so
            // callers may be on a worker thread.
            control.Invoke(new MethodInvoker(() => control.WindowTarget.OnMessage(ref message)));
        }

        /// <summary>
        /// 窗口消息的后续处理：上传成功消息触发 OnUploadSuccess
        /// </summary>
        public static void DefWndProc(Message m)
        {
            // The sender is the boxed Message, and nothing happens when no handler is attached.
            if (m.Msg == WM_UPLOAD_SUCCESS && OnUploadSuccess != null)
                OnUploadSuccess(m, EventArgs.Empty);
        }

        /// <summary>
        /// m 是否为发给 handle 所指窗口的上传成功消息
        /// </summary>
        public static bool IsDefWndProc(IntPtr handle, Message m)
        {
            return m.HWnd == handle && m.Msg == WM_UPLOAD_SUCCESS;
        }
    }
}
