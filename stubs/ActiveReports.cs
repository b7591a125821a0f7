// Stand-in for ActiveReports for .NET (DataDynamics.ActiveReports), which no registry here serves.
// It holds only the members that the report templates and the example call, and runs a report as
// plain text: the layout's sections in order, Detail once per row, subreports printed in place.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace DataDynamics.ActiveReports
{
	public class ActiveReport
	{
		private SectionCollection sections_ = new SectionCollection();
		private FieldCollection fields_ = new FieldCollection();

		public object DataSource { get; set; }
		public string DataMember { get; set; }
		public SectionCollection Sections { get { return sections_; } }
		public FieldCollection Fields { get { return fields_; } }
		public DataDynamics.ActiveReports.Document.Document Document { get; private set; }
		public event EventHandler DataInitialize;

		/// <summary>
		/// Reads the layout that the type's assembly embeds under resourceName: the root names the
		/// DataMember, each child element is a section and each of its children a control.
		/// </summary>
		public void LoadLayout(Type type, string resourceName)
		{
			XmlDocument layout = new XmlDocument();
			using (Stream stream = type.Assembly.GetManifestResourceStream(resourceName))
			{
				layout.Load(stream);
			}
			this.DataMember = layout.DocumentElement.GetAttribute("DataMember");
			foreach (XmlElement sectionNode in layout.DocumentElement.SelectNodes("*"))
			{
				Section section = (Section)Create(sectionNode);
				foreach (XmlElement controlNode in sectionNode.SelectNodes("*"))
				{
					section.Controls.Add((ARControl)Create(controlNode));
				}
				sections_.Add(section);
			}
		}

		/// <summary>
		/// Makes the section or control that the element names; each attribute sets the string
		/// property of that name, and a CustomControl's Type attribute names the class it holds.
		/// </summary>
		private static object Create(XmlElement node)
		{
			object item = Activator.CreateInstance(Type.GetType("DataDynamics.ActiveReports." + node.Name, true));
			foreach (XmlAttribute attribute in node.Attributes)
			{
				if (attribute.Name == "Type")
					((CustomControl)item).Control = Activator.CreateInstance(Type.GetType(attribute.Value, true));
				else
					item.GetType().GetProperty(attribute.Name).SetValue(item, attribute.Value, null);
			}
			return item;
		}

		public void Run()
		{
			this.Document = new DataDynamics.ActiveReports.Document.Document();
			if (DataInitialize != null)
				DataInitialize(this, EventArgs.Empty);
			DataRowCollection rows = ((DataSet)this.DataSource).Tables[this.DataMember].Rows;
			fields_.Row = rows.Count > 0 ? rows[0] : null;
			foreach (Section section in sections_)
			{
				if (section is Detail)
				{
					foreach (DataRow row in rows)
					{
						fields_.Row = row;
						Print(section);
					}
				}
				else
				{
					Print(section);
				}
			}
		}

		/// <summary>
		/// Binds the section's text boxes, fires Format, then prints the texts of its visible
		/// controls as one line, followed by the lines of its subreports and custom controls.
		/// </summary>
		private void Print(Section section)
		{
			foreach (ARControl control in section.Controls)
			{
				TextBox textBox = control as TextBox;
				if (textBox != null && textBox.DataField != null)
				{
					object value = fields_[textBox.DataField].Value;
					textBox.Text = value == null ? "" : value.ToString();
				}
			}
			section.OnFormat();
			if (!section.Visible)
				return;
			List<string> texts = new List<string>();
			List<string> blocks = new List<string>();
			foreach (ARControl control in section.Controls)
			{
				if (control.Visible)
					control.Print(this, texts, blocks);
			}
			if (texts.Exists(delegate(string text) { return text.Length > 0; }))
				this.Document.Lines.Add(string.Join("  ", texts.ToArray()).TrimEnd());
			this.Document.Lines.AddRange(blocks);
		}
	}

	public class SectionCollection : KeyedCollection<string, Section>
	{
		protected override string GetKeyForItem(Section section)
		{
			return section.Name;
		}
	}

	public class FieldCollection
	{
		internal DataRow Row;

		/// <summary>
		/// The current row's value of the named column; null for a DBNull cell or when there is no row.
		/// </summary>
		public Field this[string name]
		{
			get
			{
				object value = Row == null ? null : Row[name];
				return new Field(value is DBNull ? null : value);
			}
		}
	}

	public class Field
	{
		internal Field(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }
	}

	public class Section
	{
		private List<ARControl> controls_ = new List<ARControl>();

		public Section()
		{
			Visible = true;
		}

		public string Name { get; set; }
		public bool Visible { get; set; }
		public List<ARControl> Controls { get { return controls_; } }
		public event EventHandler Format;

		internal void OnFormat()
		{
			if (Format != null)
				Format(this, EventArgs.Empty);
		}
	}

	public class PageHeader : Section { }
	public class GroupHeader : Section { }
	public class Detail : Section { }
	public class GroupFooter : Section { }
	public class PageFooter : Section { }

	public abstract class ARControl
	{
		protected ARControl()
		{
			Visible = true;
		}

		public string Name { get; set; }
		public bool Visible { get; set; }

		/// <summary>
		/// Adds what the control prints: a text to its section's line, or lines of their own.
		/// </summary>
		internal virtual void Print(ActiveReport report, List<string> texts, List<string> blocks)
		{
		}
	}

	public class Label : ARControl
	{
		private string text_ = "";

		public string Text { get { return text_; } set { text_ = value; } }

		internal override void Print(ActiveReport report, List<string> texts, List<string> blocks)
		{
			texts.Add(text_);
		}
	}

	public class TextBox : Label
	{
		public string DataField { get; set; }
		public Color BackColor { get; set; }
	}

	public class SubReport : ARControl
	{
		private Border border_ = new Border();

		public ActiveReport Report { get; set; }
		public SizeF Size { get; set; }
		public Border Border { get { return border_; } }

		/// <summary>
		/// Runs the subreport, on the parent's DataSource when it has none of its own, and prints
		/// its lines indented.
		/// </summary>
		internal override void Print(ActiveReport report, List<string> texts, List<string> blocks)
		{
			if (Report.DataSource == null)
				Report.DataSource = report.DataSource;
			Report.Run();
			foreach (string line in Report.Document.Lines)
				blocks.Add("  " + line);
		}
	}

	public class CustomControl : ARControl
	{
		public object Control { get; set; }

		internal override void Print(ActiveReport report, List<string> texts, List<string> blocks)
		{
			blocks.AddRange(Control.ToString().Split('\n'));
		}
	}

	public class Line : ARControl { }
	public class PageBreak : ARControl { }

	public enum BorderLineStyle
	{
		Solid
	}

	public class Border
	{
		public BorderLineStyle TopStyle { get; set; }
		public BorderLineStyle LeftStyle { get; set; }
		public BorderLineStyle RightStyle { get; set; }
		public BorderLineStyle BottomStyle { get; set; }
		public Color TopColor { get; set; }
		public Color LeftColor { get; set; }
		public Color RightColor { get; set; }
		public Color BottomColor { get; set; }
	}
}

namespace DataDynamics.ActiveReports.DataSources
{
	public class XMLDataSource
	{
	}
}

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// What Run prints, one text line an entry.
	/// </summary>
	public class Document
	{
		internal List<string> Lines = new List<string>();
	}
}

namespace DataDynamics.ActiveReports.Export.Text
{
	public class TextExport
	{
		public void Export(DataDynamics.ActiveReports.Document.Document document, Stream stream)
		{
			using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
			{
				foreach (string line in document.Lines)
					writer.WriteLine(line);
			}
		}
	}
}
