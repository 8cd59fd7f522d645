/*
 * Checks the query dialog of the customer balance list. Pressing OK turns every input into a
 * Name=Value row of QueryCondition, in a fixed order, and into a readable TitleCondition.
 */
using System.Data;
using System.Linq;
using Xunit;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Cwzz.Tests
{
	public class QueryDialogTests
	{
		/// <summary>
		/// All inputs, in the row order OK writes them, when nothing has been changed.
		/// </summary>
		const string Defaults = "CompanyID=|KjYearBegin=2026|PeriodBegin=1|KjYearEnd=2026|PeriodEnd=12|CusCode=|MoneyEndBegin=0|MoneyEndEnd=0|BalanceOri=|IsIncludeNotBook=0|IsIncludeActMoneyZero=1|IsIncludeEndBalanceZero=1|IsIncludeSumMoneyZero=1|ShowMode=0";

		static string Rows(DataSet ds) => string.Join("|", ds.Tables["QueryCondition"].Rows.Cast<DataRow>().Select(r => r["Name"] + "=" + r["Value"]));

		[Fact]
		public void OkBuildsConditionFromEveryInputAndCloses()
		{
			Cwzz_CusAccBalanceQc qc = new Cwzz_CusAccBalanceQc();
			Ui.Run(() => qc.ShowDialog(), Ui.Ok);
			Assert.False(qc.Visible);
			Assert.Equal(Defaults, Rows(qc.QueryCondition));
			Assert.EndsWith("|含累计发生为零=是|显示方式=分公司", Rows(qc.TitleCondition));
		}

		[Fact]
		public void PeriodAndMoneyRulesKeepRangesInOrder()
		{
			Cwzz_CusAccBalanceQc qc = new Cwzz_CusAccBalanceQc();
			Ui.Run(() => qc.ShowDialog(), f =>
			{
				Ui.Find<HNumericUpDown>(f, "PeriodBegin").Value = 6;
				Ui.Find<HNumericUpDown>(f, "KjYearBegin").Value = 2027;
				Ui.Find<HNumericUpDown>(f, "PeriodEnd").Value = 3;
				Ui.Type(f, "MoneyEndBegin", "500");
				Ui.Type(f, "MoneyEndEnd", "100");
				Ui.Type(f, "MoneyEndBegin", "abc");
				Ui.Type(f, "MoneyEndEnd", "");
				Ui.Ok(f);
			});
			// In the expected row the end year follows begin year 2027, and the begin period drops
			// to end period 3. Both money bounds end at 100, even though 500 and then abc were
			// typed as the lower bound and the upper bound was cleared.
			Assert.Contains("KjYearBegin=2027|PeriodBegin=3|KjYearEnd=2027|PeriodEnd=3|CusCode=|MoneyEndBegin=100|MoneyEndEnd=100|", Rows(qc.QueryCondition));
		}

		[Fact]
		public void DefaultButtonResumesEveryInput()
		{
			Cwzz_CusAccBalanceQc qc = new Cwzz_CusAccBalanceQc();
			Ui.Run(() => qc.ShowDialog(), f =>
			{
				Ui.Find<HNumericUpDown>(f, "KjYearEnd").Value = 2030;
				Ui.Type(f, "CusCode", "C002");
				Ui.Find<InputComboBox>(f, "ShowMode").SelectedValue = "1";
				// Defaults undoes the changed year, customer and display mode, so the result
				// equals Defaults.
				Ui.Find<System.Windows.Forms.Button>(f, "DefaultButton").PerformClick();
				Ui.Ok(f);
			});
			Assert.Equal(Defaults, Rows(qc.QueryCondition));
		}
	}
}
