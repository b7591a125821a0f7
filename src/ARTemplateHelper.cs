/*
 * Shared helpers for the report classes. They check whether a bound table has rows, draw solid
 * black cell borders, style chart point labels, legends, data editors and axes, and pick a y-axis
 * step from a column's largest value. They also turn stored times into UTC and format dates and
 * times as text. Every member is static, and no state is kept between calls.
 */
using System;
using System.Data;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using SoftwareFX.ChartFX;


namespace ARTemplate
{
	/// <summary>
	/// ARTemplateHelper 的摘要说明。
	/// </summary>
	public class ARTemplateHelper
	{
		/// <summary>
		/// The report's DataSource must be a DataSet holding a table under this name, because the
		/// cast and the Rows lookup have no fallback.
		/// </summary>
		public static bool IsEmpty(DataDynamics.ActiveReports.ActiveReport rpt, string tableName)
		{
			DataSet dataSet = (DataSet)rpt.DataSource;
			System.Data.DataTable dt = dataSet.Tables[tableName];
			return dt.Rows.Count==0;
		}

		/// <summary>
		/// All four sides are set together, so every edge of a cell gets the same solid black line.
		/// </summary>
		public static void AssignBorder(Border border)
		{
			 border.TopStyle = border.LeftStyle = border.RightStyle = border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
			 border.BottomColor = border.TopColor = border.RightColor = border.LeftColor =  Color.Black;
		}

		/// <summary>
		/// Labels are drawn flat (angle 0) in black 8-point Verdana; only the alignment varies, and
		/// the two wrappers below supply it.
		/// </summary>
		public static void DisplayLabelOnBar(SeriesAttributes series, LabelAlign lblAlign)
		{
			series.PointLabels=true;
			series.PointLabelAngle=0;
			series.PointLabelAlign = lblAlign;
			series.PointLabelColor=Color.Black;
			series.PointLabelFont=new System.Drawing.Font("Verdana",8);
		}
		public static void DisplayLabelOnBarBottom(SeriesAttributes series)
		{			
			ARTemplateHelper.DisplayLabelOnBar(series,LabelAlign.Center|LabelAlign.Bottom);
		}
		public static void DisplayLabelOnBarVCenter(SeriesAttributes series)
		{			
			ARTemplateHelper.DisplayLabelOnBar(series,LabelAlign.Center|LabelAlign.VCenter);
		}
		public static void SetLegendBoxPositionToTop(LegendBox legendBox)
		{
			legendBox.Font = new System.Drawing.Font("Verdana",8);
			legendBox.ToolBorder = ToolBorder.Simple;
			legendBox.Docked = SoftwareFX.ChartFX.Docked.Top;
			legendBox.Alignment = ToolAlignment.Left;
			
		}
		public static void SetChartDataEditor(Chart chart)
		{
			chart.DataEditor = true;
			DataEditor de = chart.DataEditorObj;
			de.ShowHeader = true;
			de.Alignment = ToolAlignment.Right;
			de.Docked = Docked.Bottom|Docked.Left;
		}
		/// <summary>
		/// Applies the shared axis, grid, marker, border and palette settings; AxisY.Step comes
		/// from the caller, usually from CalculateAsisYStepSize.
		/// </summary>
		public static void SetChartDisplay(Chart chart, int axisYStepSize, string paletteName, int maxYvalue)
		{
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
		/// Values in the column must be boxed ints, or the cast throws; an empty table, or one with
		/// only values of 0 or below, gives a maximum of 0 and a step of 1.
		/// </summary>
		public static int CalculateAsisYStepSize(DataTable dt,string columnName)
		{
			int maxValue = 0;
			foreach(DataRow row in dt.Rows)
			{
				int count = (int)row[columnName];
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

			// Above 1000 the step is about an eighth of the maximum, rounded down to one
			// significant digit: 2345 / 8 = 293, whose first digit 2 times 100 gives 200.
			maxValue/=8;
			
			string myVal = maxValue.ToString();
			maxValue = Convert.ToInt32(myVal.Substring(0,1));


			// pow is 10 raised to one less than the digit count of the eighth, so "293" gives 100.
			int pow = 1;
			for(int i=0;i<myVal.Length-1;++i)
			{
				pow *=10;
			}
			return maxValue * pow;			
		}
		
		/// <summary>
		/// A stored time is UTC; an Unspecified kind, as read from storage, is marked so rather than
		/// taken for local time as ToUniversalTime would.
		/// </summary>
		public static DateTime AsUniversalTime(DateTime dt)
		{
			// Local values are converted to UTC, and values already marked Utc come back
			// unchanged.
			return dt.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dt, DateTimeKind.Utc) : dt.ToUniversalTime();
		}

		public static string ConvertDateStr(DateTime dt)
		{
			// Day first, then month, each zero-padded to two digits: day 5 and month 3 give
			// "05/03/" followed by the four-digit year.
			return String.Format("{0,02:00}/{1,02:00}/{2,04:0000}",dt.Day,dt.Month,dt.Year);			
		}
		
		public static string ConvertDatetimeStr(DateTime dt)
		{
			// Same day/month/year order as ConvertDateStr, followed by a 24-hour time with
			// two-digit hour, minute and second.
			return String.Format("{0,02:00}/{1,02:00}/{2,04:0000} {3,02:00}:{4,02:00}:{5,02:00}",dt.Day,dt.Month,dt.Year,dt.Hour,dt.Minute,dt.Second);			
		}

	}
}
