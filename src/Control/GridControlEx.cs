/*
 * A UserControl holding one grid that fills it, with helpers that bind a DataTable and choose
 * which columns can be edited. The inner gridControl is public, so callers can reach its rows
 * directly.
 */
namespace Talsanix.Control
{
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// 绑定 DataTable 的表格控件
    /// </summary>
    public class GridControlEx : UserControl
    {
        public GridControl gridControl = new GridControl();

        public GridControlEx()
        {
            this.gridControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.gridControl);
        }

        /// <summary>
        /// 表格视图
        /// </summary>
        public GridView GridView
        {
            get { return this.gridControl.MainView; }
        }

        /// <summary>
        /// 绑定数据源，editColumns（逗号分隔）以外的列只读
        /// </summary>
        public void SetReadOnlyColumns(DataTable dataTable, string editColumns)
        {
            this.gridControl.DataSource = dataTable;
            // Names are compared exactly after splitting, so "Name, key" leaves " key" unmatched
            // and read-only; an empty editColumns makes every column read-only.
            var editable = editColumns.Split(',');
            foreach (DataGridViewColumn column in this.gridControl.Columns)
                column.ReadOnly = !editable.Contains(column.Name);
        }

        /// <summary>
        /// 重新绑定数据源
        /// </summary>
        public void SetGridViewDataSource(DataTable dataTable, bool readOnly)
        {
            this.gridControl.DataSource = dataTable;
            // When readOnly is true, the whole grid is locked, whatever each column's own setting
            // is.
            this.gridControl.ReadOnly = readOnly;
        }
    }
}
