/*
 * Starts the plugin from the host's arguments and runs its form as the main window, but only if
 * construction produced one.
 */
namespace Talsanix.Example
{
    using System;
    using System.Windows.Forms;
    using Talsanix.CmCapture;

    /// <summary>
    /// 主程序中打开插件的部分：args 为服务器目录 Id 与物种编号
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var dll = new DllBaseClass(args);
            if (dll.SubForm != null)
                Application.Run(dll.SubForm);
        }
    }
}
