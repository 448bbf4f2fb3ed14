// Stand-in for the DevExpress grid (not served by any registry here): GridControl is a
// DataGridView bound to a DataTable, GridView reads its rows.
namespace DevExpress.XtraGrid
{
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Unlike the DevExpress GridControl, this stub is a DataGridView, so its Columns, Rows and
    /// ReadOnly members are those of Windows Forms.
    /// </summary>
    public class GridControl : DataGridView
    {
        public GridControl()
        {
            this.AllowUserToAddRows = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.MainView = new GridView(this);
        }

        public GridView MainView { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    public class GridView
    {
        private readonly DataGridView grid;

        public GridView(DataGridView grid)
        {
            this.grid = grid;
        }

        public event EventHandler DoubleClick
        {
            add { this.grid.DoubleClick += value; }
            remove { this.grid.DoubleClick -= value; }
        }

        public int DataRowCount
        {
            get { return this.grid.Rows.Count; }
        }

        public int[] GetSelectedRows()
        {
            return this.grid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index).ToArray();
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return ((DataRowView)this.grid.Rows[rowHandle].DataBoundItem).Row;
        }

        public DataRow GetFocusedDataRow()
        {
            return this.grid.CurrentRow == null ? null : this.GetDataRow(this.grid.CurrentRow.Index);
        }
    }
}
