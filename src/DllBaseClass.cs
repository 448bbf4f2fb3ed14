namespace Talsanix.CmCapture
{
    using Talsanix.Business;
    using Talsanix.Model;

	using System;
	using System.Windows.Forms;

    using Talsanix.Util;


    #region DllBaseClass(有参数)
    /// <summary>
    /// DllBaseClass 的使用： 
    /// 在主程序中定义一个窗体成员 SubForm 以及一个 ShowSubForm 方法用于显示 DLL 窗体： 
    /// private Form SubForm = null; 
    /// protected void ShowSubForm(DllBaseClass dll) 
    /// { 
    ///         if (dll.SubForm != null) 
    ///             {   
    ///                 SubForm = dll.SubForm; 
    ///                 SubForm.Show();     
    ///                 } 
    /// } 
    /// 然后在调用方法中 DLL 实例化的语句 DllBaseClass dll = new DllBaseClass([DLL实例化参数数组]);  
    /// 实例化出来DLL中用来提供窗体的对象，最后调用 ShowSubForm(Dll) 来显示窗体。  
    /// </summary>
    public class DllBaseClass : IForm
    {
        private Form subForm = null;

        /// <summary>
        /// 无参构造方法
        /// </summary>
        public DllBaseClass()
        {
        }
        /// <summary>
        /// Any exception is logged and swallowed, so a caller may get a null SubForm.
        /// </summary>
        public DllBaseClass(string[] args)
        {
            try
            {
                var win = new FrmMain();
                win.SysModelObj = new DynamicCmCapture(args);

                // SubForm is set only after SysModelObj, so a failure in DynamicCmCapture leaves
                // the host no form.
                this.SubForm = win;
            }
            catch (Exception ex)
            {
                LogUtil.WriteError("Talsanix.CmCapture.dll--参数错误-->" + (args == null ? "null" : string.Join(" ", args)), ex);
            }
        }
        public Form SubForm
        {
            get { return subForm; }
            set { subForm = value; }
        }
    }
    #endregion


}
