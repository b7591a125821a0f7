/*
 * A small tabular report with two header labels and two detail text boxes, one for a duration and
 * one for a machine count. The constructor loads the layout from an embedded resource and assigns
 * the controls to fields by section and index. No event handlers or data logic are attached.
 */
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ARTemplate
{
	/// <summary>
	/// DeploymentStatusTable 的摘要说明。
	/// </summary>
	public class DeploymentStatusTable : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Filled in InitializeReport by casting DataSource to an XML data source.
		/// </summary>
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtduration = null;
		private DataDynamics.ActiveReports.TextBox txtmachineCount = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;

		
		public DeploymentStatusTable()
		{
			//
			// 必须调用此方法来初始化 ActiveReport1 对象 设计器支持所必需的
			//
			InitializeReport();
		}

		#region ActiveReports 设计器生成的代码
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.DeploymentStatusTable.rpx");
			this.ds = ((DataDynamics.ActiveReports.DataSources.XMLDataSource)(this.DataSource));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			// Fields are bound by position, so the .rpx must keep these sections, controls and
			// their order and types.
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.txtduration = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtmachineCount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
		}

		#endregion
	}
}
