/*
 * Input controls for the styled forms: a numeric spinner, a text box that can reject non-numeric
 * text on leave, and a drop-down-only combo box that reports its selected key.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	public class HNumericUpDown : NumericUpDown
	{
	}

	public class MyInputText : TextBox
	{
		//数值输入：离开时空白或非数值恢复为进入时的内容
		public bool Numeric;
		private string sEnterText = "";
		//离开且内容已改变
		public event EventHandler TextChangedLeave;

		public string TextBoxText => Text;

		protected override void OnEnter(EventArgs e)
		{
			sEnterText = Text;
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			decimal d;
			// Example: entering at 12, typing abc and leaving restores 12. Blank text also fails
			// TryParse.
			if (Numeric && !decimal.TryParse(Text, out d))
				Text = sEnterText;
			base.OnLeave(e);
			// Raised only after base.OnLeave, and only when the text differs from what it was on
			// entry.
			if (Text != sEnterText && TextChangedLeave != null)
				TextChangedLeave(this, e);
		}
	}

	public class InputComboBox : ComboBox
	{
		public InputComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		//当前选中的值，未选中为空串
		public string Value => SelectedValue == null ? "" : SelectedValue.ToString();
	}
}
