using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The result set definitions of a stored procedure: a tree of its result sets and their
	/// columns, with the name and type of the column picked. Columns are added by hand, from the
	/// result sets a run of the procedure returns, or from the columns of tables (Import and
	/// Discover ask the owner for those, through DiscoverButtonClicked). SaveResultSetDef writes
	/// the definitions into the widget's model DOM.
	/// </summary>
	public class DB2ResultsetDefWidget : IBMVSWidgetManager
	{
		public delegate void DiscolverButtonEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Import or Discover was clicked: the owner adds columns (AddImportedResultCol).
		/// </summary>
		public event DiscolverButtonEventHandler DiscoverButtonClicked;

		/// <summary>
		/// A column of a result set, as the tree node of the column keeps it.
		/// </summary>
		public class ResultColumn
		{
			public string Name { get; set; }
			public string DataType { get; set; }
		}

		private TreeView tree = new TreeView();
		private PropertyGrid propertyKeys = new PropertyGrid();
		private Button addButton = new Button();
		private Button removeButton = new Button();
		private Button moveUpButton = new Button();
		private Button moveDownButton = new Button();
		private Button importButton = new Button();
		private Button discoverButton = new Button();
		private DbCommand command = null;
		public VSConnection vsConn = null;
		private string schemaName = "";
		private string uniqueProcedureName = "";
		private ArrayList listOfDataMappingObjects = null;

		public DB2ResultsetDefWidget()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Right;
			buttons.FlowDirection = FlowDirection.TopDown;
			buttons.Width = 110;
			Button[] all = { addButton, removeButton, moveUpButton, moveDownButton, importButton, discoverButton };
			string[] keys = { "ADD_BUTTON_SHORTCUT", "REMOVE_BUTTON_SHORTCUT", "MOVEUP_BUTTON_SHORTCUT", "MOVEDOWN_BUTTON_SHORTCUT", "IMPORT_BUTTON_SHORTCUT", "BUTTON_DISCOVER" };
			for (int i = 0; i < all.Length; i++)
			{
				all[i].Text = CNLS.loadString(keys[i]);
				all[i].Width = 100;
				buttons.Controls.Add(all[i]);
			}
			addButton.Click += new EventHandler(Add_Click);
			removeButton.Click += (sender, e) => { if (tree.SelectedNode != null) tree.SelectedNode.Remove(); };
			moveUpButton.Click += (sender, e) => Move(-1);
			moveDownButton.Click += (sender, e) => Move(1);
			importButton.Click += new EventHandler(Discover_Click);
			discoverButton.Click += new EventHandler(Discover_Click);
			tree.Name = "resultsetDefTree";
			tree.Dock = DockStyle.Fill;
			tree.HideSelection = false;
			tree.AfterSelect += (sender, e) => propertyKeys.SelectedObject = e.Node.Tag;
			propertyKeys.Name = "propertyKeys";
			propertyKeys.Dock = DockStyle.Bottom;
			propertyKeys.Height = 100;
			propertyKeys.ToolbarVisible = false;
			propertyKeys.HelpVisible = false;
			propertyKeys.PropertyValueChanged += (sender, e) => ShowColumn(tree.SelectedNode);
			Controls.Add(tree);
			Controls.Add(propertyKeys);
			Controls.Add(buttons);
		}

		#region Properties
		public Button AddButton { get { return addButton; } }
		public Button RemoveButton { get { return removeButton; } }
		public Button MoveUpButton { get { return moveUpButton; } }
		public Button MoveDownButton { get { return moveDownButton; } }
		public Button ImportButton { get { return importButton; } }
		public Button DiscoverButton { get { return discoverButton; } }
		public TreeView ResultsetDefTree { get { return tree; } }
		public PropertyGrid PropertyKeys { get { return propertyKeys; } }

		/// <summary>
		/// The command of the procedure.
		/// </summary>
		public DbCommand Command
		{
			get { return command; }
			set { command = value; }
		}

		public string SchemaName
		{
			get { return schemaName; }
			set { schemaName = value; }
		}

		public string UniqueProcedureName
		{
			get { return uniqueProcedureName; }
			set { uniqueProcedureName = value; }
		}

		public DB2SQLParserAnalyzer SQLAnalyzer { get; set; }

		/// <summary>
		/// The table columns (DataMapColumnObject) added to the definitions.
		/// </summary>
		public ArrayList ListOfDataMappingObjects
		{
			get { return listOfDataMappingObjects; }
			set { listOfDataMappingObjects = value; }
		}
		#endregion

		#region Definitions
		/// <summary>
		/// Takes the connection of the server whose types the columns are given.
		/// </summary>
		public void PopulateDataType(VSConnection connection)
		{
			vsConn = connection;
		}

		/// <summary>
		/// Shows the result sets of a run of the procedure (one table each) as the definitions.
		/// </summary>
		public void PopulateTheTreeWithDiscoveredColumns(DataSet results)
		{
			tree.Nodes.Clear();
			if (results == null)
				return;
			foreach (DataTable table in results.Tables)
			{
				TreeNode resultSet = AddResultSet();
				foreach (DataColumn column in table.Columns)
					AddColumn(resultSet, column.ColumnName, TypeName(column.DataType));
			}
			tree.ExpandAll();
		}

		/// <summary>
		/// Adds table columns (DataMapColumnObject) to the result set picked (a new one when none
		/// is).
		/// </summary>
		public void AddImportedResultCol(ArrayList importedColumns)
		{
			if (importedColumns == null)
				return;
			TreeNode resultSet = tree.SelectedNode == null ? AddResultSet() : (tree.SelectedNode.Parent ?? tree.SelectedNode);
			if (listOfDataMappingObjects == null)
				listOfDataMappingObjects = new ArrayList();
			foreach (DataMapColumnObject column in importedColumns)
			{
				AddColumn(resultSet, column.Name, column.GetDataType());
				listOfDataMappingObjects.Add(column);
			}
			resultSet.Expand();
		}

		/// <summary>
		/// Writes the definitions into the model DOM: RESULTSETS with a RESULTSET a result set and
		/// a COLUMN (NAME, TYPE) a column, for the procedure named in its attributes.
		/// </summary>
		public void SaveResultSetDef()
		{
			XmlNode definitions = GetXmlNodeRelative("RESULTSETS");
			definitions.RemoveAll();
			((XmlElement)definitions).SetAttribute("SCHEMA", schemaName);
			((XmlElement)definitions).SetAttribute("PROCEDURE", uniqueProcedureName);
			foreach (TreeNode resultSet in tree.Nodes)
			{
				XmlNode set = CreateAndAppendNode("RESULTSET", definitions);
				foreach (TreeNode node in resultSet.Nodes)
				{
					ResultColumn column = (ResultColumn)node.Tag;
					XmlElement element = (XmlElement)CreateAndAppendNode("COLUMN", set);
					element.SetAttribute("NAME", column.Name);
					element.SetAttribute("TYPE", column.DataType);
				}
			}
		}

		private TreeNode AddResultSet()
		{
			return tree.Nodes.Add(CNLS.loadString("RESULT_SET") + " " + (tree.Nodes.Count + 1));
		}

		private void AddColumn(TreeNode resultSet, string name, string dataType)
		{
			TreeNode node = resultSet.Nodes.Add("");
			node.Tag = new ResultColumn { Name = name, DataType = dataType };
			ShowColumn(node);
		}

		private static void ShowColumn(TreeNode node)
		{
			ResultColumn column = node == null ? null : node.Tag as ResultColumn;
			if (column != null)
				node.Text = column.Name + " (" + column.DataType + ")";
		}

		/// <summary>
		/// The DB2 type of a result column of that .NET type.
		/// </summary>
		private static string TypeName(Type type)
		{
			if (type == typeof(short)) return "SMALLINT";
			if (type == typeof(int)) return "INTEGER";
			if (type == typeof(long)) return "BIGINT";
			if (type == typeof(decimal)) return "DECIMAL";
			if (type == typeof(double)) return "DOUBLE";
			if (type == typeof(float)) return "REAL";
			if (type == typeof(DateTime)) return "TIMESTAMP";
			if (type == typeof(TimeSpan)) return "TIME";
			if (type == typeof(byte[])) return "BLOB";
			return "VARCHAR";
		}

		private void Add_Click(object sender, EventArgs e)
		{
			if (tree.SelectedNode == null)
			{
				tree.SelectedNode = AddResultSet();
				return;
			}
			TreeNode resultSet = tree.SelectedNode.Parent ?? tree.SelectedNode;
			AddColumn(resultSet, "COL" + (resultSet.Nodes.Count + 1), "VARCHAR");
			resultSet.Expand();
		}

		/// <summary>
		/// Moves the node picked up (-1) or down (1) among its siblings.
		/// </summary>
		private void Move(int step)
		{
			TreeNode node = tree.SelectedNode;
			if (node == null)
				return;
			TreeNodeCollection siblings = node.Parent == null ? tree.Nodes : node.Parent.Nodes;
			int index = node.Index + step;
			if (index < 0 || index >= siblings.Count)
				return;
			node.Remove();
			siblings.Insert(index, node);
			tree.SelectedNode = node;
		}

		private void Discover_Click(object sender, EventArgs e)
		{
			if (DiscoverButtonClicked != null)
				DiscoverButtonClicked(this, e);
		}
		#endregion
	}
}
