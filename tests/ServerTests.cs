/*
 * Calls the server's Execute directly with an operation code and a condition table, then checks
 * the returned rows or the exception message.
 */
using System.Data;
using System.Linq;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Cwzz.Tests
{
	public class ServerTests
	{
		/// <summary>
		/// Appended after each case's own condition, so a case that sets ShowMode=1 overrides the 0
		/// here.
		/// </summary>
		const string Year2026 = "KjYearBegin=2026|PeriodBegin=1|KjYearEnd=2026|PeriodEnd=12|ShowMode=0";

		//条件写作 名称=值|…，同名取前者
		static DataTable Query(string sOperation, string sCondition)
		{
			DataTable dt = new CreatorQueryConditionTable().Creator();
			foreach (string s in sCondition.Split('|'))
				dt.Rows.Add(s.Split('='));
			DataSet dsin = new AccessDataSet().CreatInDataSet(sOperation);
			dsin.Tables.Add(dt);
			DataSet dsout = null;
			bool bOk = StaticVariable.sZENLEREXWebService.Execute(dsin, ref dsout);
			// ReturnTable must exist exactly when Execute reports success. Otherwise table 0 is
			// the Exception table.
			Assert.Equal(bOk, dsout.Tables.Contains("ReturnTable"));
			return dsout.Tables[0];
		}

		[Theory]
		[InlineData("CusCode=C001|BalanceOri=贷", "01/2203=贷6000")]
		[InlineData("CusCode=C001|MoneyEndBegin=4000|MoneyEndEnd=5500", "01/1122=借5000")]
		[InlineData("CusCode=C001|ShowMode=1", "/1122=借8000 /112201=借34500 /2203=贷6000")]
		[InlineData("CusCode=C003|IsIncludeNotBook=1", "01/1122=借10800")]
		[InlineData("CusCode=C002|IsIncludeEndBalanceZero=0", "02/112201=借14200 02/2203=贷2000")]
		[InlineData("CusCode=C002|PeriodBegin=4|IsIncludeActMoneyZero=0", "02/2203=贷2000")]
		[InlineData("CusCode=C002|PeriodBegin=4|IsIncludeSumMoneyZero=0", "02/1122=平0 02/2203=贷2000")]
		public void BalanceRowsFollowConditionFilters(string sCondition, string sExpected)
		{
			DataTable dt = Query("Cwzz_CusAccBalanceList_Query", sCondition + "|" + Year2026);
			// Each row is written as company/account=direction followed by end money. With
			// ShowMode=1 the company is blank, which gives /1122.
			Assert.Equal(sExpected, string.Join(" ", dt.Rows.Cast<DataRow>().Select(r => r["CompanyID"] + "/" + r["AccCode"] + "=" + r["EndBalanceOri"] + r["MoneyEnd"])));
		}

		[Fact]
		public void UnknownOperationAnswersException()
		{
			Assert.Equal("未知的服务器操作：Cwzz_Unknown", Query("Cwzz_Unknown", Year2026).Rows[0]["Message"]);
		}
	}
}
