/*
 * Configures a list form whose style code and server query operation drive FrmList's columns,
 * inputs and query. When a caller sets AssQueryFlag, QueryCondition and CompanyID before showing
 * it, the form lists those conditions, fills the company box and queries on load.
 */
using System;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Cwzz
{
	/// <summary>
	/// 客户明细账：由客户余额表级联打开
	/// </summary>
	public class Cwzz_CusAccDetailList : ZENLEREX.Win.Frm.FrmList
	{
		//是否级联查询
		public bool AssQueryFlag;
		//传递显示的公司
		public string CompanyID;

		public Cwzz_CusAccDetailList()
		{
			this.InputControlsStylesCode = "Cwzz_CusAccDetailList";
			this.Name = "Cwzz_CusAccDetailList";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerQueryOperationObjectCode = "Cwzz_CusAccDetailList_Query";
			this.Size = new System.Drawing.Size(800, 500);
			this.Text = "客户明细账";
			this.Load += new EventHandler(this.Cwzz_CusAccDetailList_Load);
		}

		private void Cwzz_CusAccDetailList_Load(object sender, EventArgs e)
		{
			if (!this.AssQueryFlag)
				return;
			new ZENLEREX.Win.Frm.CommonProcess().BrowseRowData(this.TitleBar, "QueryCondition", this.QueryCondition);
			// FindControl returns null when the style defines no CompanyID control, so this line
			// needs that control to exist.
			CommonFunction.FindControl(this, "CompanyID").Text = this.CompanyID;
			this.QueryOperation();
		}
	}
}
