// Stand-in for the DevExpress editors (not served by any registry here): SimpleButton,
// PanelControl and XtraForm with its Appearance, over plain WinForms controls.
namespace DevExpress.XtraEditors
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class SimpleButton : Button
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
            this.SuspendLayout();
        }

        public void EndInit()
        {
            this.ResumeLayout();
        }
    }

    public class XtraForm : Form
    {
        public readonly AppearanceObject Appearance = new AppearanceObject();

        protected override void OnHandleCreated(System.EventArgs e)
        {
            if (this.Appearance.Options.UseBackColor)
                this.BackColor = this.Appearance.BackColor;
            base.OnHandleCreated(e);
        }
    }

    public class AppearanceObject
    {
        public Color BackColor;
        public readonly AppearanceOptions Options = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseBackColor;
        public bool UseFont;
    }
}
