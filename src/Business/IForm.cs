namespace Talsanix.Business
{
    using System.Windows.Forms;

    /// <summary>
    /// 插件向主程序提供窗体的接口
    /// </summary>
    public interface IForm
    {
        /// <summary>
        /// 插件窗体，为 null 时主程序不显示
        /// </summary>
        Form SubForm { get; set; }
    }
}
