/*
 * Shows customer account balances in a grid, one customer at a time, and lets the user open a
 * detail list for the selected account. Query conditions come either from the Cwzz_CusAccBalanceQc
 * dialog or, in cascaded mode (AssQueryFlag), from the QueryCondition a caller set before showing
 * the form. These conditions are kept in dsQueryConditionForm. FillAccCode asks the web service
 * for the matching customers and binds them to the CusCode combo. Requery then builds a
 * single-customer condition set and runs the base query. ChangeHeader and DisplayAccSum decide
 * which grid columns are visible, based on the AccFormat combo value, the stored show mode and the
 * cumulative toggle button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Cwzz
{
	/// <summary>
	/// Summary description for Cwzz_CusAccBalanceList.
	/// </summary>
	public class Cwzz_CusAccBalanceList : ZENLEREX.Win.Frm.FrmList
	{
		#region 变量定义区域
		/// <summary>
		/// 当前工具栏处理
		/// </summary>
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton AccSumButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton DetailQueryButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Full condition set from the dialog or the caller. UserQueryCondition and FillAccCode
		/// read its "QueryCondition" table. It starts with no tables, so UserQueryCondition returns
		/// an empty set until conditions are supplied.
		/// </summary>
		private System.Data.DataSet dsQueryConditionForm = new System.Data.DataSet();
		//记录客户代码条件
		private string sCusCode="";
		/// <summary>
		/// Cleared while QueryButtonOperation applies new conditions, so combo change events raised
		/// by FillAccCode's rebinding do not trigger Requery or ChangeHeader. The change handler
		/// returns at once while this is false.
		/// </summary>
		private bool blFlag=true;
		//记录客户汇总方式
		private string sShowMode="0";
		#endregion

		#region 新增代码
		//查询会计科目范围
		private DataTable _QueryAccCodeRange = null;
		[Category("新增"),Description("查询会计科目范围")]
		public DataTable QueryAccCodeRange
		{
			get
			{
				return _QueryAccCodeRange;
			}
			set
			{
				_QueryAccCodeRange = value;
			}
		}
		//是否级联查询
		private bool _AssQueryFlag;
		/// <summary>
		/// When true, Load takes its conditions from QueryCondition instead of showing the dialog.
		/// DetailQueryButtonOperation sets it on the detail form it opens.
		/// </summary>
		[Category("新增"),Description("是否级联查询")]
		public bool AssQueryFlag
		{
			get
			{
				return _AssQueryFlag;
			}
			set
			{
				_AssQueryFlag = value;
			}
		}

		//查询客户范围
		private DataTable _QueryCodeRange = null;
		/// <summary>
		/// Set by FillAccCode to the service's ReturnTable; its DefaultView is bound to the CusCode
		/// combo, with CusName displayed and CusCode as the value.
		/// </summary>
		[Category("新增"),Description("查询客户范围")]
		public DataTable QueryCodeRange
		{
			get
			{
				return _QueryCodeRange;
			}
			set
			{
				_QueryCodeRange = value;
			}
		}

		//查询客户科目
		private string _sCusCode;
		/// <summary>
		/// In cascaded mode Load trims this and selects it in the CusCode combo before the first
		/// query.
		/// </summary>
		[Category("新增"),Description("传递显示的科目")]
		public string CusCode
		{
			get
			{
				return _sCusCode;
			}
			set
			{
				_sCusCode=value;
			}
		}
		//查询公司
		private string _sCompanyID;
		/// <summary>
		/// In cascaded mode Load writes this into the CompanyID control's text.
		/// </summary>
		[Category("新增"),Description("传递显示的公司")]
		public string CompanyID
		{
			get
			{
				return _sCompanyID;
			}
			set
			{
				_sCompanyID=value;
			}
		}
		#endregion
		public Cwzz_CusAccBalanceList()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cwzz_CusAccBalanceList));
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.AccSumButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.DetailQueryButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.gridQuery1.Location = new System.Drawing.Point(0, 90);
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Rows.DefaultSize = 18;
			this.gridQuery1.Size = new System.Drawing.Size(592, 233);
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.AccSumButton,
																							this.toolBarButton1,
																							this.QueryButton,
																							this.RefreshButton,
																							this.toolBarButton4,
																							this.DetailQueryButton,
																							this.toolBarButton2,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(592, 48);
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "列表查询条件";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// AccSumButton
			// 
			this.AccSumButton.ImageIndex = 14;
			this.AccSumButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.AccSumButton.Tag = "AccSumButton";
			this.AccSumButton.Text = "累计";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// DetailQueryButton
			// 
			this.DetailQueryButton.ImageIndex = 13;
			this.DetailQueryButton.Tag = "DetailQueryButton";
			this.DetailQueryButton.Text = "明细";
			// 
			// Cwzz_CusAccBalanceList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "Cwzz_CusAccBalanceList";
			this.Name = "Cwzz_CusAccBalanceList";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerQueryOperationObjectCode = "Cwzz_CusAccBalanceList_Query";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.Cwzz_CusAccBalanceList_InputComboBoxSelectedIndexChanged);
			this.Load += new System.EventHandler(this.Cwzz_CusAccBalanceList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion
		#region 处理函数
		/// <summary>
		/// With bShowDialog true, shows the condition dialog modally. A null QueryCondition from
		/// the dialog is treated as cancel, and the method returns without querying. Otherwise the
		/// new conditions are stored, shown in the title bar, CusCode and ShowMode are extracted
		/// and the customer combo is refilled. With false it simply reruns the query on the stored
		/// conditions. Either way the column layout is reapplied for the current AccFormat value
		/// afterwards.
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)
		{
			Cwzz_CusAccBalanceQc frmcusaccqc;
			if(bShowDialog)
			{
				frmcusaccqc = new Cwzz_CusAccBalanceQc();
				frmcusaccqc.ShowDialog();
				if (frmcusaccqc.QueryCondition !=null)
				{
					dsQueryConditionForm=frmcusaccqc.QueryCondition;
					// Suppresses the combo change handler while FillAccCode rebinds the customer
					// list; it is restored right after.
					blFlag=false;
					//Show selected Values in Browse Area
					ZENLEREX.Win.Frm.CommonProcess comProcess=new ZENLEREX.Win.Frm.CommonProcess();
					comProcess.BrowseRowData(this.TitleBar,"QueryCondition",frmcusaccqc.TitleCondition);
					sCusCode=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(dsQueryConditionForm.Tables["QueryCondition"],"CusCode");
					sShowMode=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(dsQueryConditionForm.Tables["QueryCondition"],"ShowMode");

					// Must follow the reads of sCusCode and sShowMode: FillAccCode reselects
					// sCusCode, and ChangeHeader (called below) depends on sShowMode.
					FillAccCode();
					blFlag=true;
				}
					//on Cancel nothing to do
				else
					return;
			}

			//Do the query
			this.Requery();
			ZENLEREX.Win.UserControl.InputComboBox acf=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"AccFormat");
			ChangeHeader(acf.Value.ToString());
		}
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons without a Tag, such as the separators, are ignored; dispatch is by the Tag
			// string set in InitializeComponent.
			if(e.Button.Tag == null)
				return;
			switch(e.Button.Tag.ToString())
			{
					//统计科目
				case "AccSumButton":
					// AccSumButton is a toggle button; DisplayAccSum reads its Pushed state to
					// show or hide the cumulative columns.
					this.DisplayAccSum();
					break;
				case "QueryButton":
					this.QueryButtonOperation(true);
					break;
					//refresh the result from server
				case "RefreshButton":
					// Refresh reruns the query with the stored conditions without reopening the
					// dialog.
					this.QueryButtonOperation(false);
					break;
				case "DetailQueryButton":
					DetailQueryButtonOperation();
					break;
				case "SysHelpButton":
					// Raises F1 as a key press instead of calling any help code directly.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					this.Close();
					break;
			}
		}

		/// <summary>
		/// Sets the column layout before any data arrives, then loads data in one of two ways:
		/// normal mode through QueryButtonOperation, or cascaded mode from caller-supplied
		/// properties.
		/// </summary>
		private void Cwzz_CusAccBalanceList_Load(object sender, System.EventArgs e)
		{
			//初始化列配置
			ZENLEREX.Win.UserControl.InputComboBox acf=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"AccFormat");
			ChangeHeader(acf.Value.ToString());

			// In normal mode ShowFormQuery chooses between querying straight away (true) and
			// opening the condition dialog first (false).
			if (!this.AssQueryFlag)
			{
				if(this.ShowFormQuery==true)
					QueryButtonOperation(false); 
				if(this.ShowFormQuery==false)
					QueryButtonOperation(true); 
			}
			else
			{
				// Stores a copy of the caller's conditions. UserQueryCondition reads from this
				// copy, and Requery later replaces QueryCondition itself with a single-customer
				// set.
				dsQueryConditionForm=this.QueryCondition.Copy();
				// Unhooks the combo handler so that FillAccCode's rebinding and the SelectedValue
				// assignment below do not fire Requery early. It is rehooked just before the
				// explicit Requery.
				this.InputComboBoxSelectedIndexChanged-=new EventHandler(this.Cwzz_CusAccBalanceList_InputComboBoxSelectedIndexChanged);
				// Depends on dsQueryConditionForm having been set on the line above.
				FillAccCode();
				ZENLEREX.Win.Frm.CommonProcess comProcess=new ZENLEREX.Win.Frm.CommonProcess();
				comProcess.BrowseRowData(this.TitleBar,"QueryCondition",this.QueryCondition);
				ZENLEREX.Win.UserControl.InputComboBox CusCodeControl=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CusCode");
				//控制公司查询
				Control CompanyIDControl=ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CompanyID"); 
				CompanyIDControl.Text=this.CompanyID;		
				// Selecting the caller's customer here is what gives UserQueryCondition a
				// non-blank CusCode value, so the following Requery actually queries.
				CusCodeControl.SelectedValue=this.CusCode.Trim();
				this.InputComboBoxSelectedIndexChanged+=new EventHandler(this.Cwzz_CusAccBalanceList_InputComboBoxSelectedIndexChanged);
				//Do the query
				this.Requery();

				Control ctrl=ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CompanyID"); 
				ctrl.Text=this.CompanyID;
				
			}		
			
		}
		/// <summary>
		/// 获取当前会计科目号
		/// </summary>
		/// <returns></returns>
		private string GetCurrentRowAccCode()
		{
			// Returns the AccCode of the current grid row. It returns empty when no row is current
			// (Row below zero), when the cell is null or empty, or when reading the cell throws.
			string sAccNo="";
			if (this.gridQuery1.Row<0)
				return sAccNo;
			if (this.gridQuery1[this.gridQuery1.Row,"AccCode"]!=null &&this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString()!="")
			{
				try
				{
					sAccNo=this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString();
				}
				catch
				{}
			}
			return sAccNo;
		}
		/// <summary>
		/// Builds a new single-table condition set for the customer selected in the CusCode combo.
		/// Each other value is copied by name from the stored conditions. It returns a DataSet with
		/// no tables when the combo value is blank or no conditions are stored; callers read that
		/// as "nothing to query".
		/// </summary>
		private void UserQueryCondition(out DataSet dsQueryCondition)
		{
			dsQueryCondition=new DataSet();
			ZENLEREX.Win.UserControl.InputComboBox CusCodeControl=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CusCode");
			if (CusCodeControl.Value.ToString().Trim()=="")
				return;
			if(this.dsQueryConditionForm.Tables.Count==0||this.dsQueryConditionForm.Tables["QueryCondition"].Rows.Count==0)
				return;
			//using  dsQueryConditionForm,copy all condition 
			ZENLEREX.Win.Common.CreatorQueryConditionTable cdQcConditionTable=new ZENLEREX.Win.Common.CreatorQueryConditionTable();
			// The table comes from CreatorQueryConditionTable and is filled as Name/Value rows.
			System.Data.DataTable dtqccondition=cdQcConditionTable.Creator();

			DataRow drnewRow;
			drnewRow=dtqccondition.NewRow();
			// CusCode, CusCodeBegin and CusCodeEnd all get the same value, so the range covers
			// exactly one customer. For example, a selection of C001 gives the range C001 to C001.
			drnewRow["Name"]="CusCode";
			drnewRow["Value"]=CusCodeControl.Value;
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="CusCodeBegin";
			drnewRow["Value"]=CusCodeControl.Value;
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="CusCodeEnd";
			drnewRow["Value"]=CusCodeControl.Value;
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="KjYearBegin";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"KjYearBegin"); 
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="PeriodBegin";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"PeriodBegin");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="KjYearEnd";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"KjYearEnd");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="PeriodEnd";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"PeriodEnd");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="MoneyEndBegin";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"MoneyEndBegin");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="MoneyEndEnd";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"MoneyEndEnd");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="BalanceOri";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"BalanceOri");
			dtqccondition.Rows.Add(drnewRow);
//			新增is_include_not_book包含表外科目余额查询
			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="IsIncludeNotBook";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"IsIncludeNotBook");
			dtqccondition.Rows.Add(drnewRow);

			//新增is_include_act_money_zero
			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="IsIncludeActMoneyZero";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"IsIncludeActMoneyZero");
			dtqccondition.Rows.Add(drnewRow);

			//新增is_include_end_balance_zero
			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="IsIncludeEndBalanceZero";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"IsIncludeEndBalanceZero");
			dtqccondition.Rows.Add(drnewRow);

			//新增is_include_sum_money_zero
			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="IsIncludeSumMoneyZero";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"IsIncludeSumMoneyZero");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="CompanyID";
			drnewRow["Value"]=	ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"CompanyID");
			dtqccondition.Rows.Add(drnewRow);

			drnewRow=dtqccondition.NewRow();
			drnewRow["Name"]="ShowMode";
			drnewRow["Value"]=ZENLEREX.Win.Common.GetQueryConditionValue.GetValue(this.dsQueryConditionForm.Tables["QueryCondition"],"ShowMode"); 
			dtqccondition.Rows.Add(drnewRow);


			// The table is added only here, so every early return above leaves the out set with
			// zero tables.
			dsQueryCondition.Tables.Add(dtqccondition);
		}
		//明细查询
		private void DetailQueryButtonOperation()
		{
			// Opens the detail list for the selected customer and the account in the current grid
			// row. It starts from UserQueryCondition's table and adds the account, the customer
			// range and fixed display settings. Nothing opens if there is no selected customer, no
			// stored conditions or no current account.
			string sAccCode=string.Empty;
			string sAccName=string.Empty;
			DataSet dsqc;
			ZENLEREX.Win.UserControl.InputComboBox CusCodeControl=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CusCode");

			UserQueryCondition(out dsqc);
			// UserQueryCondition always assigns a DataSet, so the table count is what detects its
			// early returns.
			if(dsqc==null ||dsqc.Tables.Count==0)
				return;
			sAccCode=GetCurrentAccCode();
			sAccName=GetCurrentAccCodeName();
			// An empty code or name means the grid has no data or the current row's AccCode is
			// blank.
			if(sAccCode=="")
				return;
			if(sAccName=="")
				return;
			DataRow drnewrow;
			drnewrow=dsqc.Tables[0].NewRow();
			drnewrow["Name"]="AccCode";
			drnewrow["Value"]=sAccCode;
			dsqc.Tables[0].Rows.Add(drnewrow);

			drnewrow=dsqc.Tables[0].NewRow();
			drnewrow["Name"]="AccCodeName";
			drnewrow["Value"]=sAccName;
			dsqc.Tables[0].Rows.Add(drnewrow);

			drnewrow = dsqc.Tables[0].NewRow();
			drnewrow["Name"]="CusCodeBegin";
			drnewrow["Value"]=CusCodeControl.Value.ToString().Trim();
			dsqc.Tables[0].Rows.Add(drnewrow);

			drnewrow = dsqc.Tables[0].NewRow();
			drnewrow["Name"]="CusCodeEnd";
			drnewrow["Value"]=CusCodeControl.Value.ToString().Trim();
			dsqc.Tables[0].Rows.Add(drnewrow);

			drnewrow=dsqc.Tables[0].NewRow();
			// Fixed values passed to the detail form: "0" for IsPrecedeFollow and
			// IsPreBalanceZeroNotShow, and 30 rows per page.
			drnewrow["Name"]="IsPrecedeFollow";
			drnewrow["Value"]="0";
			dsqc.Tables[0].Rows.Add(drnewrow);

			drnewrow=dsqc.Tables[0].NewRow();
			drnewrow["Name"]="RowEveryPage";
			drnewrow["Value"]="30";	
			dsqc.Tables[0].Rows.Add(drnewrow);

			//是否显示期初为0的客户科目明细
			drnewrow=dsqc.Tables[0].NewRow();	
			drnewrow["Name"]="IsPreBalanceZeroNotShow";
			drnewrow["Value"]="0";
			dsqc.Tables[0].Rows.Add(drnewrow);

			// Commits the added rows so the set is handed over with no pending row changes.
			dsqc.AcceptChanges();  

			Cwzz_CusAccDetailList AList=new Cwzz_CusAccDetailList();
			// Both properties are set before Show, so they are in place when the detail form's
			// Load runs.
			AList.AssQueryFlag=true;
			AList.QueryCondition=dsqc;
			Control ctrl=ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CompanyID"); 
			// The company comes from the CompanyID control's current text, not from the stored
			// conditions.
			AList.CompanyID=ctrl.Text;
			// Opens inside the same MDI parent as this form.
			AList.MdiParent=this.MdiParent; 
			AList.Show();
			return;
		}
		private void Cwzz_CusAccBalanceList_InputComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignores change events while new conditions are being applied (see blFlag).
			if(blFlag==false)
				return;
			
			// The cast assumes the event is raised only for InputComboBox controls.
			ZENLEREX.Win.UserControl.InputComboBox tempIcb=(ZENLEREX.Win.UserControl.InputComboBox)sender;
			switch(tempIcb.Name.Trim())
			{
				case "CusCode":
					// A new customer selection reruns the query; the other stored conditions are
					// reused.
					Requery();
					break;
				case "AccFormat":
					//列显示控制
					ChangeHeader(tempIcb.Value.ToString());
					break;
			}
		}
		/// <summary>
		/// Hides every non-fixed column, then shows the set for the given format. CompanyName is
		/// shown only when sShowMode is "0". For example, "01" shows AccCode, AccName and the six
		/// MoneyStart/OnlyMoney/MoneyEnd DR and CR columns. An unrecognised format leaves all data
		/// columns hidden. Redraw is off during the changes to avoid repainting each column.
		/// </summary>
		private void ChangeHeader(string sAccFormat)
		{
			this.gridQuery1.Redraw =false;
			//全部设为不显示
			for(int i=this.gridQuery1.Cols.Fixed;i<this.gridQuery1.Cols.Count;i++)
			{
				this.gridQuery1.Cols[i].Visible = false;
			}
			switch(sAccFormat)
			{
				case "01": //金额式
					if (sShowMode=="0")
						this.gridQuery1.Cols["CompanyName"].Visible =true;
					else
						this.gridQuery1.Cols["CompanyName"].Visible =false;
					this.gridQuery1.Cols["AccCode"].Visible =true;
					this.gridQuery1.Cols["AccName"].Visible =true;
					this.gridQuery1.Cols["MoneyStartDR"].Visible =true;
					this.gridQuery1.Cols["MoneyStartCR"].Visible =true;
					this.gridQuery1.Cols["OnlyMoneyDR"].Visible =true;
					this.gridQuery1.Cols["OnlyMoneyCR"].Visible =true;
					this.gridQuery1.Cols["MoneyEndDR"].Visible =true;
					this.gridQuery1.Cols["MoneyEndCR"].Visible =true;
					break;
				case "02": //外币金额式
					if (sShowMode=="0")
						this.gridQuery1.Cols["CompanyName"].Visible =true;
					else
						this.gridQuery1.Cols["CompanyName"].Visible =false;
					this.gridQuery1.Cols["AccCode"].Visible =true;
					this.gridQuery1.Cols["AccName"].Visible =true;
					this.gridQuery1.Cols["ForeignCurrName"].Visible =true;
					this.gridQuery1.Cols["StartBalanceOri"].Visible =true;
					this.gridQuery1.Cols["FMoneyStart"].Visible =true;
					this.gridQuery1.Cols["MoneyStart"].Visible =true;
					this.gridQuery1.Cols["FMoneyDR"].Visible =true;
					this.gridQuery1.Cols["MoneyDR"].Visible =true;
					this.gridQuery1.Cols["FMoneyCR"].Visible =true;
					this.gridQuery1.Cols["MoneyCR"].Visible =true;
					this.gridQuery1.Cols["EndBalanceOri"].Visible =true;
					this.gridQuery1.Cols["FMoneyEnd"].Visible =true;
					this.gridQuery1.Cols["MoneyEnd"].Visible =true;
					break;
				case "03":   //数量金额式
					if (sShowMode=="0")
						this.gridQuery1.Cols["CompanyName"].Visible =true;
					else
						this.gridQuery1.Cols["CompanyName"].Visible =false;
					this.gridQuery1.Cols["AccCode"].Visible =true;
					this.gridQuery1.Cols["AccName"].Visible =true;
					this.gridQuery1.Cols["StartBalanceOri"].Visible =true;
					this.gridQuery1.Cols["QuanStart"].Visible =true;
					this.gridQuery1.Cols["MoneyStart"].Visible =true;
					this.gridQuery1.Cols["QuanDR"].Visible =true;
					this.gridQuery1.Cols["MoneyDR"].Visible =true;
					this.gridQuery1.Cols["QuanCR"].Visible =true;
					this.gridQuery1.Cols["MoneyCR"].Visible =true;
					this.gridQuery1.Cols["EndBalanceOri"].Visible =true;
					this.gridQuery1.Cols["QuanEnd"].Visible =true;
					this.gridQuery1.Cols["MoneyEnd"].Visible =true;
					this.gridQuery1.Cols["PriceStart"].Visible =true;
					this.gridQuery1.Cols["PriceEnd"].Visible =true;
					break;
				case "04":  //外币数量金额式
					if (sShowMode=="0")
						this.gridQuery1.Cols["CompanyName"].Visible =true;
					else
						this.gridQuery1.Cols["CompanyName"].Visible =false;
					this.gridQuery1.Cols["AccCode"].Visible =true;
					this.gridQuery1.Cols["AccName"].Visible =true;
					this.gridQuery1.Cols["ForeignCurrName"].Visible =true;
					this.gridQuery1.Cols["StartBalanceOri"].Visible =true;
					this.gridQuery1.Cols["QuanStart"].Visible =true;
					this.gridQuery1.Cols["FMoneyStart"].Visible =true;
					this.gridQuery1.Cols["MoneyStart"].Visible =true;
					this.gridQuery1.Cols["QuanDR"].Visible =true;
					this.gridQuery1.Cols["FMoneyDR"].Visible =true;
					this.gridQuery1.Cols["MoneyDR"].Visible =true;
					this.gridQuery1.Cols["QuanCR"].Visible =true;
					this.gridQuery1.Cols["FMoneyCR"].Visible =true;
					this.gridQuery1.Cols["MoneyCR"].Visible =true;
					this.gridQuery1.Cols["EndBalanceOri"].Visible =true;
					this.gridQuery1.Cols["QuanEnd"].Visible =true;
					this.gridQuery1.Cols["FMoneyEnd"].Visible =true;
					this.gridQuery1.Cols["MoneyEnd"].Visible =true;
					this.gridQuery1.Cols["FPriceStart"].Visible =true;
					this.gridQuery1.Cols["FPriceEnd"].Visible =true;
					break;
				default:
					break;
			}
			// Must come after the hiding loop, which would otherwise hide the cumulative columns
			// it turns on.
			DisplayAccSum();
			this.gridQuery1.Redraw =true;
		}
		/// <summary>
		/// Sets the cumulative DR/CR columns for the current AccFormat value to match the toggle
		/// button. Only columns belonging to that format are touched; the others keep their
		/// visibility.
		/// </summary>
		private void DisplayAccSum()
		{
			//是否显示各列的累计
			System.Boolean bDisplay=this.AccSumButton.Pushed;
			this.gridQuery1.Redraw =false;

			ZENLEREX.Win.UserControl.InputComboBox acf=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"AccFormat");

			// Reads the combo itself, trimmed, rather than taking a parameter, so the toolbar can
			// call it on its own.
			switch(acf.Value.ToString().Trim())
			{
				case "01": //金额式
					this.gridQuery1.Cols["OnlyMoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["OnlyMoneySumCR"].Visible =bDisplay;
					break;
				case "02": //外币金额式
					this.gridQuery1.Cols["FMoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["FMoneySumCR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumCR"].Visible =bDisplay;
					break;
				case "03":   //数量金额式
					this.gridQuery1.Cols["QuanSumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["QuanSumCR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumCR"].Visible =bDisplay;
					break;
				case "04":  //外币数量金额式
					this.gridQuery1.Cols["QuanSumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["FMoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumDR"].Visible =bDisplay;
					this.gridQuery1.Cols["QuanSumCR"].Visible =bDisplay;
					this.gridQuery1.Cols["FMoneySumCR"].Visible =bDisplay;
					this.gridQuery1.Cols["MoneySumCR"].Visible =bDisplay;
					break;
				default:
					break;
			}
			this.gridQuery1.Redraw =true;
		}
		/// <summary>
		/// Runs the base query with the single-customer set from UserQueryCondition, using the
		/// server operation code set in InitializeComponent. It returns without querying when no
		/// customer is selected or no conditions are stored.
		/// </summary>
		private void Requery()
		{
			DataSet dsquerycondition;
			this.UserQueryCondition(out dsquerycondition);
			// The short-circuit on Tables.Count keeps the lookup of "QueryCondition" from running
			// on an empty set.
			if(dsquerycondition.Tables.Count==0||dsquerycondition.Tables["QueryCondition"].Rows.Count==0)
				return;
			// Replaces the base QueryCondition, so the caller-supplied set in cascaded mode
			// survives only in dsQueryConditionForm.
			this.QueryCondition=dsquerycondition;
			//Do the query
			base.QueryOperation();
		}
		/// <summary>
		/// Sends the stored conditions to the "Cwzz_CusAccBalance_QuerySome" service operation and
		/// binds the returned customers to the CusCode combo. It returns true only after a
		/// successful bind. An empty result clears the grid, unbinds the combo and shows a message.
		/// A failed call shows the message from the first row of the returned Exception table.
		/// </summary>
		private bool FillAccCode()
		{
			ZENLEREX.Win.Common.AccessDataSet ads=new AccessDataSet();
			DataSet dsin=ads.CreatInDataSet("Cwzz_CusAccBalance_QuerySome");
			// Copied because a DataTable can belong to only one DataSet, and the original stays in
			// dsQueryConditionForm.
			DataTable dt=dsQueryConditionForm.Tables["QueryCondition"].Copy();
			dsin.Tables.Add(dt);
			DataSet dsout=new DataSet();
			if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dsin,ref dsout))
			{
				this.QueryCodeRange=dsout.Tables["ReturnTable"];
				ZENLEREX.Win.UserControl.InputComboBox CusCodeControl=(ZENLEREX.Win.UserControl.InputComboBox)ZENLEREX.Win.Common.CommonFunction.FindControl(this,"CusCode"); 
				if(this.QueryCodeRange==null)
					return false;
				if(QueryCodeRange.Rows.Count==0)
				{
					// Keeps only the fixed header rows, so stale balances from the previous
					// customer set disappear.
					this.gridQuery1.Rows.Count=this.gridQuery1.Rows.Fixed;
					CusCodeControl.DataSource = null;

					MessageWindow.Show("查询客户范围为空！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}		
				else
				{
					CusCodeControl.DisplayMember="CusName";
					CusCodeControl.ValueMember="CusCode";
					CusCodeControl.DataSource = this.QueryCodeRange.DefaultView;	
					
						
					// Reselects the dialog's customer; if it is not in the new list the combo's
					// selection is left to the binding.
					if (sCusCode!="")
						CusCodeControl.SelectedValue=sCusCode;
		
					//释放插入的DataSet
					dsout.Dispose();
					return true;
				}
			}
			else
			{
				MessageWindow.Show(dsout.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return false;
			}
		}
		/// <summary>
		/// Returns the current row's code and name joined by one space, each trimmed; for example,
		/// code 1122 and name Receivables give "1122 Receivables". It is empty when the grid has no
		/// data source or no rows, when AccCode is blank, or when reading a cell throws.
		/// </summary>
		private string GetCurrentAccCodeName()
		{
			string sAccCodeName=string.Empty;
			if (this.gridQuery1.GetGridDataSource()==null ||this.gridQuery1.GetGridDataSource().Rows.Count==0)
				return sAccCodeName;
			if (this.gridQuery1[this.gridQuery1.Row,"AccCode"]!=null  && this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString()!="")
			{
				try
				{
					sAccCodeName=this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString().Trim()+' '+this.gridQuery1[this.gridQuery1.Row,"AccName"].ToString().Trim();
				}
				catch
				{	}
			}
			return sAccCodeName;

			}
		/// <summary>
		/// Same guards as GetCurrentAccCodeName, but returns only the AccCode value, untrimmed;
		/// DetailQueryButtonOperation passes it on as the AccCode condition.
		/// </summary>
		private string GetCurrentAccCode()
		{
			string sAccNo=string.Empty;
			if (this.gridQuery1.GetGridDataSource()==null ||this.gridQuery1.GetGridDataSource().Rows.Count==0)
				return sAccNo;
			if (this.gridQuery1[this.gridQuery1.Row,"AccCode"]!=null  && this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString()!="")
			{
				try
				{
					sAccNo=this.gridQuery1[this.gridQuery1.Row,"AccCode"].ToString();
				}
				catch
				{	}
			}
			return sAccNo;

		}
		#endregion
	}
}
