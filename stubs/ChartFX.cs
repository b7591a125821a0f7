// Stand-in for ChartFX for .NET (SoftwareFX.ChartFX), which no registry here serves. It holds only
// the members that the report templates call, keeps what they set on a chart and prints it as text
// in place of drawing it: gallery, Y axis title and step, the key legends under the X axis title,
// and each series legend with its values.
using System;
using System.Drawing;
using System.Text;

namespace SoftwareFX.ChartFX
{
	public enum Gallery { Lines, Bar }
	public enum Stacked { Normal }
	public enum MarkerShape { None, Circle }
	public enum BorderEffect { Engraved, Raised }
	public enum TickMark { Cross }
	public enum COD { Values }
	public enum ToolBorder { Simple }
	public enum ToolAlignment { Left, Right }

	[Flags]
	public enum LabelAlign { Center = 1, Bottom = 2, VCenter = 4 }

	[Flags]
	public enum Docked { Top = 1, Bottom = 2, Left = 4 }

	public class Chart
	{
		private Axis axisX_ = new Axis();
		private Axis axisY_ = new Axis();
		private LegendBox serLegBoxObj_ = new LegendBox();
		private DataEditor dataEditorObj_ = new DataEditor();
		private double[,] shownValues_ = new double[0, 0];

		public Gallery Gallery { get; set; }
		public Stacked Stacked { get; set; }
		public MarkerShape MarkerShape { get; set; }
		public bool Border { get; set; }
		public BorderEffect BorderEffect { get; set; }
		public string Palette { get; set; }
		public Axis AxisX { get { return axisX_; } }
		public Axis AxisY { get { return axisY_; } }
		public bool SerLegBox { get; set; }
		public LegendBox SerLegBoxObj { get { return serLegBoxObj_; } }
		public bool DataEditor { get; set; }
		public DataEditor DataEditorObj { get { return dataEditorObj_; } }

		/// <summary>
		/// Value[series, point]; what is written here shows only after CloseData.
		/// </summary>
		public double[,] Value { get; private set; }
		public string[] KeyLeg { get; private set; }
		public string[] SerLeg { get; private set; }
		public SeriesAttributes[] Series { get; private set; }

		/// <summary>
		/// Starts new data of nSeries series with nPoints points each.
		/// </summary>
		public void OpenData(COD cod, int nSeries, int nPoints)
		{
			Value = new double[nSeries, nPoints];
			KeyLeg = new string[nPoints];
			SerLeg = new string[nSeries];
			Series = new SeriesAttributes[nSeries];
			for (int i = 0; i < nSeries; ++i)
				Series[i] = new SeriesAttributes();
		}

		public void CloseData(COD cod)
		{
			shownValues_ = (double[,])Value.Clone();
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			text.AppendFormat("{0} chart, Y: {1}, step {2}", Gallery, axisY_.Title.Text, axisY_.Step);
			if (KeyLeg != null)
				text.Append("\n").Append(axisX_.Title.Text).Append(": ").Append(string.Join("  ", KeyLeg));
			for (int i = 0; i < shownValues_.GetLength(0); ++i)
			{
				text.Append("\n").Append(SerLeg[i] ?? "Series " + (i + 1)).Append(":");
				for (int j = 0; j < shownValues_.GetLength(1); ++j)
					text.Append("  ").Append(shownValues_[i, j]);
			}
			return text.ToString();
		}
	}

	public class Axis
	{
		private Title title_ = new Title();
		private Grid grid_ = new Grid();
		private ValueFormat labelsFormat_ = new ValueFormat();

		public Title Title { get { return title_; } }
		public bool Gridlines { get; set; }
		public Grid Grid { get { return grid_; } }
		public TickMark TickMark { get; set; }
		public TickMark MinorTickMark { get; set; }
		public double Step { get; set; }
		public ValueFormat LabelsFormat { get { return labelsFormat_; } }
	}

	public class Title
	{
		public Font Font { get; set; }
		public string Text { get; set; }
	}

	public class Grid
	{
		public Color Color { get; set; }
	}

	public class ValueFormat
	{
		public int Decimals { get; set; }
	}

	public class SeriesAttributes
	{
		public bool PointLabels { get; set; }
		public short PointLabelAngle { get; set; }
		public LabelAlign PointLabelAlign { get; set; }
		public Color PointLabelColor { get; set; }
		public Font PointLabelFont { get; set; }
	}

	public class LegendBox
	{
		public Font Font { get; set; }
		public ToolBorder ToolBorder { get; set; }
		public Docked Docked { get; set; }
		public ToolAlignment Alignment { get; set; }
	}

	public class DataEditor
	{
		public bool ShowHeader { get; set; }
		public ToolAlignment Alignment { get; set; }
		public Docked Docked { get; set; }
	}
}
