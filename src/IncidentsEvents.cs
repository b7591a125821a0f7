/*
 * A report listing names with incident counts, with a caption label in its group header and a line
 * in its footer. The constructor takes the SubReport control that hosts it and stores that
 * reference before loading the layout from an embedded resource. Controls are then bound to fields
 * by section and index, and an empty DataInitialize handler is attached.
 */
using System;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ARTemplate
{
	/// <summary>
	/// IncidentsEvents 的摘要说明。
	/// </summary>
	public class IncidentsEvents : DataDynamics.ActiveReports.ActiveReport
	{		
		/// <summary>
		/// Holds the SubReport passed to the constructor.
		/// </summary>
		private DataDynamics.ActiveReports.SubReport parent_;
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader groupHeader_ = null;
		private DataDynamics.ActiveReports.Label txtCaption_ = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.TextBox txtname = null;
		private DataDynamics.ActiveReports.TextBox txtincidentsCount = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		/// <summary>
		/// parent_ is assigned first, so it is already set while the layout loads.
		/// </summary>
		public IncidentsEvents( DataDynamics.ActiveReports.SubReport parent)
		{
			parent_ = parent;
			InitializeReport();
		}
		private void IncidentsEvents_DataInitialize(object sender, System.EventArgs eArgs)
		{
			
		}
		#region ActiveReports 设计器生成的代码
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.IncidentsEvents.rpx");
			this.ds = ((DataDynamics.ActiveReports.DataSources.XMLDataSource)(this.DataSource));
			// This section is looked up as "groupHeader_", so the layout must use that name rather
			// than "GroupHeader1".
			this.groupHeader_ = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["groupHeader_"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.txtCaption_ = ((DataDynamics.ActiveReports.Label)(this.groupHeader_.Controls[0]));
			// The detail section must hold one label, then the name and count text boxes, in this
			// order.
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.Detail.Controls[0]));
			this.txtname = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtincidentsCount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[0]));
			this.DataInitialize += new System.EventHandler(this.IncidentsEvents_DataInitialize);
		}
		#endregion
	}
}
