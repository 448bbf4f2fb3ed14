/*
 * Integration tests that drive the capture form end to end. Each test builds the form through
 * DllBaseClass with a random directory id, clicks its controls, and checks grid rows, files on
 * disk, database rows and message box texts. A WinForms timer started in the constructor closes
 * each message box as it appears and records its text, so boxes raised by the form never stall the
 * test thread. Pump keeps the message loop running while the form finishes an upload, and Dispose
 * closes the form, so every test starts from a fresh one.
 */
namespace Talsanix.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Npgsql;
    using Talsanix.CmCapture;
    using Talsanix.Control;
    using Talsanix.Util;
    using Xunit;

    /// <summary>
    /// The jobs through FrmMain as the host opens it (DllBaseClass, then Show), clicking its own
    /// buttons and radios; message boxes are read and closed by a timer.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// The timer ticks every 100 ms, but only while the test thread pumps messages, which a
        /// modal MessageBox.Show also does.
        /// </summary>
        private readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Masking the sign bit keeps the id non-negative: -5 &amp; int.MaxValue gives 2147483643.
        /// A fresh id per test keeps attachment folders and database rows apart.
        /// </summary>
        private readonly int dirId = Guid.NewGuid().GetHashCode() & int.MaxValue;
        private FrmMain form;

        public FrmMainTests()
        {
            this.closer.Tick += (sender, e) =>
            {
                // ToArray copies the list first, because closing a box changes
                // Application.OpenForms. The box form is matched by type name, and msgbox_text is
                // a non-public field read through reflection.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    this.messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            this.closer.Start();
        }

        public void Dispose()
        {
            this.closer.Dispose();
            // This switch is static and shared by every later test in the process, so the value
            // set by the upload test is reset here.
            Control.CheckForIllegalCrossThreadCalls = false;
            // The ?. operator covers tests that failed before Open assigned the form.
            this.form?.Close();
        }

        private FrmMain Open()
        {
            // Arguments follow the host's order, directory id first and then species number.
            this.form = (FrmMain)new DllBaseClass(new[] { this.dirId.ToString(), "S001" }).SubForm;
            this.form.Show();
            // Processes the messages queued by Show before any controls are searched.
            Application.DoEvents();
            return this.form;
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches child controls recursively and takes the first match; an unknown name
            // throws IndexOutOfRangeException.
            return (T)this.form.Controls.Find(name, true)[0];
        }

        private DataGridView Grid
        {
            get { return this.Find<GridControlEx>("gridControlEx").gridControl; }
        }

        private string AttachFolder
        {
            get { return Path.Combine(ConfigurationManager.AppSettings["AttachPath"], this.dirId.ToString()); }
        }

        private string PhotoPath(int row)
        {
            // Photos are expected under temp_cm_capture in the program directory, named after the
            // row's Name cell.
            return Path.Combine(PubUtil.AbsolutelyPath, "temp_cm_capture", this.Grid.Rows[row].Cells["Name"].Value.ToString());
        }

        private void AddTwo()
        {
            // Each click takes one photo, so two clicks give rows with Id 1 and 2.
            this.Find<Button>("btnAdd").PerformClick();
            this.Find<Button>("btnAdd").PerformClick();
        }

        private void Pump(Func<bool> done)
        {
            // Pumps messages in 20 ms steps until done returns true or 30 seconds pass. A timeout
            // does not fail here, so the assertions that follow report whatever state was reached.
            for (var end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void HostOpensFormWithArgsAndGetsNoFormForBadArgs()
        {
            this.Open();
            Assert.True(this.form.Visible);
            Assert.Equal(this.dirId, this.form.SysModelObj.DirId);
            Assert.Equal("S001", this.form.SysModelObj.SpesiesNo);
            // The column layout matches AttachImpl.GetCameraFileData.
            Assert.Equal(new[] { "Id", "Name", "Created", "key" }, this.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            Assert.Equal(0, this.Grid.Rows.Count);

            var log = Path.Combine(PubUtil.AbsolutelyPath, "Talsanix.log");
            // Deleting the log first makes sure the text read below comes only from this failed
            // construction.
            File.Delete(log);
            Assert.Null(new DllBaseClass(new[] { "x", "S001" }).SubForm);
            Assert.Contains("参数错误", File.ReadAllText(log));
        }

        [Fact]
        public void DeviceStartsInCheckedModeAndRestartsInClickedOne()
        {
            // The device control is a direct child of the form, and its Text shows the mode number
            // it was last started with.
            var device = this.Open().Controls["axCmCaptureOcx1"];
            Assert.Equal("预览：模式 1", device.Text);
            // PerformClick on a radio button checks it, and the preview then restarts in that
            // mode.
            this.Find<RadioButton>("radio_PhotoAssist").PerformClick();
            Assert.Equal("预览：模式 2", device.Text);
            this.Find<RadioButton>("radio_Camera").PerformClick();
            Assert.Equal("预览：模式 0", device.Text);
        }

        [Fact]
        public void TakePhotoWritesBmpAndAddsRow()
        {
            this.Open();
            this.AddTwo();
            Assert.Equal(2, this.Grid.Rows.Count);
            var row = this.Grid.Rows[1];
            Assert.Equal(2, row.Cells["Id"].Value);
            // A photo's file name is its key plus .bmp.
            Assert.Equal(row.Cells["key"].Value + ".bmp", row.Cells["Name"].Value);
            // A bitmap file starts with the ASCII characters BM.
            Assert.Equal("BM", new string(File.ReadAllText(this.PhotoPath(0)).Take(2).ToArray()));
            Assert.True(File.Exists(this.PhotoPath(1)));
        }

        [Fact]
        public void DeleteRemovesOnlySelectedRowsAndTheirFiles()
        {
            this.Open();
            this.AddTwo();
            // Paths are read before deleting, because row 0's Name cell changes once that row is
            // removed.
            string deleted = this.PhotoPath(0), kept = this.PhotoPath(1);
            // ClearSelection drops any row left selected by adding photos.
            this.Grid.ClearSelection();
            this.Grid.Rows[0].Selected = true;
            this.Find<Button>("btnDelete").PerformClick();
            Assert.Equal(1, this.Grid.Rows.Count);
            // The remaining row moves to index 0 and still points at the second photo.
            Assert.Equal(kept, this.PhotoPath(0));
            Assert.False(File.Exists(deleted));
            Assert.True(File.Exists(kept));
        }

        [Fact]
        public void UploadCopiesAndRecordsEveryPhotoAfterAnEarlierFormClosed()
        {
            // The first form is closed before the second opens, and static state such as
            // AttachHelper.OnUploadSuccess outlives it; the upload must still succeed.
            this.Open().Close();
            this.Open();
            this.AddTwo();
            // As under a debugger on Windows: a control touched off its own thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            // Only the first photo's size is taken, so both photos are expected to have that size
            // in the database.
            var names = new[] { 0, 1 }.Select(i => Path.GetFileName(this.PhotoPath(i))).ToArray();
            var size = new FileInfo(this.PhotoPath(0)).Length;
            this.Find<Button>("btnUpload").PerformClick();
            // The label shows the completed text and the button is enabled again only after the
            // whole upload has finished.
            this.Pump(() => this.Find<Label>("lb_Text").Text == ResourceKeys.Completed && this.Find<Button>("btnUpload").Enabled);

            Assert.Equal(new[] { ResourceKeys.UpLoadFileSuccess, ResourceKeys.UpLoadFileSuccess }, this.messages);
            // Both lists are sorted because Directory.GetFiles guarantees no order.
            Assert.Equal(names.OrderBy(n => n), Directory.GetFiles(this.AttachFolder).Select(Path.GetFileName).OrderBy(n => n));
            var rows = new List<string>();
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Talsanix"].ConnectionString))
            using (var command = new NpgsqlCommand("SELECT file_name, file_size, spesies_no FROM attach_file WHERE dir_id = @dirId ORDER BY id", connection))
            {
                command.Parameters.AddWithValue("dirId", this.dirId);
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(reader.GetString(0) + " " + reader.GetInt64(1) + " " + reader.GetString(2));
            }
            Assert.Equal(names.Select(n => n + " " + size + " S001"), rows);
        }

        [Fact]
        public void UploadOfEmptyListOrMissingPhotoSendsNothingAndFreesTheButtons()
        {
            this.Open();
            this.Find<Button>("btnUpload").PerformClick();
            // With an empty grid, only the NotUploadFile box is expected.
            this.Pump(() => this.messages.Count > 0);
            Assert.Equal(new[] { ResourceKeys.NotUploadFile }, this.messages);

            this.AddTwo();
            // Removing the first photo makes the upload meet a missing local file.
            File.Delete(this.PhotoPath(0));
            this.Find<Button>("btnUpload").PerformClick();
            // Waits for the second box and for btnAdd to be enabled again, which shows the form
            // has left its uploading state.
            this.Pump(() => this.messages.Count > 1 && this.Find<Button>("btnAdd").Enabled);
            Assert.Equal(new[] { ResourceKeys.NotUploadFile, ResourceKeys.NotLoaclFile }, this.messages);
            Assert.True(this.Find<Button>("btnUpload").Enabled && this.Find<Button>("btnDelete").Enabled);
            Assert.Equal(string.Empty, this.Find<Label>("lb_Text").Text);
            // No folder means nothing was copied, not even the second photo, which still exists.
            Assert.False(Directory.Exists(this.AttachFolder));
        }
    }
}
