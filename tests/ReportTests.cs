/*
 * Runs the Main, DeploymentStatusTable, ComponentStatus and SecurityAnalysis reports over an
 * in-memory DataSet and checks the text they print. Summary builds every table through Table,
 * which turns a space-separated column spec into typed columns. Print then runs a report on that
 * data and exports it through TextExport into a string. Most tests clear rows or set cells to
 * DBNull to reach the empty and missing-data cases. xUnit makes a fresh instance for each test, so
 * the constructor pins the local time zone to UTC before every one.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Text;
using Xunit;

namespace ARTemplate.Tests
{
	public class ReportTests
	{
		/// <summary>
		/// The stored times are UTC, and the expected texts print them in UTC on any machine.
		/// </summary>
		public ReportTests()
		{
			// The local zone is taken from TZ and cached. Clearing the cache on the next line
			// makes later conversions read the new value.
			Environment.SetEnvironmentVariable("TZ", "Etc/UTC");
			TimeZoneInfo.ClearCachedData();
		}

		/// <summary>
		/// Every table that Main and DeploymentStatusTable read, a few rows each.
		/// </summary>
		private static DataSet Summary()
		{
			DataSet data = new DataSet();
			// A single threat row: its initDate feeds both the summary sentence and the Start
			// field, and its endDate feeds the End field.
			Table(data, "tb_oppInfo", "initDate:DateTime endDate:DateTime threatName mode alertType threatInfo")
				.Rows.Add(new DateTime(2012, 3, 5, 9, 7, 3), new DateTime(2012, 3, 9, 18, 30, 0), "WORM_TEST", "Manual", "Red", "Spreads by shares");
			// The largest count here is 40, so the chart step is 5 (6 to 50 gives 5). The next two
			// tables give 60, so step 10, and 4, so step 1.
			DataTable riskIndex = Table(data, "tb_RiskIndex", "theTime:DateTime theCount:Int32");
			riskIndex.Rows.Add(new DateTime(2012, 3, 5), 3);
			riskIndex.Rows.Add(new DateTime(2012, 3, 6), 40);
			Table(data, "tb_IPSVirusIncidents", "theTime:DateTime theCount:Int32").Rows.Add(new DateTime(2012, 3, 5), 60);
			Table(data, "tb_OPACLIncidents", "theTime:DateTime theCount:Int32").Rows.Add(new DateTime(2012, 3, 5), 4);
			DataTable watchList = Table(data, "tb_watchListHosts", "theTime:DateTime theType theCount:Int32");
			DataTable migration = Table(data, "tb_MigrationTask", "theTime:DateTime theType theCount:Int32");
			// Days 5 and 6 give watch-list Added 5,6 and Removed 2,3, and migration Pending 4,5,
			// Succeeded 0,1 and Failed 2,2. Day 6 sums to 8.
			for (int day = 5; day <= 6; ++day)
			{
				watchList.Rows.Add(new DateTime(2012, 3, day), "Added", day);
				watchList.Rows.Add(new DateTime(2012, 3, day), "Removed", day - 3);
				migration.Rows.Add(new DateTime(2012, 3, day), "Pending", day - 1);
				migration.Rows.Add(new DateTime(2012, 3, day), "Succeeded", day - 5);
				migration.Rows.Add(new DateTime(2012, 3, day), "Failed", 2);
			}
			// Three component rows give three Detail passes, which the alternating-colour test
			// counts.
			DataTable components = Table(data, "tb_componentStatus", "component deployedVersion reqVersion deployedCount:Int32 undeployedCount:Int32 totalCount:Int32");
			components.Rows.Add("Pattern", "1.1", "1.2", 7, 3, 10);
			components.Rows.Add("Engine", "9.5", "9.5", 10, 0, 10);
			components.Rows.Add("Template", "11", "12", 4, 6, 10);
			Table(data, "tb_incidentsEvents", "name incidentsCount:Int32").Rows.Add("Virus detections", 240);
			Table(data, "tb_OPACLStatus", "activeDevices:Int32 inactiveDevices:Int32 totalDevices:Int32").Rows.Add(12, 3, 15);
			DataTable deployment = Table(data, "tb_deploymentStatus", "duration machineCount:Int32");
			deployment.Rows.Add("Under 1 hour", 96);
			deployment.Rows.Add("Over 4 hours", 16);
			return data;
		}

		/// <summary>
		/// Columns are "name" for a string or "name:Type" for a System type.
		/// </summary>
		private static DataTable Table(DataSet data, string name, string columns)
		{
			DataTable table = data.Tables.Add(name);
			foreach (string column in columns.Split(' '))
			{
				string[] parts = column.Split(':');
				// "Int32" becomes System.Int32; a part with no ":Type" becomes System.String.
				table.Columns.Add(parts[0], Type.GetType("System." + (parts.Length > 1 ? parts[1] : "String")));
			}
			return table;
		}

		/// <summary>
		/// TextExport writes UTF-8 without a byte-order mark and leaves the stream open. The
		/// decoded string therefore starts directly with the first printed line, which the exact
		/// Assert.Equal below relies on.
		/// </summary>
		private static string Print(ActiveReport report, DataSet data)
		{
			report.DataSource = data;
			report.Run();
			MemoryStream stream = new MemoryStream();
			new TextExport().Export(report.Document, stream);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		[Fact]
		public void MainPrintsTheExecutiveSummary()
		{
			string text = Print(new Main(), Summary());

			// Matches is needed because the Generated stamp is the current time. The dates that
			// follow print as dd/MM/yyyy HH:mm:ss.
			Assert.Matches(@"Executive Summary  Generated:  \d\d/\d\d/\d{4} \d\d:\d\d:\d\d  Summary of threat WORM_TEST since 05/03/2012 09:07:03\.", text);
			Assert.Contains("Start:  05/03/2012 09:07:03  End:  09/03/2012 18:30:00  Mode:  Manual  Alert type:  Red", text);
			Assert.Contains("Details:  Spreads by shares\n", text);
			Assert.Contains("Day: 05/03/2012  06/03/2012\n  Series 1:  3  40", text);

			// Five hours west of UTC they print five hours earlier.
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT+5");
			// Etc/GMT+5 is five hours behind UTC. The midnight day keys therefore move back to the
			// evening before: 05/03 prints as 04/03.
			TimeZoneInfo.ClearCachedData();
			text = Print(new Main(), Summary());
			Assert.Contains("since 05/03/2012 04:07:03.", text);
			Assert.Contains("Start:  05/03/2012 04:07:03  End:  09/03/2012 13:30:00", text);
			Assert.Contains("Day: 04/03/2012  05/03/2012\n  Series 1:  3  40", text);
			Assert.Contains("Day: 04/03/2012  05/03/2012\n  Added:", text);
			Assert.Contains("Day: 04/03/2012  05/03/2012\n  Pending:", text);
		}

		[Fact]
		public void MainPrintsALineChartForEachIncidentTable()
		{
			string text = Print(new Main(), Summary());

			// Each chart prints inside its subreport, so its lines carry two spaces of indent. The
			// steps 5, 10 and 1 come from the largest counts 40, 60 and 4.
			Assert.Contains("Risk Index Graph\n  Lines chart, Y: Risk Index, step 5\n  Day: 05/03/2012  06/03/2012\n  Series 1:  3  40\n", text);
			Assert.Contains("OPSig Matching Status\n  Lines chart, Y: IPS virus incident, step 10\n  Day: 05/03/2012\n  Series 1:  60\n", text);
			Assert.Contains("OPACL Matching Status\n  Lines chart, Y: OPACL matching, step 1\n  Day: 05/03/2012\n  Series 1:  4\n", text);
		}

		[Fact]
		public void MainPrintsTheWatchListAsABarSeriesPerType()
		{
			string text = Print(new Main(), Summary());

			// The watch list gets one bar series per theType value, each with one value per day.
			Assert.Contains("Hosts on Watch List Status\n  Bar chart, Y: Number of hosts, step 5\n  Day: 05/03/2012  06/03/2012\n  Added:  5  6\n  Removed:  2  3\n", text);
		}

		/// <summary>
		/// The largest single count is 5 (step 1), the largest day sum 8 (step 5).
		/// </summary>
		[Fact]
		public void MainPrintsTheMitigationCaptionAboveAStackedSeriesPerType()
		{
			string text = Print(new Main(), Summary());

			Assert.Contains("Mitigation Task Status\n  Bar chart, Y: Number of hosts, step 5\n  Day: 05/03/2012  06/03/2012\n  Pending:  4  5\n  Succeeded:  0  1\n  Failed:  2  2\n", text);
		}

		[Fact]
		public void MainPrintsTheComponentIncidentsAndOPACLStatusTables()
		{
			string text = Print(new Main(), Summary());

			// The header texts share the caption's line, and each component row follows as an
			// indented subreport line.
			Assert.Contains("Component Status  Component  Deployed version  Required version  Deployed  Undeployed  Total\n  Pattern  1.1  1.2  7  3  10\n  Engine  9.5  9.5  10  0  10\n  Template  11  12  4  6  10\n", text);
			Assert.Contains("Incidents and Events\n  Incidents:  Virus detections  240\n", text);
			Assert.Contains("OPACL Status\n  Active  Inactive  Total  12  3  15\n", text);
		}

		[Fact]
		public void DeploymentStatusTablePrintsARowPerDuration()
		{
			// DeploymentStatusTable runs at top level, so its lines have no indent.
			Assert.Equal("Duration  Machines\nUnder 1 hour  96\nOver 4 hours  16\n", Print(new DeploymentStatusTable(), Summary()));
		}

		/// <summary>
		/// The pairs pin the boundaries: up to 5 gives 1, up to 50 gives 5, up to 100 gives 10, up
		/// to 500 gives 50, then 100 from 501 through 1001, and 4500 gives 500.
		/// </summary>
		[Theory]
		[InlineData(5, 1)]
		[InlineData(6, 5)]
		[InlineData(50, 5)]
		[InlineData(51, 10)]
		[InlineData(100, 10)]
		[InlineData(101, 50)]
		[InlineData(500, 50)]
		[InlineData(501, 100)]
		[InlineData(1000, 100)]
		[InlineData(1001, 100)]
		[InlineData(4500, 500)]
		public void StepSizeFollowsTheLargestValueOfTheColumn(int largest, int step)
		{
			DataTable table = Table(new DataSet(), "hosts", "name hostCount:Int32");
			table.Rows.Add("a", 1);
			table.Rows.Add("b", largest);

			Assert.Equal(step, ARTemplateHelper.CalculateAsisYStepSize(table, "hostCount"));
		}

		[Fact]
		public void EmptyChartTablesHideTheirSubreportsButTheRiskIndexCaptionStays()
		{
			DataSet data = Summary();
			// Empties every table that feeds a chart; the tables that feed the plain-text sections
			// keep their rows.
			foreach (string table in new string[] { "tb_RiskIndex", "tb_watchListHosts", "tb_IPSVirusIncidents", "tb_OPACLIncidents", "tb_MigrationTask" })
				data.Tables[table].Clear();

			string text = Print(new Main(), data);

			// The Risk Index caption prints on its own, and the next line is already OPACL Status,
			// with nothing between them.
			Assert.Contains("  Risk Index Graph\n  OPACL Status\n", text);
			Assert.DoesNotContain("chart", text);
			Assert.DoesNotContain("Watch List", text);
			Assert.DoesNotContain("Matching Status", text);
			Assert.DoesNotContain("Mitigation", text);
		}

		[Fact]
		public void SummaryKeepsThePlaceholdersItCannotFill()
		{
			DataSet data = Summary();
			// A DBNull cell reads as a null field, so the threatName placeholder stays while the
			// date is still filled in.
			data.Tables["tb_oppInfo"].Rows[0]["threatName"] = DBNull.Value;
			Assert.Contains("Summary of threat {threatName} since 05/03/2012 09:07:03.", Print(new Main(), data));

			// With no row at all, every field is null, so both placeholders remain and the section
			// with Start is not printed.
			data.Tables["tb_oppInfo"].Clear();
			string text = Print(new Main(), data);
			Assert.Contains("Summary of threat {threatName} since {date}.", text);
			Assert.DoesNotContain("Start:", text);
		}

		[Fact]
		public void AMissingEndDateStopsTheRun()
		{
			DataSet data = Summary();
			// A DBNull endDate ends Run with NullReferenceException, and the test pins that
			// outcome.
			data.Tables["tb_oppInfo"].Rows[0]["endDate"] = DBNull.Value;

			Assert.Throws<NullReferenceException>(() => Print(new Main(), data));
		}

		[Fact]
		public void ComponentStatusRowsAlternateFromTransparent()
		{
			ComponentStatus report = new ComponentStatus();
			Section detail = report.Sections["Detail"];
			System.Collections.Generic.List<Color> colors = new System.Collections.Generic.List<Color>();
			// Format fires once per row after the text boxes are bound and before printing. Each
			// captured BackColor is therefore the colour that row prints with.
			detail.Format += delegate { colors.Add(((TextBox)detail.Controls[0]).BackColor); };

			Print(report, Summary());

			Assert.Equal(new Color[] { Color.Transparent, Color.FromArgb(236, 236, 219), Color.Transparent }, colors);
		}

		[Fact]
		public void AnEmptyWatchListHidesAndShrinksItsHost()
		{
			DataSet data = Summary();
			data.Tables["tb_watchListHosts"].Clear();
			// A host with a non-zero size lets the test observe that an empty table sets it to
			// SizeF.Empty and hides it.
			SubReport host = new SubReport();
			host.Size = new SizeF(100, 50);
			SecurityAnalysis report = new SecurityAnalysis(host);
			report.DataTableName = "tb_watchListHosts";

			Print(report, data);

			Assert.False(host.Visible);
			Assert.Equal(SizeF.Empty, host.Size);
		}
	}
}
