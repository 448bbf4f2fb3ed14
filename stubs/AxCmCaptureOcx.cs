// Stand-in for the capture device's ActiveX wrapper (the device and its driver can't be had
// here): the preview shows the running mode, and CaptureImage writes that preview as a BMP.
namespace AxCmCaptureOcxLib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    public class AxCmCaptureOcx : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
            this.SuspendLayout();
        }

        public void EndInit()
        {
            this.ResumeLayout();
        }

        public void Initial()
        {
            this.Text = "设备已初始化";
        }

        /// <summary>
        /// Mode 0 camera, 1 document camera, 2 assisted capture.
        /// </summary>
        public void StartRun(int mode)
        {
            this.Text = "预览：模式 " + mode;
            this.Invalidate();
        }

        public void CaptureImage(string fileName)
        {
            var path = fileName.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var bitmap = new Bitmap(this.Width, this.Height))
            using (var stream = new FileStream(path, FileMode.Create))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    this.Draw(graphics);
                bitmap.Save(stream, ImageFormat.Bmp);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.Draw(e.Graphics);
        }

        private void Draw(Graphics graphics)
        {
            graphics.Clear(Color.Black);
            graphics.DrawString(this.Text + "  " + DateTime.Now.ToString("HH:mm:ss"), this.Font, Brushes.White, 10, 10);
        }
    }
}
