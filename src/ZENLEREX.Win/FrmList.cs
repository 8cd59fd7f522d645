/*
 * Base for list forms. On load it reads the style rows for InputControlsStylesCode, turns Col rows
 * into grid columns and the rest into title-bar inputs, and only then raises Load so subclasses
 * can query. QueryOperation sends QueryCondition with the operation code through the shared web
 * service and binds the named return table. CommonProcess fills the title bar's one-row condition
 * strip, and F1 shows per-form help text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体：工具栏、标题栏（样式输入控件与查询条件浏览行）、查询表格
	/// </summary>
	public class FrmList : Form
	{
		protected ToolBar toolBarBase = new ToolBar { Name = "toolBarBase" };
		protected ImageList imageListBase = new ImageList();
		protected Panel TitleBar = new Panel { Dock = DockStyle.Top, Height = 48, Name = "TitleBar" };
		protected DataGridView BrowseRowQueryCondition = new DataGridView { Dock = DockStyle.Fill, Name = "BrowseRowQueryCondition", ReadOnly = true, AllowUserToAddRows = false, ColumnHeadersVisible = false, RowHeadersVisible = false, ScrollBars = ScrollBars.None };
		protected ZENLEREX.Win.UserControl.GridQuery.GridQuery gridQuery1 = new ZENLEREX.Win.UserControl.GridQuery.GridQuery { Dock = DockStyle.Fill, Name = "gridQuery1" };
		private FlowLayoutPanel panelInput = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26 };
		public string InputControlsStylesCode;
		public string ServerQueryOperationObjectCode;
		public string QueryReturnTableName;
		public bool ShowFormQuery;
		public DataSet QueryCondition;
		//标题栏下拉框选择改变，sender 为该下拉框
		public event EventHandler InputComboBoxSelectedIndexChanged;

		public FrmList()
		{
			toolBarBase.ImageList = imageListBase;
			TitleBar.Controls.Add(BrowseRowQueryCondition);
			TitleBar.Controls.Add(panelInput);
			// Docking is laid out from the last added control, so the toolbar takes the top edge,
			// the title bar sits below it and the grid fills the rest. The same rule puts
			// panelInput above the condition strip.
			Controls.Add(gridQuery1);
			Controls.Add(TitleBar);
			Controls.Add(toolBarBase);
		}

		//先按样式建表格列与标题栏输入控件，再引发 Load
		protected override void OnLoad(EventArgs e)
		{
			// Building the columns and inputs before base.OnLoad lets Load handlers, such as a
			// subclass query, already find them.
			foreach (XElement x in InputControlsStyles.Rows(InputControlsStylesCode))
			{
				if (x.Name == "Col")
					gridQuery1.Columns.Add(new DataGridViewTextBoxColumn { Name = (string)x.Attribute("Name"), DataPropertyName = (string)x.Attribute("Name"), HeaderText = (string)x.Attribute("Caption") });
				else
					InputControlsStyles.Create(x, panelInput);
			}
			foreach (InputComboBox cb in InputControlsStyles.Inputs(panelInput).OfType<InputComboBox>())
				cb.SelectedIndexChanged += (sender, ea) => InputComboBoxSelectedIndexChanged?.Invoke(sender, ea);
			base.OnLoad(e);
		}

		//F1：显示窗体的帮助（程序目录下 Help/窗体名.txt）
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != Keys.F1)
				return base.ProcessCmdKey(ref msg, keyData);
			// Example: the detail list reads Help/Cwzz_CusAccDetailList.txt under the application
			// directory.
			string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", Name + ".txt");
			MessageWindow.Show(File.Exists(sFile) ? File.ReadAllText(sFile) : "本窗体没有帮助信息。", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			// Returning true marks F1 as handled.
			return true;
		}

		//把查询条件送到服务器操作，返回表绑定到表格
		public void QueryOperation()
		{
			DataSet dsin = new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			// The table is copied because a DataTable belongs to only one DataSet. QueryCondition
			// must be set and hold a table named QueryCondition.
			dsin.Tables.Add(QueryCondition.Tables["QueryCondition"].Copy());
			DataSet dsout = new DataSet();
			// On failure the response must carry an Exception table; the Message of its first row
			// is shown.
			if (StaticVariable.sZENLEREXWebService.Execute(dsin, ref dsout))
				gridQuery1.DataSource = dsout.Tables[QueryReturnTableName];
			else
				MessageWindow.Show(dsout.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
	}

	public class CommonProcess
	{
		//在标题栏的浏览行中逐项显示“名称：值”
		public void BrowseRowData(Control titleBar, string sTableName, DataSet ds)
		{
			// Example: rows (Kind, A) and (CompanyID, 01) become a single row with two columns,
			// "Kind：A" and "CompanyID：01".
			object[] values = ds.Tables[sTableName].Rows.Cast<DataRow>().Select(dr => (object)(dr["Name"] + "：" + dr["Value"])).ToArray();
			DataTable dt = new DataTable();
			foreach (object o in values)
				dt.Columns.Add();
			dt.Rows.Add(values);
			DataGridView grid = (DataGridView)CommonFunction.FindControl(titleBar, "BrowseRowQueryCondition");
			grid.DataSource = dt;
			grid.AutoResizeColumns();
		}
	}
}
