// 应用服务器替身（stub）：真实的 ZENLEREX 应用服务器（Web 服务）此处无法获得。
// 本类在进程内读取账簿文件（DataSet XML；appSettings 键 LedgerFile，缺省为 SampleLedger.xml），
// 按查询条件计算客户范围、客户余额与客户明细。
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;

namespace ZENLEREX.Win.Common
{
	public class ZENLEREXWebService
	{
		//金额、外币、数量
		private static readonly string[] sKinds = { "Money", "FMoney", "Quan" };
		private DataTable dtqc;

		public bool Execute(DataSet dsin, ref DataSet dsout)
		{
			dsout = new DataSet();
			try
			{
				DataSet dsLedger = new DataSet();
				dsLedger.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["LedgerFile"] ?? "SampleLedger.xml"));
				dtqc = dsin.Tables["QueryCondition"];
				string sOperation = dsin.Tables["Operation"].Rows[0]["Code"].ToString();
				DataTable dt;
				if (sOperation == "Cwzz_CusAccBalance_QuerySome")
					dt = QuerySome(dsLedger);
				else if (sOperation == "Cwzz_CusAccBalanceList_Query")
					dt = BalanceList(dsLedger);
				else if (sOperation == "Cwzz_CusAccDetailList_Query")
					dt = DetailList(dsLedger);
				else
					throw new NotSupportedException("未知的服务器操作：" + sOperation);
				dt.TableName = "ReturnTable";
				dsout.Tables.Add(dt);
				return true;
			}
			catch (Exception ex)
			{
				dsout.Tables.Add("Exception").Columns.Add("Message");
				dsout.Tables["Exception"].Rows.Add(ex.Message);
				return false;
			}
		}

		private string V(string sName) => GetQueryConditionValue.GetValue(dtqc, sName);
		private static decimal D(object o) => decimal.TryParse(o.ToString(), out decimal d) ? d : 0;
		private int Period(string sYear, string sPeriod) => int.Parse(V(sYear)) * 100 + int.Parse(V(sPeriod));
		private static int Period(DataRow dr) => int.Parse(dr["KjYear"].ToString()) * 100 + int.Parse(dr["Period"].ToString());
		private static decimal Balance(IEnumerable<DataRow> rows, string sKind) => rows.Sum(dr => D(dr[sKind + "DR"]) - D(dr[sKind + "CR"]));
		private static string Direction(decimal d) => d > 0 ? "借" : d < 0 ? "贷" : "平";
		private static DataRow Find(DataSet ds, string sTable, string sKey, object oValue) => ds.Tables[sTable].Select(sKey + "='" + oValue + "'")[0];
		private bool Fits(DataRow dr, string sName) => V(sName) == "" || dr[sName].ToString() == V(sName);

		//条件中的公司、客户、科目（空为全部），记账标志，截至结束期间的分录
		private IEnumerable<DataRow> Entries(DataSet ds)
		{
			int iEnd = Period("KjYearEnd", "PeriodEnd");
			return ds.Tables["Entry"].Rows.Cast<DataRow>().Where(dr => Fits(dr, "CompanyID") && Fits(dr, "CusCode") && Fits(dr, "AccCode")
				&& (V("IsIncludeNotBook") == "1" || dr["IsBook"].ToString() == "1") && Period(dr) <= iEnd).OrderBy(Period);
		}

		private static DataTable NewTable(string sText, string sMoney)
		{
			DataTable dt = new DataTable();
			foreach (string s in sText.Split(' '))
				dt.Columns.Add(s);
			foreach (string s in sMoney.Split(' '))
				dt.Columns.Add(s, typeof(decimal));
			return dt;
		}

		private DataTable QuerySome(DataSet ds)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("CusCode");
			dt.Columns.Add("CusName");
			foreach (string s in Entries(ds).Select(dr => dr["CusCode"].ToString()).Distinct().OrderBy(s => s))
				dt.Rows.Add(s, Find(ds, "Customer", "CusCode", s)["CusName"]);
			return dt;
		}

		//每个科目（ShowMode 为 0 时按公司分列）的期初、本期、本年累计与期末
		private DataTable BalanceList(DataSet ds)
		{
			int iBegin = Period("KjYearBegin", "PeriodBegin"), iYear = int.Parse(V("KjYearEnd")) * 100;
			string[] sParts = { "Start", "DR", "CR", "SumDR", "SumCR", "End" };
			DataTable dt = NewTable("CompanyID CompanyName CusCode CusName AccCode AccName ForeignCurrName StartBalanceOri EndBalanceOri",
				string.Join(" ", sKinds.SelectMany(k => sParts.Select(s => k + s))) + " MoneyStartDR MoneyStartCR MoneyEndDR MoneyEndCR OnlyMoneyDR OnlyMoneyCR OnlyMoneySumDR OnlyMoneySumCR PriceStart PriceEnd FPriceStart FPriceEnd");
			decimal dEndBegin = D(V("MoneyEndBegin")), dEndEnd = D(V("MoneyEndEnd"));
			foreach (var g in Entries(ds).GroupBy(dr => new { Company = V("ShowMode") == "0" ? dr["CompanyID"].ToString() : "", Acc = dr["AccCode"].ToString() }).OrderBy(g => g.Key.Company + g.Key.Acc))
			{
				DataRow drAcc = Find(ds, "Account", "AccCode", g.Key.Acc), drNew = dt.NewRow();
				drNew["CompanyID"] = g.Key.Company;
				drNew["CompanyName"] = g.Key.Company == "" ? "" : Find(ds, "Company", "CompanyID", g.Key.Company)["CompanyName"];
				drNew["CusCode"] = g.First()["CusCode"];
				drNew["CusName"] = Find(ds, "Customer", "CusCode", drNew["CusCode"])["CusName"];
				drNew["AccCode"] = g.Key.Acc;
				drNew["AccName"] = drAcc["AccName"];
				drNew["ForeignCurrName"] = drAcc["ForeignCurrName"];
				IEnumerable<DataRow> period = g.Where(dr => Period(dr) >= iBegin), year = g.Where(dr => Period(dr) > iYear);
				foreach (string k in sKinds)
				{
					drNew[k + "Start"] = Balance(g.Where(dr => Period(dr) < iBegin), k);
					drNew[k + "DR"] = period.Sum(dr => D(dr[k + "DR"]));
					drNew[k + "CR"] = period.Sum(dr => D(dr[k + "CR"]));
					drNew[k + "SumDR"] = year.Sum(dr => D(dr[k + "DR"]));
					drNew[k + "SumCR"] = year.Sum(dr => D(dr[k + "CR"]));
					drNew[k + "End"] = Balance(g, k);
				}
				//余额按金额方向显示为正数，外币与数量随之
				foreach (string s in new[] { "Start", "End" })
				{
					decimal dMoney = (decimal)drNew["Money" + s];
					drNew[s + "BalanceOri"] = Direction(dMoney);
					drNew["Money" + s + "DR"] = Math.Max(dMoney, 0);
					drNew["Money" + s + "CR"] = Math.Max(-dMoney, 0);
					foreach (string k in sKinds)
						drNew[k + s] = (decimal)drNew[k + s] * (dMoney < 0 ? -1 : 1);
					decimal dQuan = (decimal)drNew["Quan" + s];
					drNew["Price" + s] = dQuan == 0 ? 0 : Math.Round((decimal)drNew["Money" + s] / dQuan, 2);
					drNew["FPrice" + s] = dQuan == 0 ? 0 : Math.Round((decimal)drNew["FMoney" + s] / dQuan, 2);
				}
				foreach (string s in new[] { "DR", "CR", "SumDR", "SumCR" })
					drNew["OnlyMoney" + s] = drNew["Money" + s];
				decimal dEnd = (decimal)drNew["MoneyEnd"];
				if ((V("BalanceOri") == "" || V("BalanceOri") == drNew["EndBalanceOri"].ToString()) && dEnd >= dEndBegin && (dEndEnd == 0 || dEnd <= dEndEnd)
					&& (V("IsIncludeActMoneyZero") != "0" || (decimal)drNew["MoneyDR"] != 0 || (decimal)drNew["MoneyCR"] != 0)
					&& (V("IsIncludeEndBalanceZero") != "0" || dEnd != 0)
					&& (V("IsIncludeSumMoneyZero") != "0" || (decimal)drNew["MoneySumDR"] != 0 || (decimal)drNew["MoneySumCR"] != 0))
					dt.Rows.Add(drNew);
			}
			return dt;
		}

		//期初余额行与各分录，带滚动余额及方向
		private DataTable DetailList(DataSet ds)
		{
			int iBegin = Period("KjYearBegin", "PeriodBegin");
			List<DataRow> entries = Entries(ds).ToList();
			decimal dBalance = Balance(entries.Where(dr => Period(dr) < iBegin), "Money");
			DataTable dt = NewTable("KjYear Period VoucherNo Summary BalanceOri", "MoneyDR MoneyCR Balance");
			dt.Rows.Add(V("KjYearBegin"), V("PeriodBegin"), "", "期初余额", Direction(dBalance), null, null, Math.Abs(dBalance));
			foreach (DataRow dr in entries.Where(dr => Period(dr) >= iBegin))
			{
				dBalance += D(dr["MoneyDR"]) - D(dr["MoneyCR"]);
				dt.Rows.Add(dr["KjYear"], dr["Period"], dr["VoucherNo"], dr["Summary"], Direction(dBalance), D(dr["MoneyDR"]), D(dr["MoneyCR"]), Math.Abs(dBalance));
			}
			return dt;
		}
	}
}
