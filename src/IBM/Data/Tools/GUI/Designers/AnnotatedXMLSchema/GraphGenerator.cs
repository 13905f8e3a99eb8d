using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;
using LandaNex.XML.AnnotatedXSD;
using MindFusion.FlowChartX;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
	using Table = MindFusion.FlowChartX.Table;

	/// <summary>
	/// The mapping editor of the annotated XML schema designer: the tree of the elements and
	/// attributes of the source schema (asked for by tool_init), the tables picked from the
	/// connection's catalog (a chart beside it) and the arrows that map an element or attribute
	/// onto a column. A tree node's Tag is the ArrowTag of its declaration, whose links are the
	/// arrows from it; an arrow's Tag is [its TreeNode, the ArrowTag of the mapping].
	/// getOutputFileName writes the source schema with the DB2 decomposition annotations
	/// (db2-xdb) of the mappings.
	/// </summary>
	public class GraphGenerator : IBMVSWidgetManager
	{
		public delegate void AfterSelectHandler(object sender, TreeViewEventArgs e);

		/// <summary>
		/// A node of the schema tree was selected.
		/// </summary>
		public event AfterSelectHandler AfterNodeSelect;

		private const string Db2Xdb = "http://www.ibm.com/xmlns/prod/db2/xdb1";
		// Room left of the tables for the arrows, and between tables.
		private const float ArrowRoom = 120f;
		private const float Gap = 16f;

		public FlowChart flowChart;
		public SearchableTreeView tree;
		public VSConnection vsconn;
		public EnvDTE._DTE flowEnv;
		public Microsoft.VisualStudio.Data.DataViewHierarchyAccessor dvh;
		private ToolStrip toolBar;
		private ToolStripComboBox tableList;
		private Label status;
		// The tables listed (TableObject), in the order of tableList.
		private ArrayList listedTables = new ArrayList();
		private XmlSchemaSet schemaSet = null;
		private XmlSchema sourceSchema = null;
		private string sourceFile = "";
		private string sourceName = "";
		private string xsrName = "";
		private string xsrSchemaName = "";
		private bool objectLook = false;
		// What the annotated schema last written added to the source schema: [owner, item added].
		private ArrayList written = new ArrayList();

		public GraphGenerator()
		{
			tree = new SearchableTreeView();
			tree.Name = "schemaTree";
			tree.Dock = DockStyle.Left;
			tree.Width = 240;
			tree.HideSelection = false;
			tree.AfterSelect += new TreeViewEventHandler(Tree_AfterSelect);
			tree.AfterExpand += new TreeViewEventHandler(Tree_Moved);
			tree.AfterCollapse += new TreeViewEventHandler(Tree_Moved);
			tree.OnScroll += new SearchableTreeView.ScrollHandler(Tree_Scrolled);
			tree.MouseWheel += new MouseEventHandler(Tree_Scrolled);
			flowChart = new FlowChart();
			flowChart.Name = "flowChart";
			flowChart.Dock = DockStyle.Fill;
			flowChart.ArrowDeleted += new ArrowEvent(FlowChart_ArrowDeleted);
			tableList = new ToolStripComboBox();
			tableList.Name = "tableList";
			tableList.DropDownStyle = ComboBoxStyle.DropDownList;
			tableList.Width = 220;
			toolBar = new ToolStrip();
			toolBar.Name = "mappingToolBar";
			toolBar.GripStyle = ToolStripGripStyle.Hidden;
			toolBar.Items.Add(tableList);
			toolBar.Items.Add(CNLS.loadString("AXSM_ADD_TABLE"), null, new EventHandler(AddTable_Click));
			toolBar.Items.Add(new ToolStripSeparator());
			toolBar.Items.Add(CNLS.loadString("AXSM_MAP"), null, delegate { HandleCtrlJ(); });
			toolBar.Items.Add(CNLS.loadString("AXSM_UNMAP"), null, delegate { HandleCtrlK(); });
			toolBar.Items.Add(CNLS.loadString("AXSM_FIND"), null, delegate { HandleCtrlG(); });
			status = new Label();
			status.Name = "sourceStatus";
			status.Dock = DockStyle.Bottom;
			status.Height = 18;
			Controls.Add(flowChart);
			Controls.Add(new Splitter());
			Controls.Add(tree);
			Controls.Add(status);
			Controls.Add(toolBar);
		}

		#region Registered object
		/// <summary>
		/// The XSR object the annotated schema was registered as (its name and schema), shown
		/// below the tree once isObjectLook is set.
		/// </summary>
		public string currentXSRName
		{
			get { return xsrName; }
			set { xsrName = value; UpdateStatus(); }
		}

		public string currentSchemaName
		{
			get { return xsrSchemaName; }
			set { xsrSchemaName = value; UpdateStatus(); }
		}

		public bool isObjectLook
		{
			get { return objectLook; }
			set { objectLook = value; UpdateStatus(); }
		}

		private void UpdateStatus()
		{
			if (objectLook && xsrName != null && xsrName.Length > 0)
				status.Text = CNLS.loadString("AXSM_REGISTERED", new string[] { xsrSchemaName + "." + xsrName });
			else
				status.Text = CNLS.loadString("AXSM_SOURCE", new string[] { sourceName });
		}
		#endregion

		#region Source schema
		/// <summary>
		/// Asks for the source schema (a registered XSR object, an .xsd file or the schema of a
		/// WSDL) and shows its elements and attributes; lists the connection's tables.
		/// </summary>
		public void tool_init(object sender, EventArgs e)
		{
			SchemaSourceForm source = new SchemaSourceForm();
			source.Connection = vsconn;
			source.RefreshSchemaNames(vsconn.GetXml());
			source.ShowDialog();
			SchemaSourceForm.SchemaSelection chosen = source.Result;
			ListTables();
			string file = chosen.SchemaFilePath;
			try
			{
				if (chosen.IsCancelled)
					return;
				if (chosen.IsRegistered)
				{
					XSRObject registered = new XSRObject();
					registered.Parent = vsconn.DataConn;
					registered.Schema = chosen.SelectedSchemaOwner;
					registered.Name = chosen.SelectedSchemaName;
					registered.Refresh();
					file = registered.FileName;
				}
				if (file == null || file.Length == 0)
					return;
				LoadSchema(file);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, CNLS.loadString("AXSM_LINK_M1"));
				return;
			}
			sourceName = chosen.IsRegistered ? chosen.SelectedSchemaOwner + "." + chosen.SelectedSchemaName : chosen.IsWebServiceSource ? chosen.WebServiceLink : file;
			UpdateStatus();
		}

		/// <summary>
		/// Reads a schema document (with the documents it includes or imports) and shows the tree
		/// of its global elements.
		/// </summary>
		private void LoadSchema(string file)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			XmlSchema schema;
			using (XmlReader reader = XmlReader.Create(file, settings))
				schema = XmlSchema.Read(reader, null);
			XmlSchemaSet set = new XmlSchemaSet();
			set.XmlResolver = new XmlUrlResolver();
			set.Add(schema);
			set.Compile();
			schemaSet = set;
			sourceSchema = schema;
			sourceFile = file;
			tree.BeginUpdate();
			tree.Nodes.Clear();
			foreach (XmlSchemaElement element in set.GlobalElements.Values)
				AddElement(tree.Nodes, element, "", new ArrayList());
			foreach (TreeNode node in tree.Nodes)
				node.Expand();
			tree.EndUpdate();
		}

		/// <summary>
		/// A node for an element declaration (the global one for a reference), with its attributes
		/// and child elements; a type met again below itself is not opened again.
		/// </summary>
		private void AddElement(TreeNodeCollection nodes, XmlSchemaElement element, string path, ArrayList openTypes)
		{
			if (!element.RefName.IsEmpty)
				element = (XmlSchemaElement)schemaSet.GlobalElements[element.RefName];
			if (element == null)
				return;
			path += "/" + element.QualifiedName.Name;
			TreeNode node = AddNode(nodes, element.QualifiedName.Name, element, path, element.ElementSchemaType);
			XmlSchemaComplexType type = element.ElementSchemaType as XmlSchemaComplexType;
			if (type == null || openTypes.Contains(type))
				return;
			openTypes.Add(type);
			foreach (XmlSchemaAttribute attribute in type.AttributeUses.Values)
				AddNode(node.Nodes, "@" + attribute.QualifiedName.Name, attribute, path + "/@" + attribute.QualifiedName.Name, attribute.AttributeSchemaType);
			AddParticle(node.Nodes, type.ContentTypeParticle, path, openTypes);
			openTypes.Remove(type);
		}

		private void AddParticle(TreeNodeCollection nodes, XmlSchemaParticle particle, string path, ArrayList openTypes)
		{
			if (particle is XmlSchemaElement)
				AddElement(nodes, (XmlSchemaElement)particle, path, openTypes);
			else if (particle is XmlSchemaGroupBase)
			{
				foreach (XmlSchemaParticle item in ((XmlSchemaGroupBase)particle).Items)
					AddParticle(nodes, item, path, openTypes);
			}
		}

		private static TreeNode AddNode(TreeNodeCollection nodes, string text, XmlSchemaObject declaration, string path, XmlSchemaType type)
		{
			TreeNode node = nodes.Add(text);
			ArrowTag tag = new ArrowTag();
			tag.currentXSRObject = declaration;
			tag.tNode = node;
			tag.SourceLocation = path;
			tag.SourceDataType = TypeName(type);
			node.Tag = tag;
			return node;
		}

		/// <summary>
		/// A type's name (xs:string, ...); an anonymous type is named by its base type.
		/// </summary>
		private static string TypeName(XmlSchemaType type)
		{
			if (type == null)
				return "";
			if (type.QualifiedName.IsEmpty)
				return TypeName(type.BaseXmlSchemaType);
			return (type.QualifiedName.Namespace == XmlSchema.Namespace ? "xs:" : "") + type.QualifiedName.Name;
		}

		private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (AfterNodeSelect != null)
				AfterNodeSelect(this, e);
		}

		public void PrepareTreeFocus()
		{
			if (tree.SelectedNode == null && tree.Nodes.Count > 0)
				tree.SelectedNode = tree.Nodes[0];
		}
		#endregion

		#region Tables and arrows
		/// <summary>
		/// Lists the tables of the connection's catalog (but the system's) to pick from.
		/// </summary>
		private void ListTables()
		{
			tableList.Items.Clear();
			listedTables.Clear();
			DataTable tables = vsconn.CreateCommand("SELECT TABSCHEMA, TABNAME FROM SYSCAT.TABLES WHERE TYPE = 'T' AND TABSCHEMA NOT LIKE 'SYS%' ORDER BY TABSCHEMA, TABNAME",
				CommandType.Text).GetDataTable(VSTransactionOption.Rollback);
			foreach (DataRow row in tables.Rows)
			{
				listedTables.Add(new TableObject(row[0].ToString(), row[1].ToString()));
				tableList.Items.Add(row[0] + "." + row[1]);
			}
		}

		/// <summary>
		/// Shows the table picked in the list, a row a column, below the tables shown.
		/// </summary>
		private void AddTable_Click(object sender, EventArgs e)
		{
			if (tableList.SelectedIndex < 0)
				return;
			float top = Gap;
			foreach (Table shown in flowChart.Tables)
			{
				if (shown.Caption == tableList.Text)
				{
					flowChart.ActiveObject = shown;
					return;
				}
				top = Math.Max(top, shown.Bounds.Bottom + Gap);
			}
			TableObject listed = (TableObject)listedTables[tableList.SelectedIndex];
			TableObject table = new TableObject(listed.Schema, listed.Name);
			table.Parent = vsconn.DataConn;
			table.RefreshColumns();
			Table box = flowChart.CreateTable(ArrowRoom, top, 240);
			box.Caption = tableList.Text;
			box.Tag = table;
			foreach (ColumnObject column in table.ListOfColumns.Values)
				box.AddRow(column.Name, column.GetDataType());
			flowChart.ActiveObject = box;
		}

		/// <summary>
		/// Maps the node selected in the tree onto the column selected in the active table: an
		/// arrow between them, made active (its properties are shown).
		/// </summary>
		public void HandleCtrlJ()
		{
			TreeNode node = tree.SelectedNode;
			ArrowTag source = node == null ? null : node.Tag as ArrowTag;
			Table box = flowChart.ActiveObject as Table;
			if (source == null || box == null || box.CurrentRow < 0)
			{
				new InfoForm(CNLS.loadString("AXSM_MAP_HOW"), FindForm()).ShowDialog();
				return;
			}
			TableObject table = (TableObject)box.Tag;
			ColumnObject column = (ColumnObject)table.ListOfColumns.GetByIndex(box.CurrentRow);
			ArrowTag link = new ArrowTag();
			link.currentXSRObject = source.currentXSRObject;
			link.tNode = node;
			link.dstIdx = box.CurrentRow;
			link.schema = table.Schema;
			link.tableName = table.Name;
			link.colName = column.Name;
			link.SourceLocation = source.SourceLocation;
			link.SourceDataType = source.SourceDataType;
			link.TargetLocation = box.Caption + "." + column.Name;
			link.TargetDataType = column.GetDataType();
			Arrow arrow = flowChart.CreateArrow(PointF.Empty, box, box.CurrentRow);
			arrow.Tag = new ArrayList(new object[] { node, link });
			source.links.Add(arrow);
			source.hasLinks = true;
			setCoordinates();
			flowChart.ActiveObject = arrow;
		}

		/// <summary>
		/// Deletes the active arrow, or the active table with its arrows.
		/// </summary>
		public void HandleCtrlK()
		{
			if (flowChart.ActiveObject != null)
				flowChart.DeleteObject(flowChart.ActiveObject);
		}

		/// <summary>
		/// Opens the Find dialog of the schema tree.
		/// </summary>
		public void HandleCtrlG()
		{
			FindDialogHelper.TryOpenFind(Controls);
		}

		private void FlowChart_ArrowDeleted(object sender, ArrowEventArgs e)
		{
			ArrowTag source = (ArrowTag)((TreeNode)((ArrayList)e.Arrow.Tag)[0]).Tag;
			source.links.Remove(e.Arrow);
			source.hasLinks = source.links.Count > 0;
		}

		/// <summary>
		/// Each arrow starts at the left of the chart, level with its tree node (or the collapsed
		/// node above it; at the tree's top or bottom while it is scrolled out).
		/// </summary>
		public void setCoordinates()
		{
			foreach (Arrow arrow in flowChart.Arrows)
			{
				TreeNode node = (TreeNode)((ArrayList)arrow.Tag)[0];
				for (TreeNode above = node.Parent; above != null; above = above.Parent)
				{
					if (!above.IsExpanded)
						node = above;
				}
				int y = Math.Max(0, Math.Min(tree.ClientSize.Height, node.Bounds.Top + node.Bounds.Height / 2));
				arrow.Origin = new PointF(0, y + tree.Top + (tree.Height - tree.ClientSize.Height) / 2 - flowChart.Top);
			}
			flowChart.Invalidate();
		}

		private void Tree_Moved(object sender, TreeViewEventArgs e)
		{
			setCoordinates();
		}

		private void Tree_Scrolled(object sender, EventArgs e)
		{
			setCoordinates();
		}
		#endregion

		#region Annotated schema
		/// <summary>
		/// Writes the annotated schema beside the source schema (NAME.annotated + ext) and gives
		/// its path; "" when there is no source schema or it can't be written.
		/// </summary>
		public string getOutputFileName(string ext)
		{
			if (sourceSchema == null)
				return "";
			string file = Annotated(sourceFile, ext);
			try
			{
				WriteAnnotatedSchema(file);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, CNLS.loadString("AXSM_LINK_M1"));
				return "";
			}
			return file;
		}

		/// <summary>
		/// The source schema with a db2-xdb:rowSetMapping for each arrow, in the annotation of
		/// the declaration it maps, and a db2-xdb:table for each table mapped onto (its rowSet is
		/// its name), in the schema's annotation; a document it includes or imports that holds a
		/// declaration mapped is written annotated beside its file (NAME.annotated + ext).
		/// </summary>
		private void WriteAnnotatedSchema(string file)
		{
			foreach (object[] added in written)
			{
				XmlSchemaAnnotated owner = added[0] as XmlSchemaAnnotated;
				if (owner == null)
					((XmlSchema)added[0]).Items.Remove((XmlSchemaObject)added[1]);
				else
				{
					owner.Annotation.Items.Remove((XmlSchemaObject)added[1]);
					if (owner.Annotation.Items.Count == 0)
						owner.Annotation = null;
				}
			}
			written.Clear();
			XmlDocument markup = new XmlDocument();
			ArrayList declarations = new ArrayList();
			Hashtable mappings = new Hashtable();
			ArrayList tables = new ArrayList();
			CollectMappings(tree.Nodes, markup, declarations, mappings, tables);
			foreach (XmlSchemaAnnotated declaration in declarations)
			{
				if (declaration.Annotation == null)
					declaration.Annotation = new XmlSchemaAnnotation();
				XmlSchemaAppInfo mapped = AppInfo((ArrayList)mappings[declaration]);
				declaration.Annotation.Items.Add(mapped);
				written.Add(new object[] { declaration, mapped });
			}
			if (tables.Count > 0)
			{
				XmlSchemaAnnotation tableNames = new XmlSchemaAnnotation();
				tableNames.Items.Add(AppInfo(tables));
				sourceSchema.Items.Insert(0, tableNames);
				written.Add(new object[] { sourceSchema, tableNames });
			}
			Hashtable holding = new Hashtable();
			foreach (XmlSchemaObject declaration in declarations)
			{
				XmlSchemaObject document = declaration;
				while (document != null && !(document is XmlSchema))
					document = document.Parent;
				if (document != null)
					holding[document] = document;
			}
			WriteDocument(sourceSchema, file, holding, new Hashtable());
		}

		/// <summary>
		/// Writes a schema document annotated to file (the source schema always, another one when
		/// it holds a mapping or names a document so written, whose annotated file it then names)
		/// and tells whether it did.
		/// </summary>
		private bool WriteDocument(XmlSchema document, string file, Hashtable holding, Hashtable done)
		{
			done[document] = false;
			Hashtable locations = new Hashtable();
			foreach (XmlSchemaExternal external in document.Includes)
			{
				XmlSchema named = external.Schema;
				if (named == null || external.SchemaLocation == null || named.SourceUri == null)
					continue;
				string path = new Uri(named.SourceUri).LocalPath;
				if (done.Contains(named) ? (bool)done[named] : WriteDocument(named, Annotated(path, Path.GetExtension(path)), holding, done))
				{
					locations[external] = external.SchemaLocation;
					external.SchemaLocation = Annotated(external.SchemaLocation, Path.GetExtension(external.SchemaLocation));
				}
			}
			bool write = document == sourceSchema || holding.Contains(document) || locations.Count > 0;
			try
			{
				if (write)
				{
					document.Namespaces.Add("db2-xdb", Db2Xdb);
					using (StreamWriter writer = new StreamWriter(file, false, new UTF8Encoding(false)))
						document.Write(writer);
				}
			}
			finally
			{
				foreach (DictionaryEntry location in locations)
					((XmlSchemaExternal)location.Key).SchemaLocation = (string)location.Value;
			}
			done[document] = write;
			return write;
		}

		/// <summary>
		/// The name of an annotated document: path.ext as path.annotated + ext.
		/// </summary>
		private static string Annotated(string path, string ext)
		{
			return path.Substring(0, path.Length - Path.GetExtension(path).Length) + ".annotated" + ext;
		}

		private void CollectMappings(TreeNodeCollection nodes, XmlDocument markup, ArrayList declarations, Hashtable mappings, ArrayList tables)
		{
			foreach (TreeNode node in nodes)
			{
				ArrowTag tag = (ArrowTag)node.Tag;
				foreach (Arrow arrow in tag.links)
				{
					ArrowTag link = (ArrowTag)((ArrayList)arrow.Tag)[1];
					if (!mappings.ContainsKey(tag.currentXSRObject))
					{
						declarations.Add(tag.currentXSRObject);
						mappings[tag.currentXSRObject] = new ArrayList();
					}
					((ArrayList)mappings[tag.currentXSRObject]).Add(Mapping(markup, link));
					XmlElement table = Db2XdbElement(markup, "table", null);
					table.AppendChild(Db2XdbElement(markup, "SQLSchema", link.schema));
					table.AppendChild(Db2XdbElement(markup, "name", link.tableName));
					table.AppendChild(Db2XdbElement(markup, "rowSet", link.tableName));
					bool listed = false;
					foreach (XmlElement other in tables)
						listed |= other.OuterXml == table.OuterXml;
					if (!listed)
						tables.Add(table);
				}
				CollectMappings(node.Nodes, markup, declarations, mappings, tables);
			}
		}

		/// <summary>
		/// The db2-xdb:rowSetMapping of an arrow: its table (rowSet) and column, and the
		/// properties set on it.
		/// </summary>
		private static XmlElement Mapping(XmlDocument markup, ArrowTag link)
		{
			XmlElement mapping = Db2XdbElement(markup, "rowSetMapping", null);
			string[,] attributes = { { "truncate", link.Truncate ? "1" : "" }, { "contentHandling", link.ContentHandling }, { "normalization", link.Normalization } };
			for (int i = 0; i < attributes.GetLength(0); i++)
			{
				if (attributes[i, 1] != null && attributes[i, 1].Length > 0)
					mapping.SetAttributeNode(markup.CreateAttribute("db2-xdb", attributes[i, 0], Db2Xdb)).Value = attributes[i, 1];
			}
			mapping.AppendChild(Db2XdbElement(markup, "rowSet", link.tableName));
			mapping.AppendChild(Db2XdbElement(markup, "column", link.colName));
			if (link.Expresssion != null && link.Expresssion.Length > 0)
				mapping.AppendChild(Db2XdbElement(markup, "expression", link.Expresssion));
			if (link.Condition != null && link.Condition.Length > 0)
				mapping.AppendChild(Db2XdbElement(markup, "condition", link.Condition));
			return mapping;
		}

		private static XmlElement Db2XdbElement(XmlDocument markup, string name, string text)
		{
			XmlElement element = markup.CreateElement("db2-xdb", name, Db2Xdb);
			if (text != null)
				element.InnerText = text;
			return element;
		}

		private static XmlSchemaAppInfo AppInfo(ArrayList nodes)
		{
			XmlSchemaAppInfo appInfo = new XmlSchemaAppInfo();
			appInfo.Markup = (XmlNode[])nodes.ToArray(typeof(XmlNode));
			return appInfo;
		}
		#endregion
	}
}
