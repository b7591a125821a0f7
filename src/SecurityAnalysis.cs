/*
 * Draws a bar chart of counts per type and per day from one table of the data set, or hides itself
 * and its container when that table is empty. Main sets the table name, caption and Y title after
 * construction. The work happens in the DataInitialize handler: it counts distinct theTime values
 * as groups, derives the series count from them, picks a Y step and fills the chart from rows read
 * in fixed blocks. The constructor needs the container SubReport, which HideMeFromParent later
 * hides and shrinks.
 */
using System;

namespace ARTemplate
{
	/// <summary>
	/// Summary description for SecurityAnalysis.
	/// </summary>
	public class SecurityAnalysis : DataDynamics.ActiveReports.ActiveReport, IReportGeneral
	{
		private string dataTableName_;
		private string legend_;
		/// <summary>
		/// The container showing this report. It is used to hide the container when there is no
		/// data and to set its border when there is.
		/// </summary>
		private DataDynamics.ActiveReports.SubReport parent_;
		private string axisYTitle_;

		public string DataTableName
		{
			get
			{
				return dataTableName_;
			}
			set
			{
				// Also becomes the report's DataMember, so the same name selects both the bound
				// table and the table read for the chart.
				this.DataMember = value;
				dataTableName_ = value;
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
				legend_ = value;
				// Writes to the caption box, so it only works after InitializeReport has bound
				// txtCaption_.
				this.txtCaption_.Text = legend_;
			}
		}

		public DataDynamics.ActiveReports.DataSources.XMLDataSource ds = null;
		private DataDynamics.ActiveReports.GroupHeader groupHeader_ = null;
		private DataDynamics.ActiveReports.TextBox txtCaption_ = null;
		private DataDynamics.ActiveReports.CustomControl chart_ = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;

		public SecurityAnalysis(DataDynamics.ActiveReports.SubReport parent)
		{
			parent_ = parent;
			InitializeReport();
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
		/// Counts distinct theTime values. ArrayList.Contains compares boxed values with Equals, so
		/// equal DateTime values count once: rows for 4 days with 3 types each give 4.
		/// </summary>
		private int CalculateGroupCount(System.Data.DataTable dt)
		{
			// calculate theTime count
			System.Data.DataView view = new System.Data.DataView(dt);
			System.Data.DataRowView matchingRecord = null;
			System.Collections.ArrayList keyLegends = new System.Collections.ArrayList();
			System.Collections.IEnumerator enumerator = view.GetEnumerator();
			while (enumerator.MoveNext())
			{
				matchingRecord = (System.Data.DataRowView)enumerator.Current;
				if (!keyLegends.Contains(matchingRecord["theTime"]))
					keyLegends.Add(matchingRecord["theTime"]);
			}

			return keyLegends.Count;
		}

		/// <summary>
		/// Shrinking the container to zero size, and not only hiding it, keeps it from leaving an
		/// empty gap in the parent.
		/// </summary>
		private void HideMeFromParent()
		{
			this.groupHeader_.Visible = false;
			this.parent_.Visible = false;
			this.parent_.Size = new System.Drawing.SizeF(0,0);
		}

		/// <summary>
		/// Picks a round Y step from the largest single count. For example, 37 gives 5. For 2400,
		/// 2400/8 is 300, whose first digit times 100 gives 300. For 7900, 7900/8 is 987, giving
		/// 900. groupCount is not used.
		/// </summary>
		private int CalculateAsisYStepSize(System.Data.DataTable dt, int groupCount)
		{
			int tmp = 0, max = 0;
			for (int i=0;i<dt.Rows.Count;++i)
			{
				tmp = (int)dt.Rows[i]["theCount"];
				max = (max>tmp)?max:tmp;
			}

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

			max = max/8;
			string maxstr = max.ToString();
			max = System.Convert.ToInt32(maxstr.Substring(0,1));
			int m = 1;
			for (int i=0;i<maxstr.Length-1;++i) 
				m *= 10;
			max = max*m;
			return max;
		}

		private void SetChartDisplay(SoftwareFX.ChartFX.Chart chart, int axisYStepSize, string paletteName)
		{
			// Setup chart axis
			chart.AxisX.Title.Font = new System.Drawing.Font("Verdana",8);
			chart.AxisY.Title.Font = new System.Drawing.Font("Verdana",8);
			chart.AxisY.Gridlines = true;
			chart.AxisY.Grid.Color = System.Drawing.Color.Black;
			chart.AxisY.TickMark = SoftwareFX.ChartFX.TickMark.Cross;
			chart.AxisY.MinorTickMark = SoftwareFX.ChartFX.TickMark.Cross;

			// Draw markers
			chart.MarkerShape = SoftwareFX.ChartFX.MarkerShape.Circle;

			// Draw border
			chart.Border = true;
			chart.BorderEffect = SoftwareFX.ChartFX.BorderEffect.Raised;

			// Setup Y step
			chart.AxisY.Step = axisYStepSize;

			chart.Palette = paletteName;
		}

		private void SecurityAnalysis_DataInitialize(object sender, System.EventArgs eArgs)
		{
			// An empty table hides the chart and its container and skips all chart setup.
			if (ARTemplateHelper.IsEmpty(this, dataTableName_))
			{
				HideMeFromParent();
				return;
			}

			ARTemplateHelper.AssignBorder(parent_.Border);

			// Read as a DataSet, so the data source must be one for the table lookup below.
			System.Data.DataSet dataSet = (System.Data.DataSet)this.DataSource;

			try
			{
				System.Data.DataTable dt = dataSet.Tables[dataTableName_];

				// calculate theTime count
				int groupCount = CalculateGroupCount(dt);

				// calculate theType count
				int seriesCount = dt.Rows.Count/groupCount;

				// Obtain a reference to the SoftwareFX.ChartFX.Chart OCX
				SoftwareFX.ChartFX.Chart chart = (SoftwareFX.ChartFX.Chart)this.chart_.Control;
				// Y labels are shown as whole numbers.
				chart.AxisY.LabelsFormat.Decimals = 0;

				// Display bar plot
				chart.Gallery = SoftwareFX.ChartFX.Gallery.Bar;

				// The step comes from the largest single row count, not from a sum.
				SetChartDisplay(chart, CalculateAsisYStepSize(dt, groupCount), "Natural.Adventure");

				// Setup data
				chart.OpenData(SoftwareFX.ChartFX.COD.Values, seriesCount, groupCount);
				// Series i is type i and group j is day j, so chart value [i,j] comes from row
				// i+j*seriesCount. With 3 types, value [1,2] is row 1+2*3 = 7.
				for (int i = 0; i < seriesCount; ++i)
				{
					ARTemplateHelper.DisplayLabelOnBarBottom(chart.Series[i]);
					// Series names come from the first block of rows, that is, the first day.
					chart.SerLeg[i] = dt.Rows[i]["theType"].ToString();
					for (int j = 0; j < groupCount; ++j)
					{
						// Row i+j*seriesCount assumes the rows are sorted by time first, then by
						// type, so each block of seriesCount rows is one day.
						chart.Value[i,j] = (int)dt.Rows[i+j*seriesCount]["theCount"];
					}
				}
				for (int i = 0; i < groupCount; i++)
				{
					// Each day label comes from the first row of its block, row i*seriesCount.
					System.DateTime theTime = (System.DateTime)dt.Rows[i*seriesCount]["theTime"];
					theTime = ARTemplateHelper.AsUniversalTime(theTime);
					chart.KeyLeg[i] = ARTemplateHelper.ConvertDateStr(theTime.ToLocalTime());
				}

				chart.CloseData(SoftwareFX.ChartFX.COD.Values);

				// Display axis captions
				chart.AxisX.Title.Text = "Day";
				chart.AxisY.Title.Text = axisYTitle_;

				// Display the legend box
				chart.SerLegBox = true;

				ARTemplateHelper.SetLegendBoxPositionToTop(chart.SerLegBoxObj);
			}
			catch(System.Exception)
			{
			}
		}

		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ARTemplate.SecurityAnalysis.rpx");
			this.ds = (DataDynamics.ActiveReports.DataSources.XMLDataSource)this.DataSource;
			this.groupHeader_ = (DataDynamics.ActiveReports.GroupHeader)this.Sections["groupHeader_"];
			this.Detail = (DataDynamics.ActiveReports.Detail)this.Sections["Detail"];
			this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter)this.Sections["GroupFooter1"];

			this.txtCaption_ = (DataDynamics.ActiveReports.TextBox)this.groupHeader_.Controls[0];
			this.chart_ = (DataDynamics.ActiveReports.CustomControl)this.groupHeader_.Controls[1];

			// The chart is built in DataInitialize, after Main has set the table name and the data
			// source is in place.
			this.DataInitialize += new System.EventHandler(this.SecurityAnalysis_DataInitialize);
		}
	}
}
