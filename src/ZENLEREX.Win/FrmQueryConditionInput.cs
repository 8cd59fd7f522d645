/*
 * Shows a dialog of style-generated inputs. After a caller runs CreateQueryConditionString,
 * QueryCondition holds each input's name and value for the server, and TitleCondition holds each
 * caption and displayed text for display. InputControlResume restores every input to its style
 * default.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Linq;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件输入窗体：按样式生成输入控件，确定后生成查询条件
	/// </summary>
	public class FrmQueryConditionInput : Form
	{
		protected Button OkButton = new Button { Text = "确定" };
		protected Button DefaultButton = new Button { Text = "恢复默认", Width = 90 };
		private FlowLayoutPanel panelInput = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, Name = "panelInput" };
		public string InputControlsStylesCode;
		public bool StateExplain;
		//查询条件（Name, Value），未确定时为 null
		public DataSet QueryCondition;
		//显示用条件（标题, 显示内容）
		public DataSet TitleCondition;

		public FrmQueryConditionInput()
		{
			Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel panelButton = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			panelButton.Controls.AddRange(new Control[] { cancel, DefaultButton, OkButton });
			Controls.Add(panelInput);
			Controls.Add(panelButton);
			// OkButton has no DialogResult, so the dialog stays open unless code attached to
			// OkButton closes it.
			AcceptButton = OkButton;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		protected override void OnLoad(EventArgs e)
		{
			foreach (XElement x in InputControlsStyles.Rows(InputControlsStylesCode))
				InputControlsStyles.Create(x, panelInput);
			base.OnLoad(e);
		}

		public Control FindControl(string sName)
		{
			return CommonFunction.FindControl(this, sName);
		}

		public void InputControlResume()
		{
			foreach (Control ctrl in InputControlsStyles.Inputs(panelInput))
				InputControlsStyles.Resume(ctrl);
		}

		public bool CreateQueryConditionString()
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			DataTable dtTitle = new CreatorQueryConditionTable().Creator();
			foreach (Control ctrl in InputControlsStyles.Inputs(panelInput))
			{
				InputComboBox cb = ctrl as InputComboBox;
				// Combo boxes give their key rather than their shown text. For example, item
				// "1=Yes" stores 1 in QueryCondition and Yes in TitleCondition.
				dt.Rows.Add(ctrl.Name, cb != null ? cb.Value : ctrl.Text);
				dtTitle.Rows.Add((string)((XElement)ctrl.Tag).Attribute("Caption"), ctrl.Text);
			}
			QueryCondition = new DataSet();
			QueryCondition.Tables.Add(dt);
			TitleCondition = new DataSet();
			TitleCondition.Tables.Add(dtTitle);
			// Both sets are replaced on every call, and the result is always true.
			return true;
		}
	}
}
