using System;
using System.Data;
using System.IO;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Text;

namespace ARTemplate.Example
{
	/// <summary>
	/// Runs the executive summary and then the deployment status table on the DataSet that the
	/// XML file named by the first argument holds, and writes both as text to standard output.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			DataSet dataSet = new DataSet();
			dataSet.ReadXml(args[0]);
			Stream output = Console.OpenStandardOutput();
			foreach (ActiveReport report in new ActiveReport[] { new ARTemplate.Main(), new DeploymentStatusTable() })
			{
				report.DataSource = dataSet;
				report.Run();
				new TextExport().Export(report.Document, output);
			}
		}
	}
}
