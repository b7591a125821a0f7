using System;
using System.Data;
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
		/// Every table that Main and DeploymentStatusTable read, a few rows each.
		/// </summary>
		private static DataSet Summary()
		{
			DataSet data = new DataSet();
			Table(data, "tb_oppInfo", "initDate:DateTime endDate:DateTime threatName mode alertType threatInfo")
				.Rows.Add(new DateTime(2012, 3, 5, 9, 7, 3), new DateTime(2012, 3, 9, 18, 30, 0), "WORM_TEST", "Manual", "Red", "Spreads by shares");
			DataTable riskIndex = Table(data, "tb_RiskIndex", "theTime:DateTime theCount:Int32");
			riskIndex.Rows.Add(new DateTime(2012, 3, 5), 3);
			riskIndex.Rows.Add(new DateTime(2012, 3, 6), 40);
			Table(data, "tb_IPSVirusIncidents", "theTime:DateTime theCount:Int32").Rows.Add(new DateTime(2012, 3, 5), 60);
			Table(data, "tb_OPACLIncidents", "theTime:DateTime theCount:Int32").Rows.Add(new DateTime(2012, 3, 5), 4);
			DataTable watchList = Table(data, "tb_watchListHosts", "theTime:DateTime theType theCount:Int32");
			DataTable migration = Table(data, "tb_MigrationTask", "theTime:DateTime theType theCount:Int32");
			for (int day = 5; day <= 6; ++day)
			{
				watchList.Rows.Add(new DateTime(2012, 3, day), "Added", day);
				watchList.Rows.Add(new DateTime(2012, 3, day), "Removed", day - 3);
				migration.Rows.Add(new DateTime(2012, 3, day), "Pending", day - 1);
				migration.Rows.Add(new DateTime(2012, 3, day), "Succeeded", day - 5);
				migration.Rows.Add(new DateTime(2012, 3, day), "Failed", 2);
			}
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
				table.Columns.Add(parts[0], Type.GetType("System." + (parts.Length > 1 ? parts[1] : "String")));
			}
			return table;
		}

		private static string Print(ActiveReport report, DataSet data)
		{
			report.DataSource = data;
			report.Run();
			MemoryStream stream = new MemoryStream();
			new TextExport().Export(report.Document, stream);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		[Fact]
		public void MainPrintsTheSummaryAndTheRiskIndexChart()
		{
			string text = Print(new Main(), Summary());

			Assert.Contains("Summary of threat WORM_TEST since 05/03/2012 09:07:03.", text);
			Assert.Contains("Day: 05/03/2012  06/03/2012\n  Series 1:  3  40", text);
		}

		[Fact]
		public void MainPrintsTheMitigationCaptionAboveItsChart()
		{
			string text = Print(new Main(), Summary());

			Assert.Contains("Mitigation Task Status\n  Bar chart, Y: Number of hosts", text);
		}
	}
}
