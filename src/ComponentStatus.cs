/*
 * A tabular report with one row per component. A header of labels sits above detail rows of text
 * boxes whose backgrounds alternate between transparent and a pale shade. The constructor loads
 * the layout from an embedded resource and wires the controls to fields by section and index. The
 * caller then picks the bound table through DataTableName. Row shading relies on a counter that
 * increments as each detail row is formatted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ARTemplate
{
	/// <summary>
	/// ComponentStatus 的摘要说明。
	/// </summary>
	public class ComponentStatus : DataDynamics.ActiveReports.ActiveReport, IReportGeneral
	{
		private string dataTableName_;
		/// <summary>
		/// Setting this also sets DataMember, so the report binds to the named table of its data
		/// source.
		/// </summary>
		public string DataTableName
		{
			set
			{
				this.DataMember = value;
				dataTableName_ = value;
			}
			get
			{
				return dataTableName_;
			}
		}
		private string legend_;
		public string Legend
		{
			set
			{
				legend_ = value;
			}
			get
			{
				return legend_;
			}
		}
				 
		/// <summary>
		/// Counts the detail rows formatted so far; its parity picks each row's background.
		/// </summary>
		private int colorIdx = 0;
		/// <summary>
		/// Filled in InitializeReport by casting DataSource to an XML data source.
		/// </summary>
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Label Label11 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Label Label12 = null;
		private DataDynamics.ActiveReports.Label Label13 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox component_ = null;
		private DataDynamics.ActiveReports.TextBox deployedVersion_ = null;
		private DataDynamics.ActiveReports.TextBox reqVersion_ = null;
		private DataDynamics.ActiveReports.TextBox deployedCount_ = null;
		private DataDynamics.ActiveReports.TextBox undeployedCount_ = null;
		private DataDynamics.ActiveReports.TextBox totalCount_ = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		/// <summary>
		/// The layout and control fields exist only after InitializeReport, so nothing can use the
		/// text boxes before construction finishes.
		/// </summary>
		public ComponentStatus()
		{
			//
			// 必须调用此方法来初始化 ActiveReport1 对象 设计器支持所必需的
			//
			InitializeReport();
		}
		private void ComponentStatus_DataInitialize(object sender, System.EventArgs eArgs)
		{
		}

		/// <summary>
		/// 隔行显示颜色
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// The counter is incremented before the test: the first row gives 1, which is odd, so
			// it stays transparent, and the second gives 2, so it is shaded.
			if((++colorIdx)%2 ==1)
			{
				// All six detail text boxes get the same color, so the whole row reads as one
				// band.
				this.component_.BackColor = this.deployedVersion_.BackColor = this.reqVersion_.BackColor = this.undeployedCount_.BackColor = this.deployedCount_.BackColor =  this.totalCount_.BackColor = Color.Transparent;
			}
			else
			{
				this.component_.BackColor = this.deployedVersion_.BackColor = this.reqVersion_.BackColor = this.undeployedCount_.BackColor = this.deployedCount_.BackColor =  this.totalCount_.BackColor = Color.FromArgb(236,236,219);
			}
		}
		#region ActiveReports 设计器生成的代码
		public void InitializeReport()
		{
			// The resource name must match the embedded .rpx, or no layout is loaded.
			this.LoadLayout(this.GetType(), "ARTemplate.ComponentStatus.rpx");
			this.ds = ((DataDynamics.ActiveReports.DataSources.XMLDataSource)(this.DataSource));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			// Controls are taken by position, so the order of controls in each section of the .rpx
			// must match these indexes and types, or the casts fail.
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Label11 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.Label12 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.Label13 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
			this.component_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.deployedVersion_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.reqVersion_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.deployedCount_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.undeployedCount_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.totalCount_ = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[0]));
			this.DataInitialize += new System.EventHandler(this.ComponentStatus_DataInitialize);
			// The handler is attached only after the detail text boxes are assigned, because it
			// writes to all of them.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion
	}

}
