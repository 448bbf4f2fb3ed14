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
        }

        public void EndInit()
        {
        }
    }

    public class XtraForm : Form
    {
        public readonly AppearanceObject Appearance = new AppearanceObject();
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
