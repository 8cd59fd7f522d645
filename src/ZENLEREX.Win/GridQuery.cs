/*
 * Wraps DataGridView so that only predefined columns bind, by DataPropertyName. Its Rows and Cols
 * objects expose fixed counts, row height and column lookup over the base grid. Setting Rows.Count
 * to zero or less unbinds the data.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl.GridQuery
{
	/// <summary>
	/// 查询表格：列由样式预先定义，按列名绑定数据；Rows/Cols 提供固定行列、行数、列可见等成员
	/// </summary>
	public class GridQuery : DataGridView
	{
		public GridQuery()
		{
			AutoGenerateColumns = false;
			ReadOnly = true;
			AllowUserToAddRows = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			Rows = new RowCollection(this);
			Cols = new ColCollection(this);
		}

		/// <summary>
		/// Hides the base Rows, so code in this class must use base.Rows for actual rows.
		/// </summary>
		public new RowCollection Rows { get; private set; }
		public ColCollection Cols { get; private set; }
		public bool Redraw { get; set; }
		//当前行，无则为 -1
		public int Row => CurrentCell == null ? -1 : CurrentCell.RowIndex;
		/// <summary>
		/// Reads a cell by row index and column name; an index out of range throws.
		/// </summary>
		public object this[int iRow, string sColName] => base.Rows[iRow].Cells[sColName].Value;

		public DataTable GetGridDataSource()
		{
			return DataSource as DataTable;
		}

		public class RowCollection
		{
			private DataGridView grid;
			public RowCollection(DataGridView g)
			{
				grid = g;
			}
			public int Fixed => 0;
			public int DefaultSize { get => grid.RowTemplate.Height; set => grid.RowTemplate.Height = value; }
			//置为固定行数即清空表格
			public int Count
			{
				get => grid.Rows.Count;
				set
				{
					// Values above Fixed are ignored, so Count can only clear the grid.
					if (value <= Fixed)
						grid.DataSource = null;
				}
			}
		}

		public class ColCollection
		{
			private DataGridView grid;
			public ColCollection(DataGridView g)
			{
				grid = g;
			}
			public int Fixed => 0;
			public int Count => grid.Columns.Count;
			public DataGridViewColumn this[int i] => grid.Columns[i];
			public DataGridViewColumn this[string sName] => grid.Columns[sName];
		}
	}
}
