/*
 * Drives the customer balance list form as a user would, through the Ui helpers. Showing the form
 * opens the query dialog modally, Ui.Run answers it, and the list then fills its customer box and
 * grid. Each test checks what the form shows: grid columns joined with "|", visible column names,
 * toolbar texts, or the message-box texts that Ui.Run returns. Expected figures come from
 * SampleLedger.xml in the base directory, which one test moves away and restores. The tests run
 * one at a time, as set by the assembly attribute in Ui.cs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.UserControl.GridQuery;

namespace ZENLEREX.Client.Cwzz.Tests
{
	public class BalanceListTests
	{
		//启动客户余额表，在查询条件窗口中输入后确定
		static Cwzz_CusAccBalanceList Start(string sCompanyID = "", string sCusCode = "")
		{
			Cwzz_CusAccBalanceList list = new Cwzz_CusAccBalanceList();
			Assert.Empty(Ui.Run(list.Show, f =>
			{
				Ui.Type(f, "CompanyID", sCompanyID);
				Ui.Type(f, "CusCode", sCusCode);
				Ui.Ok(f);
			}));
			return list;
		}

		static GridQuery Grid(Form f) => Ui.Find<GridQuery>(f, "gridQuery1");

		/// <summary>
		/// Names of the visible grid columns, in column order and separated by spaces, so
		/// assertions pin both the set of columns and their layout.
		/// </summary>
		static string Visible(Form f) => string.Join(" ", Grid(f).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name));

		[Fact]
		public void StartOpensListWithDialogAndCancelLeavesItEmpty()
		{
			Cwzz_CusAccBalanceList list = new Cwzz_CusAccBalanceList();
			Form dialog = null;
			// Closing the dialog instead of pressing OK cancels the query, so the grid gets no
			// data source and the customer box stays empty.
			Assert.Empty(Ui.Run(list.Show, f => { dialog = f; f.Close(); }));
			Assert.IsType<Cwzz_CusAccBalanceQc>(dialog);
			// Buttons with empty text are dropped before comparing.
			Assert.Equal("累计 查询 刷新 明细 帮助 退出", string.Join(" ", Ui.Find<ToolBar>(list, "toolBarBase").Buttons.Cast<ToolBarButton>().Select(b => b.Text).Where(s => s != "")));
			Assert.Equal("01", Ui.Find<InputComboBox>(list, "AccFormat").Value);
			Assert.Equal("", Ui.Find<InputComboBox>(list, "CusCode").Value);
			Assert.Null(Grid(list).GetGridDataSource());
			Assert.Equal("CompanyName AccCode AccName MoneyStartDR MoneyStartCR OnlyMoneyDR OnlyMoneyCR MoneyEndDR MoneyEndCR", Visible(list));
			list.Close();
		}

		[Fact]
		public void QueryShowsConditionCustomersAndComputedBalances()
		{
			Cwzz_CusAccBalanceList list = Start();
			Assert.Contains("起始年度：2026", Ui.Column(Ui.Find<DataGridView>(list, "BrowseRowQueryCondition"), "Column2"));
			InputComboBox cus = Ui.Find<InputComboBox>(list, "CusCode");
			Assert.Equal("C001 C002 C003", string.Join(" ", ((DataView)cus.DataSource).Cast<DataRowView>().Select(r => r["CusCode"])));
			Assert.Equal("C001", cus.Value);
			// With company left blank, account 1122 shows in two rows, so rows are not unique by
			// account alone.
			Assert.Equal("1122|112201|2203|1122", Ui.Column(Grid(list), "AccCode"));
			Assert.Equal("7000|70000|0|0", Ui.Column(Grid(list), "MoneyStartDR"));
			Assert.Equal("5000|34500|0|3000", Ui.Column(Grid(list), "MoneyEndDR"));
			Assert.Equal("0|0|6000|0", Ui.Column(Grid(list), "MoneyEndCR"));
			//选择其他客户即查询该客户
			cus.SelectedValue = "C002";
			Assert.Equal("1122|112201|2203", Ui.Column(Grid(list), "AccCode"));
			//刷新按同一条件重新查询
			Grid(list).Rows.Count = Grid(list).Rows.Fixed;
			Assert.Empty(Ui.Click(list, "RefreshButton"));
			Assert.Equal("0|14200|0", Ui.Column(Grid(list), "MoneyEndDR"));
			list.Close();
		}

		[Fact]
		public void CustomerGivenInDialogIsSelected()
		{
			Cwzz_CusAccBalanceList list = Start("02", "C002");
			Assert.Equal("C002", Ui.Find<InputComboBox>(list, "CusCode").Value);
			Assert.Equal("上海分公司|上海分公司|上海分公司", Ui.Column(Grid(list), "CompanyName"));
			list.Close();
		}

		[Fact]
		public void ConditionWithoutCustomersSaysSoAndEmptiesGrid()
		{
			Cwzz_CusAccBalanceList list = Start();
			// Company 09 leaves no customer in range. This message must be the only box shown, and
			// the grid and customer box are cleared.
			Assert.Equal(new[] { "查询客户范围为空！" }, Ui.Click(list, "QueryButton", f => { Ui.Type(f, "CompanyID", "09"); Ui.Ok(f); }));
			Assert.Null(Grid(list).GetGridDataSource());
			Assert.Equal("", Ui.Find<InputComboBox>(list, "CusCode").Value);
			list.Close();
		}

		[Fact]
		public void ServerFailureShowsServerMessage()
		{
			string sLedger = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleLedger.xml");
			// Moving the ledger away makes the server call fail. The finally block puts it back so
			// later tests still find it.
			File.Move(sLedger, sLedger + ".bak");
			try
			{
				Cwzz_CusAccBalanceList list = new Cwzz_CusAccBalanceList();
				// Ui.Ok answers the query dialog, and the single message must name the missing
				// file.
				string said = Assert.Single(Ui.Run(list.Show, Ui.Ok));
				Assert.Contains("SampleLedger.xml", said);
				list.Close();
			}
			finally
			{
				File.Move(sLedger + ".bak", sLedger);
			}
		}

		[Fact]
		public void AccountFormatAndAccSumChooseColumns()
		{
			Cwzz_CusAccBalanceList list = Start();
			// Format 04 switches the grid to the quantity and foreign-currency layout. Buttons[0]
			// is the 累计 button, and its pushed state decides whether AccSumButton adds or removes
			// the Sum columns.
			Ui.Find<InputComboBox>(list, "AccFormat").SelectedValue = "04";
			Assert.Equal("CompanyName AccCode AccName ForeignCurrName StartBalanceOri QuanStart FPriceStart FMoneyStart MoneyStart QuanDR FMoneyDR MoneyDR QuanCR FMoneyCR MoneyCR EndBalanceOri QuanEnd FPriceEnd FMoneyEnd MoneyEnd", Visible(list));
			Assert.Equal("0|100|0|0", Ui.Column(Grid(list), "FPriceStart"));
			Ui.Find<ToolBar>(list, "toolBarBase").Buttons[0].Pushed = true;
			Ui.Click(list, "AccSumButton");
			Assert.Contains("MoneyCR QuanSumDR FMoneySumDR MoneySumDR QuanSumCR FMoneySumCR MoneySumCR EndBalanceOri", Visible(list));
			Ui.Find<ToolBar>(list, "toolBarBase").Buttons[0].Pushed = false;
			Ui.Click(list, "AccSumButton");
			Assert.DoesNotContain("Sum", Visible(list));
			list.Close();
		}

		[Fact]
		public void DetailOpensAccountEntriesWithRunningBalance()
		{
			Cwzz_CusAccBalanceList list = Start();
			// Row 1 is account 112201, whose start 70000 and end 34500 in the list match the
			// detail's opening balance and its last running balance.
			Grid(list).CurrentCell = ((DataGridView)Grid(list)).Rows[1].Cells["AccCode"];
			Assert.Empty(Ui.Click(list, "DetailQueryButton"));
			Form detail = Application.OpenForms.OfType<Cwzz_CusAccDetailList>().Single();
			Assert.Equal("期初余额|收汇", Ui.Column(Grid(detail), "Summary"));
			Assert.Equal("70000|34500", Ui.Column(Grid(detail), "Balance"));
			Assert.Equal("借|借", Ui.Column(Grid(detail), "BalanceOri"));
			detail.Close();
			// Exit disposes the form rather than only hiding it.
			Ui.Click(list, "ExitButton");
			Assert.True(list.IsDisposed);
		}

		//按下 F1 键，经表格传到窗体
		static List<string> F1(Form f)
		{
			// 0x100 is the Windows key-down message. Running PreProcessMessage inside Ui.Run
			// captures the text of the help box.
			Message m = Message.Create(Grid(f).Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero);
			return Ui.Run(() => Grid(f).PreProcessMessage(ref m));
		}

		[Fact]
		public void F1ShowsFormHelpOrSaysThereIsNone()
		{
			Cwzz_CusAccBalanceList list = Start();
			Assert.StartsWith("客户余额表：", Assert.Single(F1(list)));
			Cwzz_CusAccDetailList detail = new Cwzz_CusAccDetailList();
			detail.Show();
			Assert.Equal(new[] { "本窗体没有帮助信息。" }, F1(detail));
			detail.Close();
			list.Close();
		}

		[Fact]
		public void CascadeOpensQueriedForCustomerWithoutDialog()
		{
			Cwzz_CusAccBalanceQc qc = new Cwzz_CusAccBalanceQc();
			Ui.Run(() => qc.ShowDialog(), f => { Ui.Type(f, "CompanyID", "01"); Ui.Ok(f); });
			// AssQueryFlag with a ready QueryCondition makes Show query at once. Ui.Run gets no
			// answers here, so any dialog would be reported as unexpected and fail Assert.Empty.
			Cwzz_CusAccBalanceList list = new Cwzz_CusAccBalanceList { AssQueryFlag = true, QueryCondition = qc.QueryCondition, CusCode = "C003", CompanyID = "01" };
			Assert.Empty(Ui.Run(list.Show));
			Assert.Equal("01", Ui.Find<TextBox>(list, "CompanyID").Text);
			Assert.Equal("C003", Ui.Find<InputComboBox>(list, "CusCode").Value);
			Assert.Equal("9600", Ui.Column(Grid(list), "MoneyEndDR"));
			list.Close();
		}
	}
}
