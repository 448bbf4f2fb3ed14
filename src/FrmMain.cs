/*
 * Shows a capture control above a grid of captured images, and lets the user capture, delete and
 * upload them. OnAddClick saves a GUID-named .bmp under PubUtil.AbsolutelyPath plus _fileDir, adds
 * a FileModel to _files and rebuilds the grid from that list. OnDeleteClick removes entries and
 * their files by key. OnUpLoadClick disables the buttons and runs UpLoad on a worker thread, which
 * sends each row's file through AttachHelper and stores the current name and size in fields.
 * Window messages reach AttachHelper through DefWndProc, and AttachHelper_OnUploadSuccess uses
 * those fields to insert the upload record.
 */
namespace Talsanix.CmCapture
{
    using Talsanix.Business.Impl;
    using Talsanix.Control;
    using Talsanix.Data;
    using Talsanix.Model;
    using Talsanix.Util;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading;

    public class FrmMain : BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private AxCmCaptureOcxLib.AxCmCaptureOcx axCmCaptureOcx1;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private DevExpress.XtraEditors.SimpleButton btnUpload;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private RadioButton radio_PhotoGrapic;
        private RadioButton radio_PhotoAssist;
        private RadioButton radio_Camera;
        private ProgressBar progressBar1;
        private DevExpress.XtraEditors.PanelControl pl_Bottom;
        /// <summary>
        /// Capture mode passed to StartRun: at start the Tag of the checked radio_PhotoGrapic;
        /// OnRadioClick replaces it with the clicked radio's Tag value.
        /// </summary>
        private int _typeCode = 1;
        /// <summary>
        /// 文件存储相对路径
        /// </summary>
        private string _fileDir = "\\temp_cm_capture\\";
        /// <summary>
        /// 数据源
        /// </summary>
        private List<FileModel> _files = new List<FileModel>();
        private GridControlEx gridControlEx;
        private Label lb_Text;
        public DynamicCmCapture SysModelObj;
        private string _currentFileName;
        private long _currentFileSize;


        public FrmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The AttachHelper event is reached through the type rather than an instance, so the
        /// handler is removed here to stop it running for a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            AttachHelper.OnUploadSuccess -= AttachHelper_OnUploadSuccess;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.axCmCaptureOcx1 = new AxCmCaptureOcxLib.AxCmCaptureOcx();
            this.lb_Text = new Label();
            this.progressBar1 = new ProgressBar();
            this.radio_Camera = new RadioButton();
            this.radio_PhotoAssist = new RadioButton();
            this.radio_PhotoGrapic = new RadioButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnUpload = new DevExpress.XtraEditors.SimpleButton();
            this.pl_Bottom = new DevExpress.XtraEditors.PanelControl();
            this.gridControlEx = new GridControlEx();
            ((System.ComponentModel.ISupportInitialize)(this.axCmCaptureOcx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pl_Bottom)).BeginInit();
            this.pl_Bottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // axCmCaptureOcx1
            // 
            this.axCmCaptureOcx1.Dock = DockStyle.Fill;
            this.axCmCaptureOcx1.Enabled = true;
            this.axCmCaptureOcx1.Location = new System.Drawing.Point(0, 0);
            this.axCmCaptureOcx1.Name = "axCmCaptureOcx1";
            this.axCmCaptureOcx1.OcxState = ((AxHost.State)(resources.GetObject("axCmCaptureOcx1.OcxState")));
            this.axCmCaptureOcx1.Size = new System.Drawing.Size(858, 374);
            this.axCmCaptureOcx1.TabIndex = 2;
            // 
            // lb_Text
            // 
            this.lb_Text.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lb_Text.AutoSize = true;
            this.lb_Text.Location = new System.Drawing.Point(618, 14);
            this.lb_Text.Name = "lb_Text";
            this.lb_Text.Size = new System.Drawing.Size(0, 14);
            this.lb_Text.TabIndex = 7;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.Location = new System.Drawing.Point(302, 5);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(303, 23);
            this.progressBar1.TabIndex = 6;
            // 
            // radio_Camera
            // 
            this.radio_Camera.AutoSize = true;
            this.radio_Camera.Location = new System.Drawing.Point(237, 9);
            this.radio_Camera.Name = "radio_Camera";
            this.radio_Camera.Size = new System.Drawing.Size(61, 18);
            this.radio_Camera.TabIndex = 5;
            this.radio_Camera.Tag = "0";
            this.radio_Camera.Text = "摄像头";
            this.radio_Camera.UseVisualStyleBackColor = true;
            this.radio_Camera.Click += new EventHandler(this.OnRadioClick);
            // 
            // radio_PhotoAssist
            // 
            this.radio_PhotoAssist.AutoSize = true;
            this.radio_PhotoAssist.Location = new System.Drawing.Point(161, 9);
            this.radio_PhotoAssist.Name = "radio_PhotoAssist";
            this.radio_PhotoAssist.Size = new System.Drawing.Size(73, 18);
            this.radio_PhotoAssist.TabIndex = 4;
            this.radio_PhotoAssist.Tag = "2";
            this.radio_PhotoAssist.Text = "辅助拍摄";
            this.radio_PhotoAssist.UseVisualStyleBackColor = true;
            this.radio_PhotoAssist.Click += new EventHandler(this.OnRadioClick);
            // 
            // radio_PhotoGrapic
            // 
            this.radio_PhotoGrapic.AutoSize = true;
            this.radio_PhotoGrapic.Checked = true;
            this.radio_PhotoGrapic.Location = new System.Drawing.Point(96, 9);
            this.radio_PhotoGrapic.Name = "radio_PhotoGrapic";
            this.radio_PhotoGrapic.Size = new System.Drawing.Size(61, 18);
            this.radio_PhotoGrapic.TabIndex = 3;
            this.radio_PhotoGrapic.TabStop = true;
            this.radio_PhotoGrapic.Tag = "1";
            this.radio_PhotoGrapic.Text = "拍摄仪";
            this.radio_PhotoGrapic.UseVisualStyleBackColor = true;
            this.radio_PhotoGrapic.Click += new EventHandler(this.OnRadioClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAdd.Location = new System.Drawing.Point(683, 5);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(73, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "拍照、添加";
            this.btnAdd.Click += new EventHandler(this.OnAddClick);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDelete.Location = new System.Drawing.Point(764, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(73, 25);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "删除";
            this.btnDelete.Click += new EventHandler(this.OnDeleteClick);
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnUpload.Location = new System.Drawing.Point(5, 5);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(73, 25);
            this.btnUpload.TabIndex = 0;
            this.btnUpload.Text = "上传服务器";
            this.btnUpload.Click += new EventHandler(this.OnUpLoadClick);
            // 
            // pl_Bottom
            // 
            this.pl_Bottom.Controls.Add(this.btnUpload);
            this.pl_Bottom.Controls.Add(this.progressBar1);
            this.pl_Bottom.Controls.Add(this.btnDelete);
            this.pl_Bottom.Controls.Add(this.radio_Camera);
            this.pl_Bottom.Controls.Add(this.btnAdd);
            this.pl_Bottom.Controls.Add(this.lb_Text);
            this.pl_Bottom.Controls.Add(this.radio_PhotoAssist);
            this.pl_Bottom.Controls.Add(this.radio_PhotoGrapic);
            this.pl_Bottom.Dock = DockStyle.Bottom;
            this.pl_Bottom.Location = new System.Drawing.Point(0, 577);
            this.pl_Bottom.Name = "pl_Bottom";
            this.pl_Bottom.Size = new System.Drawing.Size(858, 38);
            this.pl_Bottom.TabIndex = 5;
            // 
            // gridControlEx
            // 
            this.gridControlEx.Dock = DockStyle.Bottom;
            this.gridControlEx.Location = new System.Drawing.Point(0, 374);
            this.gridControlEx.Name = "gridControlEx";
            this.gridControlEx.Size = new System.Drawing.Size(858, 203);
            this.gridControlEx.TabIndex = 6;
            // 
            // FrmMain
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 615);
            this.Controls.Add(this.axCmCaptureOcx1);
            this.Controls.Add(this.gridControlEx);
            this.Controls.Add(this.pl_Bottom);
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "拍摄照片";
            ((System.ComponentModel.ISupportInitialize)(this.axCmCaptureOcx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pl_Bottom)).EndInit();
            this.pl_Bottom.ResumeLayout(false);
            this.pl_Bottom.PerformLayout();
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Grid and event setup come first; then the capture control is initialized and started in
        /// the mode held in _typeCode.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.InitializeSetting();
            this.axCmCaptureOcx1.Initial();
            this.axCmCaptureOcx1.StartRun(_typeCode);
        }

       
        private void InitializeSetting()
        {
            DataTable dataTable = AttachImpl.GetCameraFileData();
            // The grid starts from the table AttachImpl returns, with its columns made read-only.
            this.gridControlEx.SetReadOnlyColumns(dataTable, "");
            this.gridControlEx.GridView.DoubleClick += OnGridViewDoubleClick;
            AttachHelper.OnUploadSuccess += AttachHelper_OnUploadSuccess;
        }

        /// <summary>
        /// Runs on the worker thread started by OnUpLoadClick, so the controls are read and set
        /// through Invoke. A missing local file stops the loop at that row, after earlier rows were
        /// already sent.
        /// </summary>
        private void UpLoad()
        {
            try
            {
                // The grid's data source belongs to the UI thread, so it is read through Invoke;
                // the rows sent are those in the table at this moment.
                DataTable dataTable = this.Invoke(new Func<object>(() => this.gridControlEx.gridControl.DataSource)) as DataTable;
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Kept in a field because AttachHelper_OnUploadSuccess reads it when the
                    // success message arrives.
                    this._currentFileName = dataTable.Rows[i]["Name"].ToString();
                    var absolutelyPath = PubUtil.AbsolutelyPath + _fileDir + this._currentFileName;
                    if (!File.Exists(absolutelyPath))
                    {
                        MessageUtil.Show(ResourceKeys.NotLoaclFile);
                        return;
                    }

                    //先用文件流以只读方式打开指定路径的文件,方便测出文件长
                    FileStream inStream = File.OpenRead(absolutelyPath);
                    // The bytes are read only to learn the file's length, which becomes
                    // _currentFileSize for the upload record.
                    byte[] bts = new byte[inStream.Length]; //获取文件大小
                    inStream.Read(bts, 0, Convert.ToInt32(inStream.Length));   //将文件读取到字节数组

                    inStream.Close();                  //关闭文件流

                    this._currentFileSize = bts.Length;
                    // Handle is fetched through Invoke because this code runs off the UI thread;
                    // the directory id comes from SysModelObj.
                    AttachHelper.UpLoadFile((IntPtr)this.Invoke(new Func<IntPtr>(() => this.Handle)), SysModelObj.DirId, absolutelyPath, "001");
                }

                this.Invoke(new MethodInvoker(() =>
                {
                    // After the loop the bar is filled to the row count and the label shows
                    // completion, which the finally block then leaves in place.
                    this.progressBar1.Value = dataTable.Rows.Count;
                    this.lb_Text.Text = ResourceKeys.Completed;
                }));
            }
            catch (Exception ex)
            {
                MessageUtil.Show(ex);
                LogHelper.Instance.WriteError(ex, LogType.Error);
            }
            finally
            {
                // However the upload ends, the buttons come back, and an unfinished upload clears
                // its status; a form closed meanwhile is left alone.
                if (!this.IsDisposed)
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.btnAdd.Enabled = this.btnDelete.Enabled = this.btnUpload.Enabled = true;
                        if (this.lb_Text.Text == ResourceKeys.FileUpLoading)
                            this.lb_Text.Text = string.Empty;
                    }));
            }
        }


        protected void OnRadioClick(object sender, EventArgs e)
        {
            var radio = sender as RadioButton;
            // Each radio's Tag holds its mode as text: camera 0, photographic 1, assist 2. For
            // example, clicking radio_PhotoAssist parses "2" and restarts the control with 2.
            _typeCode = Convert.ToInt32(radio.Tag);
            this.axCmCaptureOcx1.StartRun(_typeCode);
        }

        protected void OnGridViewDoubleClick(object sender, EventArgs e)
        {
            var row = this.gridControlEx.GridView.GetFocusedDataRow();
            if (row == null)
                return;
            // Opens the row's image with the default program for its file type.
            System.Diagnostics.Process.Start(PubUtil.AbsolutelyPath + _fileDir + row["name"]);
        }

        protected void OnAddClick(object sender, EventArgs e)
        {
            // The GUID serves both as the file name stem and as the key, so OnDeleteClick can
            // rebuild the path from the key alone.
            var guid = Guid.NewGuid().ToString();
            var filename = guid + ".bmp";
            this.axCmCaptureOcx1.CaptureImage(PubUtil.AbsolutelyPath + _fileDir + filename);

            // Id is the list count plus one at capture time; with two entries held, the new one
            // gets 3.
            var file = new FileModel(this._files.Count + 1, filename, DateTime.Now, guid);
            this._files.Add(file);

            this.gridControlEx.SetGridViewDataSource(this._files.ToDataTable(), true);
        }

        protected void OnDeleteClick(object sender, EventArgs e)
        {
            DataRow dataRow;
            string guid;

            int[] selectedRows = this.gridControlEx.GridView.GetSelectedRows();
            for (int i = 0; i < selectedRows.Length; i++)
            {
                dataRow = this.gridControlEx.GridView.GetDataRow(selectedRows[i]);
                guid = dataRow["key"].ToString();

                // If no entry has this key, FirstOrDefault gives null and Remove leaves the list
                // unchanged.
                var target = this._files.FirstOrDefault(s => s.key == guid);
                this._files.Remove(target);

                // This is the same path OnAddClick wrote to, rebuilt from the key plus .bmp.
                var absolutelyPath = PubUtil.AbsolutelyPath + _fileDir + guid + ".bmp";
                if (File.Exists(absolutelyPath))
                    File.Delete(absolutelyPath);
            }

            this.gridControlEx.SetGridViewDataSource(this._files.ToDataTable(), true);
        }

        protected void OnUpLoadClick(object sender, EventArgs e)
        {
            // With no rows, no thread starts and the buttons stay enabled.
            if (this.gridControlEx.GridView.DataRowCount == 0)
            {
                MessageUtil.Show(ResourceKeys.NotUploadFile);
                return;
            }

            this.lb_Text.Text = ResourceKeys.FileUpLoading;
            this.btnAdd.Enabled = this.btnDelete.Enabled = this.btnUpload.Enabled = false;
            this.progressBar1.Maximum = this.gridControlEx.GridView.DataRowCount;

            // Buttons stay disabled until UpLoad ends.
            Thread t = new Thread(new ThreadStart(this.UpLoad));
            t.Start();
        }

        protected void AttachHelper_OnUploadSuccess(object sender, EventArgs e)
        {
            // The sender carries the window message. A record is inserted only when AttachHelper
            // accepts the message for this form's handle, and it uses the name and size that
            // UpLoad last stored.
            Message m = (Message)sender;
            if (AttachHelper.IsDefWndProc(this.Handle, m))
            {
                int result = AttachImpl.InsertUpLoadFile(this._currentFileName, SysModelObj.DirId, this._currentFileSize, SysModelObj.SpesiesNo);
                MessageUtil.Show(result > 0 ? ResourceKeys.UpLoadFileSuccess : ResourceKeys.UploadFileFail);
            }
        }


        protected override void DefWndProc(ref Message m)
        {
            // Messages addressed to this window are passed on to AttachHelper after default
            // handling.
            base.DefWndProc(ref m);
            if (this.Handle == m.HWnd)
                AttachHelper.DefWndProc(m);
        }
    }
}
