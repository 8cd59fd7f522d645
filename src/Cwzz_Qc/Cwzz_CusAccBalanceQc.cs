/*
 * Presents the query-condition dialog for the customer balance report, with its input controls
 * defined by the style code "Cwzz_CusAccBalanceQc" and looked up by name. When the form activates,
 * it attaches handlers to four year/period spinners and two ending-money boxes. These handlers
 * keep each range ordered: if the edited bound ends up past the other, the other bound is moved to
 * match it. OK closes the dialog only when CreateQueryConditionString returns true. Default calls
 * InputControlResume to restore the inputs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.UserControl.GridQuery;

namespace ZENLEREX.Client.Cwzz
{
	public class Cwzz_CusAccBalanceQc : FrmQueryConditionInput
	{
		private System.ComponentModel.Container components = null;

		public Cwzz_CusAccBalanceQc()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "Cwzz_CusAccBalanceQc";
			this.Name = "Cwzz_CusAccBalanceQc";
			this.StateExplain = false;
			this.Text = "客户余额表查询条件";
			this.Activated += new System.EventHandler(this.Cwzz_CusAccBalanceQc_Activated);

		}

		#endregion
	
		//恢复默认
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			this.InputControlResume();
		}

		//判断并退出
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			#region 只用于内部验证查询输出条件

			// A false result leaves the dialog open so the user can correct the conditions.
			if( this.CreateQueryConditionString() )
				this.Close();
			#endregion
		}

		/// <summary>
		/// The controls are found by name rather than through fields. A renamed control in the
		/// style definition makes FindControl's result fail the cast or the event attach.
		/// </summary>
		private void Cwzz_CusAccBalanceQc_Activated(object sender, System.EventArgs e)
		{
			ZENLEREX.Win.UserControl.HNumericUpDown KjYearBegin= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("KjYearBegin");
			ZENLEREX.Win.UserControl.HNumericUpDown KjYearEnd= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("KjYearEnd");
			ZENLEREX.Win.UserControl.HNumericUpDown PeriodBegin= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("PeriodBegin");
			ZENLEREX.Win.UserControl.HNumericUpDown PeriodEnd= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("PeriodEnd");
			
			// Both ValueChanged and LostFocus run the same check, so a typed value is also
			// reconciled when the user tabs away.
			KjYearBegin.ValueChanged += new EventHandler(this._HNumericUpDown_ValueChanged);
			KjYearBegin.LostFocus += new EventHandler(this._HNumericUpDown_ValueChanged);
			KjYearEnd.ValueChanged += new EventHandler(this._HNumericUpDown_ValueChanged);
			KjYearEnd.LostFocus += new EventHandler(this._HNumericUpDown_ValueChanged);
			PeriodBegin.ValueChanged += new EventHandler(this._HNumericUpDown_ValueChanged);
			PeriodBegin.LostFocus += new EventHandler(this._HNumericUpDown_ValueChanged);
			PeriodEnd.ValueChanged += new EventHandler(this._HNumericUpDown_ValueChanged);
			PeriodEnd.LostFocus += new EventHandler(this._HNumericUpDown_ValueChanged);

			ZENLEREX.Win.UserControl.MyInputText MoneyEndBegin= (MyInputText)this.FindControl("MoneyEndBegin");
			ZENLEREX.Win.UserControl.MyInputText MoneyEndEnd= (MyInputText)this.FindControl("MoneyEndEnd");

			MoneyEndBegin.TextChangedLeave += new EventHandler(this.Money_TextChangedLeave);
			MoneyEndEnd.TextChangedLeave += new EventHandler(this.Money_TextChangedLeave);
		}

		private void _HNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			ZENLEREX.Win.UserControl.HNumericUpDown sd= (ZENLEREX.Win.UserControl.HNumericUpDown)sender;
			ZENLEREX.Win.UserControl.HNumericUpDown KjYearBegin= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("KjYearBegin");
			ZENLEREX.Win.UserControl.HNumericUpDown KjYearEnd= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("KjYearEnd");
			ZENLEREX.Win.UserControl.HNumericUpDown PeriodBegin= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("PeriodBegin");
			ZENLEREX.Win.UserControl.HNumericUpDown PeriodEnd= (ZENLEREX.Win.UserControl.HNumericUpDown)this.FindControl("PeriodEnd");

			// Year and period are combined into one sortable number, so the two bounds compare
			// with a single test. For example, year 10 period 3 gives 1003 and year 10 period 12
			// gives 1012.
			decimal dTemYearBegin=KjYearBegin.Value * 100 + PeriodBegin.Value;
			decimal dTemYearEnd=KjYearEnd.Value * 100 + PeriodEnd.Value;
			// Editing a begin control drags the end pair up to the begin pair. Editing an end
			// control drags the begin pair down to it. Both fields of the pair are copied so the
			// combined values become equal.
			if(sd.Name=="KjYearBegin"&&dTemYearBegin>dTemYearEnd)
			{
				KjYearEnd.Value=KjYearBegin.Value;
				PeriodEnd.Value=PeriodBegin.Value;
			}
			else if(sd.Name=="KjYearEnd"&&dTemYearBegin>dTemYearEnd)
			{
				KjYearBegin.Value=KjYearEnd.Value;
				PeriodBegin.Value=PeriodEnd.Value;
			}
			else if(sd.Name=="PeriodBegin"&&dTemYearBegin>dTemYearEnd)
			{
				KjYearEnd.Value=KjYearBegin.Value;
				PeriodEnd.Value=PeriodBegin.Value;
			}
			else if(sd.Name=="PeriodEnd"&&dTemYearBegin>dTemYearEnd)
			{
				KjYearBegin.Value=KjYearEnd.Value;
				PeriodBegin.Value=PeriodEnd.Value;
			}

		}

		/// <summary>
		/// Reconciles the ending-money range when either box reports a changed value on leave.
		/// </summary>
		private void Money_TextChangedLeave(object sender, System.EventArgs e)
		{
			ZENLEREX.Win.UserControl.MyInputText sd= (MyInputText)sender;
			ZENLEREX.Win.UserControl.MyInputText MoneyEndBegin= (MyInputText)this.FindControl("MoneyEndBegin");
			string strMoneyEndBegin=MoneyEndBegin.TextBoxText.ToString().Trim();
			ZENLEREX.Win.UserControl.MyInputText MoneyEndEnd= (MyInputText)this.FindControl("MoneyEndEnd");
			string strMoneyEndEnd=MoneyEndEnd.TextBoxText.ToString().Trim();
			if(sd.Name	=="MoneyEndBegin")
			{
				// An end amount of zero acts as no upper limit, so no adjustment happens then.
				// Begin 50 with end 30 copies 50 into the end box.
				if(decimal.Parse(strMoneyEndEnd)!=0&&decimal.Parse(strMoneyEndBegin)>decimal.Parse(strMoneyEndEnd))
					MoneyEndEnd.Text=MoneyEndBegin.Text;
			}
			if(sd.Name=="MoneyEndEnd")
			{
				// The mirror case moves the begin amount down to the end amount. Zero again
				// disables the check.
				if(decimal.Parse(strMoneyEndEnd)!=0&&decimal.Parse(strMoneyEndBegin)>decimal.Parse(strMoneyEndEnd))
					MoneyEndBegin.Text=MoneyEndEnd.Text;
			}
		}
	}
}
