/*
 * Builds the top-level report. It loads its layout, binds its section and control fields by
 * position, and then gives each subreport its own report object. The chart subreports also get a
 * data table name, a caption and a Y axis title. During rendering, the group header Format event
 * hides four chart subreports whose tables are empty and, when tb_oppInfo has data, fills in the
 * generation time and the {date} and {threatName} placeholders of the summary. The Detail Format
 * event fills in the start and end dates. InitializeReport must run before the subreport setup,
 * because every control field is null until it does.
 */
namespace ARTemplate
{
	/// <summary>
	/// Summary description for Main.
	/// </summary>
	public class Main : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Taken from the layout's DataSource by InitializeReport; the cast expects the layout to
		/// declare an XML data source.
		/// </summary>
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.TextBox txtGenTime_ = null;
		private DataDynamics.ActiveReports.TextBox txtSummary_ = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.Label Label14 = null;
		private DataDynamics.ActiveReports.TextBox txtInitDate_ = null;
		private DataDynamics.ActiveReports.Label Label15 = null;
		private DataDynamics.ActiveReports.TextBox txtEndDate_ = null;
		private DataDynamics.ActiveReports.Label Label17 = null;
		private DataDynamics.ActiveReports.TextBox txtMode_ = null;
		private DataDynamics.ActiveReports.Label Label18 = null;
		private DataDynamics.ActiveReports.TextBox txtAlertType_ = null;
		private DataDynamics.ActiveReports.Label Label19 = null;
		private DataDynamics.ActiveReports.Label txtThreatName_ = null;
		private DataDynamics.ActiveReports.Label Label22 = null;
		private DataDynamics.ActiveReports.SubReport subRepWatchList_ = null;
		private DataDynamics.ActiveReports.TextBox txtThreatInfo_ = null;
		private DataDynamics.ActiveReports.SubReport subRptCompStatus_ = null;
		private DataDynamics.ActiveReports.SubReport subRptIncidentsEvents_ = null;
		private DataDynamics.ActiveReports.SubReport subRptRiskIndex_ = null;
		private DataDynamics.ActiveReports.SubReport subRptIPSIncidents_ = null;
		private DataDynamics.ActiveReports.SubReport subRptOPACLIncidents_ = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.Line Line3 = null;
		private DataDynamics.ActiveReports.SubReport subRptMigration_ = null;
		private DataDynamics.ActiveReports.SubReport subRptOPACLStatus_ = null;
		private DataDynamics.ActiveReports.PageBreak PageBreak1 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		public Main()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();

			// Each chart subreport gets its table name here, and HideEmptySubReports checks the
			// same names again, so a renamed table has to be changed in both places.
			this.CreateLineChartSubReport(subRptRiskIndex_, "tb_RiskIndex", "Risk Index Graph", "Risk Index");
			// The watch-list chart also receives its SubReport, so that it can hide and shrink
			// that container itself when its table is empty.
			this.CreateWatchListStatusSubreport(subRepWatchList_, "tb_watchListHosts", "Hosts on Watch List Status", "Number of hosts");
			this.CreateLineChartSubReport(subRptIPSIncidents_, "tb_IPSVirusIncidents", "OPSig Matching Status", "IPS virus incident");
			this.CreateLineChartSubReport(subRptOPACLIncidents_, "tb_OPACLIncidents", "OPACL Matching Status", "OPACL matching");

			// Like the watch-list chart, IncidentsEvents is handed the SubReport that will show
			// it.
			this.subRptIncidentsEvents_.Report = new IncidentsEvents(subRptIncidentsEvents_);
			this.subRptCompStatus_.Report = new ComponentStatus();
			// The border of this stacked chart's container is set here through the helper whether
			// or not it has data, while SecurityAnalysis sets its own container's border only when
			// data exists.
			this.CreateStackedChartSubReport(this.subRptMigration_, "tb_MigrationTask", "Mitigation Task Status",  "Number of hosts");
			ARTemplateHelper.AssignBorder(subRptMigration_.Border);

			this.CreateOPACLStatusSubReport(this.subRptOPACLStatus_);
		}

		private void CreateOPACLStatusSubReport(DataDynamics.ActiveReports.SubReport subReport)
		{
			OPACLStatus rpt = new OPACLStatus();
			subReport.Report = rpt;
		}

		/// <summary>
		/// Creates a stacked bar report and configures it through IReportGeneral. The Y title is
		/// only stored here and is read later, when the chart is filled during DataInitialize.
		/// </summary>
		private void CreateStackedChartSubReport(DataDynamics.ActiveReports.SubReport subReport,
			string tableName, string legend, string AxisYTitle)
		{
			StackedChartReport rpt = new StackedChartReport();
			IReportGeneral rptGeneral = rpt;
			rpt.AxisYTitle = AxisYTitle;
			subReport.Report = rpt;
			rptGeneral.DataTableName = tableName;
			rptGeneral.Legend = legend;
		}

		/// <summary>
		/// Same steps as CreateStackedChartSubReport, but with a DeploymentStatus report.
		/// </summary>
		private void CreateLineChartSubReport(DataDynamics.ActiveReports.SubReport subReport,
			string tableName, string legend, string AxisYTitle)
		{
			DeploymentStatus rpt = new DeploymentStatus();
			IReportGeneral rptGeneral = rpt;
			rpt.AxisYTitle = AxisYTitle;
			subReport.Report = rpt;
			rptGeneral.DataTableName = tableName;
			rptGeneral.Legend = legend;
		}

		/// <summary>
		/// Unlike the other factories, this passes the SubReport to the report's constructor so
		/// that the report can hide it. The Legend setter writes to the caption box, which already
		/// exists because the constructor loaded the layout.
		/// </summary>
		private void CreateWatchListStatusSubreport(DataDynamics.ActiveReports.SubReport subReport,
			string tableName, string legend, string AxisYTitle)
		{
			SecurityAnalysis rpt = new SecurityAnalysis(subReport);
			IReportGeneral rptGeneral = rpt;
			subReport.Report = rpt;
			rpt.AxisYTitle = AxisYTitle;
			rptGeneral.DataTableName = tableName;
			rptGeneral.Legend = legend;
		}

		/// <summary>
		/// Only hides. A subreport whose table has rows keeps the visibility the layout gave it.
		/// </summary>
		private void HideEmptySubReports(DataDynamics.ActiveReports.SubReport subReport,
			string tableName)
		{
			if (ARTemplateHelper.IsEmpty(this, tableName))
			{
				subReport.Visible = false;
			}
		}

		/// <summary>
		/// Covers the watch list, the IPS and OPACL line charts and the stacked chart. The risk
		/// index chart and the remaining subreports are not hidden here.
		/// </summary>
		private void HideEmptySubReports(){
			HideEmptySubReports(this.subRepWatchList_, "tb_watchListHosts");
			HideEmptySubReports(this.subRptOPACLIncidents_, "tb_OPACLIncidents");
			HideEmptySubReports(this.subRptIPSIncidents_, "tb_IPSVirusIncidents");
			HideEmptySubReports(this.subRptMigration_, "tb_MigrationTask");
		}

		/// <summary>
		/// The field must hold a DateTime or the cast throws. The value is passed through
		/// AsUniversalTime and then shown in the machine's local time zone.
		/// </summary>
		private string GetInitDateTime()
		{
			// initDate stored in utc
			System.DateTime initDate = (System.DateTime)base.Fields["initDate"].Value;
			initDate = ARTemplateHelper.AsUniversalTime(initDate);
			return ARTemplateHelper.ConvertDatetimeStr(initDate.ToLocalTime());
		}

		private string GetThreatName()
		{
			// A null field value makes ToString throw; in GroupHeader_Format the empty catch
			// absorbs that.
			return base.Fields["threatName"].Value.ToString();
		}

		/// <summary>
		/// Same conversion as GetInitDateTime, applied to endDate.
		/// </summary>
		private string GetOPACLEndDatetime()
		{
			// endDate stored in utc
			System.DateTime endDate = (System.DateTime)base.Fields["endDate"].Value;
			endDate = ARTemplateHelper.AsUniversalTime(endDate);
			return ARTemplateHelper.ConvertDatetimeStr(endDate.ToLocalTime());
		}

		private void GroupHeader_Format(object sender, System.EventArgs eArgs)
		{
			// Runs before the tb_oppInfo check, so empty charts are hidden even when the summary
			// is skipped.
			HideEmptySubReports();

			// With no tb_oppInfo data, the summary keeps its layout text with the placeholders
			// still in it.
			if (ARTemplateHelper.IsEmpty(this, "tb_oppInfo"))
			{
				return;
			}

			// The first step that throws ends the block, so txtGenTime_ can be filled while the
			// placeholders stay unreplaced.
			try
			{
				// Fill in report summary
				txtGenTime_.Text = ARTemplateHelper.ConvertDatetimeStr(System.DateTime.Now);
				// Replace works on the current text. Once a placeholder has been replaced, later
				// Format passes find nothing to replace and the first values remain.
				txtSummary_.Text = txtSummary_.Text.Replace("{date}", GetInitDateTime());
				txtSummary_.Text = txtSummary_.Text.Replace("{threatName}", GetThreatName());
			}
			catch(System.Exception)
			{
			}
		}

		/// <summary>
		/// There is no try block here, so a missing or non-DateTime date field lets the exception
		/// escape this Format handler.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// Fill in header section
			txtInitDate_.Text = GetInitDateTime();
			txtEndDate_.Text = GetOPACLEndDatetime();
		}

		/// <summary>
		/// Sections are looked up by name and controls by index, so the order of controls in
		/// Main.rpx must match these indexes. Any mismatch of type makes a cast throw.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.Main.rpx");
			this.ds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)this.DataSource;
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader)this.Sections["PageHeader"];
			this.GroupHeader = (DataDynamics.ActiveReports.GroupHeader)this.Sections["GroupHeader"];
			this.Detail = (DataDynamics.ActiveReports.Detail)this.Sections["Detail"];
			this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter)this.Sections["GroupFooter1"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter)this.Sections["PageFooter"];

			// Group header controls
			this.Label1 = (DataDynamics.ActiveReports.Label)this.GroupHeader.Controls[0];
			this.Label2 = (DataDynamics.ActiveReports.Label)this.GroupHeader.Controls[1];
			this.txtGenTime_ = (DataDynamics.ActiveReports.TextBox)this.GroupHeader.Controls[2];
			this.txtSummary_ = (DataDynamics.ActiveReports.TextBox)this.GroupHeader.Controls[3];

			// Detail controls
			this.Label14 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[0];
			this.txtInitDate_ = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[1];
			this.Label15 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[2];
			this.txtEndDate_ = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[3];
			this.Label17 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[4];
			this.txtMode_ = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[5];
			this.Label18 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[6];
			this.txtAlertType_ = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[7];
			this.Label19 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[8];
			this.txtThreatName_ = (DataDynamics.ActiveReports.Label)this.Detail.Controls[9];
			this.Label22 = (DataDynamics.ActiveReports.Label)this.Detail.Controls[10];
			this.subRepWatchList_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[11];
			this.txtThreatInfo_ = (DataDynamics.ActiveReports.TextBox)this.Detail.Controls[12];
			this.subRptCompStatus_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[13];
			this.subRptIncidentsEvents_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[14];
			this.subRptRiskIndex_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[15];
			this.subRptIPSIncidents_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[16];
			this.subRptOPACLIncidents_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[17];
			this.Line1 = (DataDynamics.ActiveReports.Line)this.Detail.Controls[18];
			this.Line2 = (DataDynamics.ActiveReports.Line)this.Detail.Controls[19];
			this.Line3 = (DataDynamics.ActiveReports.Line)this.Detail.Controls[20];
			this.subRptMigration_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[21];
			this.subRptOPACLStatus_ = (DataDynamics.ActiveReports.SubReport)this.Detail.Controls[22];
			this.PageBreak1 = (DataDynamics.ActiveReports.PageBreak)this.Detail.Controls[23];

			// Attach report events
			this.GroupHeader.Format += new System.EventHandler(this.GroupHeader_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
	}
}
