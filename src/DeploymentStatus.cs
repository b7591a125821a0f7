/*
 * A chart report that draws one line series of counts over days from a named table. Once the data
 * is initialized, it hides the chart if the table has no rows. Otherwise it styles the chart,
 * derives the y-axis step from the largest "theCount" value, and fills one point per row. Each
 * point's label is the row's "theTime" value, taken as UTC, shown as a local date. Callers set
 * DataTableName and AxisYTitle before the report runs, because the handler reads both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using SoftwareFX.ChartFX;

namespace ARTemplate
{
	/// <summary>
	/// DeploymentStatus 的摘要说明。
	/// </summary>
	public class DeploymentStatus : DataDynamics.ActiveReports.ActiveReport,IReportGeneral
	{
		private string axisYTitle_;
		public string AxisYTitle
		{
			set
			{
				axisYTitle_ = value;
			}
			get
			{
				return axisYTitle_;
			}			 
		}
		private string dataTableName_;
		/// <summary>
		/// Also sets DataMember, and the DataInitialize handler uses the same name to look up the
		/// table that feeds the chart.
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
				// Writes the caption text box as well, so it only works once the constructor has
				// run InitializeReport.
				txtCaption_.Text = legend_ = value;
			}
			get
			{
				return legend_;
			}
		}
				
		
		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.CustomControl chart_ = null;
		private DataDynamics.ActiveReports.TextBox txtCaption_ = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		
		
		public DeploymentStatus()
		{
			//
			// 必须调用此方法来初始化 ActiveReport1 对象 设计器支持所必需的
			//
			InitializeReport();
		}
		private void SetChartDisplay(int axisYStepSize, string paletteName)
		{
			// The custom control hosts the chart, and its Control must be a Chart for the cast to
			// succeed.
			Chart chart = (Chart)this.chart_.Control;


			chart.Gallery = Gallery.Lines;
			chart.MarkerShape = MarkerShape.None;
			chart.AxisY.Title.Font = chart.AxisX.Title.Font = new System.Drawing.Font("Verdana",8);			
			chart.AxisY.Gridlines = true;
			chart.AxisY.Grid.Color = Color.Black;
			chart.AxisY.TickMark = SoftwareFX.ChartFX.TickMark.Cross;
			chart.AxisY.MinorTickMark = SoftwareFX.ChartFX.TickMark.Cross;
			chart.MarkerShape = MarkerShape.Circle;
			chart.Border = true;
			chart.BorderEffect = BorderEffect.Engraved;
			chart.AxisY.Step = axisYStepSize;
			chart.Palette = paletteName;
		}
		/// <summary>
		/// Same step rule as ARTemplateHelper.CalculateAsisYStepSize, tied to the "theCount"
		/// column: a maximum of 40 gives 5, and a maximum of 4000 gives 4000 / 8 = 500, so 500.
		/// </summary>
		private int CalculateAsisYStepSize(DataTable dt)
		{
			int maxValue = 0;
			foreach(DataRow row in dt.Rows)
			{
				int count = (int)row["theCount"];
				maxValue = count>maxValue? count: maxValue;
			}
			if(maxValue<=5)
				return 1;
			if(maxValue<=50)
				return 5;
			if(maxValue<=100)
				return 10;
			if(maxValue<=500)
				return 50;
			if(maxValue<=1000)
				return 100;

			maxValue/=8;
			
			string myVal = maxValue.ToString();
			maxValue = Convert.ToInt32(myVal.Substring(0,1));


			int pow = 1;
			for(int i=0;i<myVal.Length-1;++i)
			{
				pow *=10;
			}
			return maxValue * pow;			
		}
		

		#region ActiveReports 设计器生成的代码
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.DeploymentStatus.rpx");
			this.ds = ((DataDynamics.ActiveReports.DataSources.XMLDataSource)(this.DataSource));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.chart_ = ((DataDynamics.ActiveReports.CustomControl)(this.GroupHeader1.Controls[0]));
			this.txtCaption_ = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[1]));			
			this.DataInitialize += new System.EventHandler(this.DeploymentStatus_DataInitialize);
		}
		private void DeploymentStatus_DataInitialize(object sender, System.EventArgs eArgs)
		{
			// Hiding the chart and returning skips all chart setup when the bound table has no
			// rows.
			if(ARTemplateHelper.IsEmpty(this,this.dataTableName_))
			{
				this.chart_.Visible = false;
				return;
			}
			Chart chart = (Chart)this.chart_.Control;
			DataSet dataSet = (DataSet)this.DataSource;
			DataTable dt = dataSet.Tables[this.dataTableName_];			
			this.SetChartDisplay(this.CalculateAsisYStepSize(dt),"Natural.Adventure");
			chart.AxisX.Title.Text = "Day";
			chart.AxisY.Title.Text = this.axisYTitle_;
			chart.AxisY.LabelsFormat.Decimals = 0;
			int dataPointsNum = dt.Rows.Count;
			// Opens one series with one value per row; the values and labels written below take
			// effect only after the matching CloseData.
			chart.OpenData(SoftwareFX.ChartFX.COD.Values, 1, dataPointsNum);
			for(int i=0;i!=dataPointsNum;++i)
			{			
				chart.Value[0, i] = (int)dt.Rows[i]["theCount"];					
				// The stored time is marked or converted as UTC, then shifted to local time, so
				// the day label follows the local date.
				chart.KeyLeg[i] = ARTemplateHelper.ConvertDateStr(ARTemplateHelper.AsUniversalTime((DateTime)dt.Rows[i]["theTime"]).ToLocalTime());
			}
			chart.CloseData(SoftwareFX.ChartFX.COD.Values);
		}
		#endregion
	}
}
