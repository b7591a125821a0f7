/*
 * Draws a stacked bar chart of counts per type and per day from one table of the data set. Main
 * supplies the table name, caption and Y title through IReportGeneral and AxisYTitle. The
 * DataInitialize handler counts distinct theType values as series, treats each block of that many
 * rows as one day, sizes the Y axis from the tallest stack, and fills chart values and labels by
 * row position. The chart object is taken from the custom control in the constructor, right after
 * the layout has loaded.
 */
using System;

namespace ARTemplate {
	/// <summary>
	/// Summary description for StackedChartReport.
	/// </summary>
	public class StackedChartReport : DataDynamics.ActiveReports.ActiveReport, IReportGeneral
	{
		private string axisYTitle_;
		private string dataTableName_;
		private string legend_;

		SoftwareFX.ChartFX.Chart chart_ = null;

		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.CustomControl customChart_ = null;
		private DataDynamics.ActiveReports.TextBox txtCaption_ = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;

		public StackedChartReport() {
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();

			// Needs customChart_, which exists only after InitializeReport has run on the line
			// before.
			this.chart_ = (SoftwareFX.ChartFX.Chart)this.customChart_.Control;
		}

		public string AxisYTitle
		{
			get
			{
				return axisYTitle_;
			}
			set
			{
				axisYTitle_ = value;
			}
		}

		/// <summary>
		/// Counts distinct theType values with Equals. For example, 12 rows with types A, B and C
		/// repeating give 3.
		/// </summary>
		private int CalculateSeriesCount(System.Data.DataTable dt)
		{
			// calculate theType count
			System.Data.DataView view = new System.Data.DataView(dt);
			System.Data.DataRowView matchingRecord = null;
			System.Collections.ArrayList serieLegends = new System.Collections.ArrayList();
			System.Collections.IEnumerator enumerator = view.GetEnumerator();
			while (enumerator.MoveNext())
			{
				matchingRecord = (System.Data.DataRowView)enumerator.Current;
				if (!serieLegends.Contains(matchingRecord["theType"]))
					serieLegends.Add(matchingRecord["theType"]);
			}

			return serieLegends.Count;
		}

		/// <summary>
		/// Sums the rows in blocks of seriesCount. The counter starts at 0, so row 0 starts a
		/// block, and every seriesCount rows after it start a new one. With 3 series and counts
		/// 2,4,5 then 1,1,1, the blocks add up to 11 and 3, and max is 11. Because max is also
		/// checked on each partial sum, it equals the block total when all counts are non-negative.
		/// </summary>
		private int CalculateAsisYStepSize(System.Data.DataTable dt, int seriesCount, out int maxYvalue)
		{

			int seriesCounter = 0;

			// calculate max value of this stacked bar chart
			int tmp = 0, max = 0;
			for (int i=0;i<dt.Rows.Count;++i)
			{
				if (seriesCounter-- == 0)
				{
					seriesCounter = seriesCount - 1;
					tmp = 0;
				}
				tmp += (int)dt.Rows[i]["theCount"];
				max = (max>tmp)?max:tmp;
			}
			// The tallest stack is also returned, so the chart can use it for the axis range along
			// with the step.
			maxYvalue = max;

			if (max<=5)
				return 1;
			if (max<=50)
				return 5;
			if (max<=100)
				return 10;
			if (max<=500)
				return 50;
			if (max<=1000)
				return 100;

			// Above 1000 the step is the leading digit of max/8 times its power of ten. 1500/8 is
			// 187, whose leading digit 1 times 100 gives 100.
			max = max/8;
			string maxstr = max.ToString();
			max = System.Convert.ToInt32(maxstr.Substring(0,1));
			int m = 1;
			for (int i=0;i<maxstr.Length-1;++i) 
				m *= 10;
			max = max*m;
			return max;
		}

		private void StackedChartReport_DataInitialize(object sender, System.EventArgs eArgs)
		{
			// Unlike SecurityAnalysis, an empty table only skips the chart; nothing is hidden
			// here.
			if (ARTemplateHelper.IsEmpty(this, dataTableName_))
			{
				return;
			}

			System.Data.DataSet dataSet = (System.Data.DataSet)this.DataSource;

			try
			{
				// Setup chart
				System.Data.DataTable dt = dataSet.Tables[dataTableName_];

				int seriesCount = CalculateSeriesCount(dt);
				// Integer division assumes every day has one row per type. 12 rows with 3 types
				// gives 4 days.
				int groupCount = dt.Rows.Count/seriesCount;

				chart_.Gallery = SoftwareFX.ChartFX.Gallery.Bar;
				chart_.Stacked = SoftwareFX.ChartFX.Stacked.Normal;
				chart_.AxisY.LabelsFormat.Decimals = 0;
				int maxYvalue = 0;
				ARTemplateHelper.SetChartDisplay(chart_, CalculateAsisYStepSize(dt, seriesCount, out maxYvalue), "Natural.Adventure", maxYvalue);

				// Setup data
				chart_.OpenData(SoftwareFX.ChartFX.COD.Values, seriesCount, groupCount);
				for (int i = 0; i < seriesCount; ++i)
				{
					ARTemplateHelper.DisplayLabelOnBarVCenter(chart_.Series[i]);
					for (int j = 0; j < groupCount; ++j)
					{
						// Rows are read in blocks of seriesCount per day. With 3 types, value
						// [2,1] comes from row 2+1*3 = 5.
						chart_.Value[i,j] = (int)dt.Rows[i+j*seriesCount]["theCount"];
					}
					// Series names come from the first day's rows.
					chart_.SerLeg[i] = dt.Rows[i]["theType"].ToString();
				}
				for (int i = 0; i<groupCount; ++i)
				{
					// Each day label comes from the first row of its block.
					System.DateTime theTime = (System.DateTime)dt.Rows[i*seriesCount]["theTime"];
					theTime = ARTemplateHelper.AsUniversalTime(theTime);
					chart_.KeyLeg[i] = ARTemplateHelper.ConvertDateStr(theTime.ToLocalTime());
				}
				chart_.CloseData(SoftwareFX.ChartFX.COD.Values);

				// Display axis captions
				chart_.AxisX.Title.Text = "Day";
				chart_.AxisY.Title.Text = this.axisYTitle_;

				// Display the legend box
				chart_.SerLegBox = true;
				ARTemplateHelper.SetLegendBoxPositionToTop(chart_.SerLegBoxObj);
			}
			catch(System.Exception)
			{
			}		
		}

		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.StackedChartReport.rpx");
			this.ds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)this.DataSource;
			this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader)this.Sections["GroupHeader1"];
			this.Detail = (DataDynamics.ActiveReports.Detail)this.Sections["Detail"];
			this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter)this.Sections["GroupFooter1"];

			this.customChart_ = (DataDynamics.ActiveReports.CustomControl)this.GroupHeader1.Controls[0];
			this.txtCaption_ = (DataDynamics.ActiveReports.TextBox)this.GroupHeader1.Controls[1];

			this.DataInitialize += new System.EventHandler(this.StackedChartReport_DataInitialize);
		}

		public string DataTableName
		{
			get
			{
				return dataTableName_;
			}
			set
			{
				// The same name becomes the bound DataMember and the table read in DataInitialize.
				this.DataMember = dataTableName_ = value;
			}
		}

		public string Legend
		{
			get
			{
				return legend_;
			}
			set
			{
				// Updates the caption box; it relies on the constructor having loaded the layout.
				this.txtCaption_.Text = legend_ = value;
			}
		}
	}
}
