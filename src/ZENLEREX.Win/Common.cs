/*
 * Shared helpers for list and condition forms: one process-wide web service instance, control
 * lookup by name, the Name/Value condition table, the Operation-coded request set, and input
 * controls built from InputControlsStyles.xml. Each created control keeps its style element in
 * Tag, and Inputs and Resume use that Tag to find inputs and restore defaults, so controls without
 * it are ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Common
{
	public class StaticVariable
	{
		//应用服务器
		public static ZENLEREXWebService sZENLEREXWebService = new ZENLEREXWebService();
		public static string MessageBoxTitle = "ZENLEREX";
	}

	public class CommonFunction
	{
		//按名称在全部子控件中查找
		public static Control FindControl(Control ctrl, string sName)
		{
			// Searches all descendants and returns the first match, or null when none match.
			Control[] found = ctrl.Controls.Find(sName, true);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class GetQueryConditionValue
	{
		public static string GetValue(DataTable dt, string sName)
		{
			// Returns the Value of the first row whose Name matches exactly; an empty string
			// stands for both a missing name and an empty value.
			foreach (DataRow dr in dt.Rows)
			{
				if (dr["Name"].ToString() == sName)
					return dr["Value"].ToString();
			}
			return "";
		}
	}

	public class CreatorQueryConditionTable
	{
		public DataTable Creator()
		{
			DataTable dt = new DataTable("QueryCondition");
			dt.Columns.Add("Name");
			dt.Columns.Add("Value");
			return dt;
		}
	}

	public class AccessDataSet
	{
		//生成传给服务器的数据集，Operation 表记录服务器操作代码
		public DataSet CreatInDataSet(string sOperationCode)
		{
			DataSet ds = new DataSet();
			// The first table names the server operation; callers append their own tables
			// afterwards.
			ds.Tables.Add("Operation").Columns.Add("Code");
			ds.Tables["Operation"].Rows.Add(sOperationCode);
			return ds;
		}
	}

	public class MessageWindow
	{
		public static DialogResult Show(string sText, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(sText, sCaption, buttons, icon);
		}
	}

	/// <summary>
	/// 输入控件样式：InputControlsStyles.xml 中每个样式代码下一行一个控件，元素名为控件类型（Col 为表格列）
	/// </summary>
	public class InputControlsStyles
	{
		public static IEnumerable<XElement> Rows(string sCode)
		{
			// The file is reread on every call; Element returns null for an unknown code, so
			// Elements then throws.
			return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml")).Element(sCode).Elements();
		}

		//按样式行创建带标题的输入控件，加入容器并置为默认值
		public static void Create(XElement x, Control parent)
		{
			Control ctrl;
			// The decimal casts need Min and Max attributes present and numeric.
			if (x.Name == "HNumericUpDown")
				ctrl = new HNumericUpDown { Minimum = (decimal)x.Attribute("Min"), Maximum = (decimal)x.Attribute("Max") };
			else if (x.Name == "InputComboBox")
				ctrl = new InputComboBox();
			else
				ctrl = new MyInputText { Numeric = x.Attribute("Numeric") != null };
			ctrl.Name = (string)x.Attribute("Name");
			ctrl.Tag = x;
			ctrl.Width = 160;
			parent.Controls.Add(new Label { Text = (string)x.Attribute("Caption"), Width = 90, TextAlign = ContentAlignment.MiddleRight });
			parent.Controls.Add(ctrl);
			if (x.Attribute("Items") != null)
			{
				InputComboBox cb = (InputComboBox)ctrl;
				//选项格式：值=显示|值=显示，无“=”时值即显示
				cb.DisplayMember = "Value";
				cb.ValueMember = "Key";
				// Example: "1=Yes|0=No" gives keys 1 and 0 shown as Yes and No; "A" gives key and
				// display A, because Last of a one-part split is the whole item.
				cb.DataSource = ((string)x.Attribute("Items")).Split('|').Select(s => new KeyValuePair<string, string>(s.Split('=')[0], s.Split('=').Last())).ToList();
			}
			Resume(ctrl);
		}

		public static IEnumerable<Control> Inputs(Control parent)
		{
			return parent.Controls.Cast<Control>().Where(c => c.Tag is XElement);
		}

		//恢复默认值
		public static void Resume(Control ctrl)
		{
			XElement x = (XElement)ctrl.Tag;
			// A spinner with no Value attribute parses an empty string and throws; a combo box
			// without Items keeps its selection.
			string sValue = (string)x.Attribute("Value") ?? "";
			if (ctrl is HNumericUpDown)
				((HNumericUpDown)ctrl).Value = decimal.Parse(sValue);
			else if (ctrl is InputComboBox)
			{
				if (x.Attribute("Items") != null)
					((InputComboBox)ctrl).SelectedValue = sValue;
			}
			else
				ctrl.Text = sValue;
		}
	}
}
