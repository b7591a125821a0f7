/*
 * Loads a fixed layout for active, inactive and total device counts and binds its sections and
 * controls to fields. Nothing here sets control values or attaches events, so the layout alone
 * decides what the report shows.
 */
namespace ARTemplate {
	/// <summary>
	/// Summary description for OPACLStatus.
	/// </summary>
	public class OPACLStatus : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Cast from the DataSource that the layout declares; Main only assigns this report to a
		/// SubReport and sets no data on it.
		/// </summary>
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox txtactiveDevices = null;
		private DataDynamics.ActiveReports.TextBox txtinactiveDevices = null;
		private DataDynamics.ActiveReports.TextBox txttotalDevices = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;

		public OPACLStatus() {
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
		}

		/// <summary>
		/// Sections are found by name and controls by position, so the order of controls in
		/// OPACLStatus.rpx must match these indexes or a cast throws.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.OPACLStatus.rpx");
			this.ds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)this.DataSource;
			this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader)this.Sections["GroupHeader1"];
			this.Detail = (DataDynamics.ActiveReports.Detail)this.Sections["Detail"];
			this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter)this.Sections["GroupFooter1"];

			this.Label1 = (DataDynamics.ActiveReports.Label)this.GroupHeader1.Controls[0];

			this.Label2 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[0];
			this.Label3 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[1];
			this.Label4 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[2];
			this.txtactiveDevices = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[3];
			this.txtinactiveDevices = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[4];
			this.txttotalDevices = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[5];
			this.TextBox1 = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[6];

			// The group footer holds a single control, a line.
			this.Line1 = (DataDynamics.ActiveReports.Line)this.GroupFooter1.Controls[0];
		}
	}
}
