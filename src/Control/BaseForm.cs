namespace Talsanix.Control
{
    using DevExpress.XtraEditors;

    /// <summary>
    /// 插件窗体的基类
    /// </summary>
    public class BaseForm : XtraForm
    {
    }
}
