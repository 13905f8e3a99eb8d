using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The identification of an XML schema to register in the XML schema repository: its primary
	/// schema document (a file), the object's name, schema, schema location, comment and whether it
	/// is enabled for decomposition. Reading the primary document lists the documents it includes,
	/// imports or redefines (IncludedDocuments).
	/// </summary>
	public class XSRObjectNameWidget : IBMVSWidgetManager
	{
		public delegate void XSRFileSelectedEventHandler(object sender, EventArgs e);
		public delegate void XSDDocumentSelectedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// A primary schema document was picked and read (IncludedDocuments lists its documents).
		/// </summary>
		public event XSRFileSelectedEventHandler XSRFileSelected;

		/// <summary>
		/// A new schema document is to be written in the IDE's XML schema editor (the host, the
		/// IDE's stand-in, has no such editor).
		/// </summary>
		public event XSDDocumentSelectedEventHandler XSDDocumentSelected;

		private const string SchemaNamespace = "http://www.w3.org/2001/XMLSchema";

		public FileSelectionWidget fileSelectionWidget1 = new FileSelectionWidget();
		public TextBox txtObjectID = new TextBox();
		public DB2SchemaConnComboBox txtObjectSchema = new DB2SchemaConnComboBox();
		public TextBox txtNameSpace = new TextBox();
		public ComboBox decomposeControl = new ComboBox();
		public TextBox txtObjectComment = new TextBox();
		public Label lblObjectName = new Label();
		public Label tblObjectID = new Label();
		public Label lblObjectSchema = new Label();
		public Label lblNameSpace = new Label();
		public Label lblDecompose = new Label();
		public Label lblObjectComment = new Label();
		private TableLayoutPanel layout = new TableLayoutPanel();
		private DataTable includedDocuments = NewDocumentTable();
		private string objectTableSpace = "";
		private string objectTableSpaceLabel = "";

		public XSRObjectNameWidget()
		{
			layout.Dock = DockStyle.Top;
			layout.AutoSize = true;
			layout.ColumnCount = 2;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			ObjectNameWidget.AddRow(layout, lblObjectName, fileSelectionWidget1);
			ObjectNameWidget.AddRow(layout, tblObjectID, txtObjectID);
			ObjectNameWidget.AddRow(layout, lblObjectSchema, txtObjectSchema);
			ObjectNameWidget.AddRow(layout, lblNameSpace, txtNameSpace);
			ObjectNameWidget.AddRow(layout, lblDecompose, decomposeControl);
			ObjectNameWidget.AddRow(layout, lblObjectComment, txtObjectComment);
			Controls.Add(layout);
			fileSelectionWidget1.Filter = "XML Schema file|*.xsd|All files|*.*";
			fileSelectionWidget1.FileSelected += new EventHandler(FileSelected);
			decomposeControl.DropDownStyle = ComboBoxStyle.DropDownList;
			decomposeControl.Items.AddRange(new object[] { "True", "False" });
			decomposeControl.SelectedIndex = 1;
		}

		/// <summary>
		/// Labels the fields in the user's language when the widget joins its view.
		/// </summary>
		public override void Initialize(IBMVSWidgetManager parent, string dataConnectionXml)
		{
			base.Initialize(parent, dataConnectionXml);
			ObjectName_Label = CNLS.loadString("XSR_WGT_FILE");
			tblObjectID.Text = CNLS.loadString("XSR_WGT_NAME");
			ObjectSchema_Label = CNLS.loadString("OBJNAME_WGT_SCHEMA");
			lblNameSpace.Text = CNLS.loadString("XSR_WGT_LOCATION");
			lblDecompose.Text = CNLS.loadString("XSR_WGT_DECOMPOSE");
			ObjectComment_Label = CNLS.loadString("OBJNAME_WGT_COMMENT");
		}

		#region Documents
		/// <summary>
		/// The documents that the primary one includes, imports or redefines, and those that these
		/// do in turn: [0] the schemaLocation they are named by, [1] the file of the document (found
		/// beside the document that names it; "" when there is none there).
		/// </summary>
		public DataTable IncludedDocuments
		{
			get { return includedDocuments; }
		}

		private static DataTable NewDocumentTable()
		{
			DataTable table = new DataTable("XSRDEP");
			table.Columns.Add(CNLS.loadString("XSR_WGT_DOC_LOCATION"), typeof(string)).ReadOnly = true;
			table.Columns.Add(CNLS.loadString("XSR_WGT_DOC_FILE"), typeof(string)).ReadOnly = true;
			return table;
		}

		/// <summary>
		/// Shows a primary schema document and the documents it names, as when it is picked.
		/// </summary>
		public void OpenXSR(string path)
		{
			fileSelectionWidget1.FileName = path;
			FileSelected(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the primary schema document and lists the documents it names (IncludedDocuments),
		/// each schemaLocation once; a document that can't be read names none.
		/// </summary>
		public void PopulateComponent()
		{
			DataTable documents = NewDocumentTable();
			Hashtable listed = new Hashtable();
			Queue files = new Queue();
			files.Enqueue(fileSelectionWidget1.FileName);
			while (files.Count > 0)
			{
				string file = (string)files.Dequeue();
				foreach (string location in SchemaLocations(file))
				{
					if (listed.Contains(location))
						continue;
					listed[location] = location;
					string found = Uri.IsWellFormedUriString(location, UriKind.Absolute) ? "" : Path.Combine(Path.GetDirectoryName(file), location);
					if (!File.Exists(found))
						found = "";
					documents.Rows.Add(new object[] { location, found });
					if (found.Length > 0)
						files.Enqueue(found);
				}
			}
			includedDocuments = documents;
		}

		/// <summary>
		/// The schemaLocations of the include, import and redefine elements of a schema document.
		/// </summary>
		private static ArrayList SchemaLocations(string file)
		{
			ArrayList locations = new ArrayList();
			if (file == null || !File.Exists(file))
				return locations;
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.Load(file);
			}
			catch (XmlException)
			{
				return locations;
			}
			XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
			names.AddNamespace("xs", SchemaNamespace);
			foreach (XmlNode location in document.SelectNodes("/xs:schema/*[self::xs:include or self::xs:import or self::xs:redefine]/@schemaLocation", names))
			{
				if (location.Value.Trim().Length > 0)
					locations.Add(location.Value.Trim());
			}
			return locations;
		}

		private void FileSelected(object sender, EventArgs e)
		{
			PopulateComponent();
			if (XSRFileSelected != null)
				XSRFileSelected(this, e);
		}
		#endregion

		#region Fields
		/// <summary>
		/// The path of the primary schema document.
		/// </summary>
		public string ObjectName
		{
			get { return fileSelectionWidget1.FileName; }
			set { fileSelectionWidget1.FileName = value; }
		}

		public string ObjectSchema
		{
			get { return txtObjectSchema.DB2SchemaName; }
			set { txtObjectSchema.DB2SchemaName = value; }
		}

		public string ObjectComment
		{
			get { return txtObjectComment.Text; }
			set { txtObjectComment.Text = value; }
		}

		/// <summary>
		/// An XSR object has no table space: this is kept, not shown.
		/// </summary>
		public string ObjectTableSpace
		{
			get { return objectTableSpace; }
			set { objectTableSpace = value; }
		}

		public Control ObjectNameControl
		{
			get { return fileSelectionWidget1.txtFileName; }
		}

		public ComboBox ObjectSchemaControl
		{
			get { return txtObjectSchema.SchemaBoxComboBox; }
		}

		public TextBox ObjectCommentControl
		{
			get { return txtObjectComment; }
		}
		#endregion

		#region Labels
		public string ObjectName_Label
		{
			get { return lblObjectName.Text; }
			set { lblObjectName.Text = value; }
		}

		public string ObjectSchema_Label
		{
			get { return lblObjectSchema.Text; }
			set { lblObjectSchema.Text = value; }
		}

		public string ObjectComment_Label
		{
			get { return lblObjectComment.Text; }
			set { lblObjectComment.Text = value; }
		}

		public string ObjectTableSpace_Label
		{
			get { return objectTableSpaceLabel; }
			set { objectTableSpaceLabel = value; }
		}
		#endregion
	}
}
