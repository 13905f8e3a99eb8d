using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The properties of an index of a table as the index view shows them: a row of its index
	/// list (name and type) and the property grid under it, and the columns of the index
	/// (ColumnsList, the table of the selected-columns grid: name, data type and order of each).
	/// What is to happen to the index on the server is its ActionFlag (nothing for an index as it
	/// is there, add for a new one, edited for a changed one). The view makes properties
	/// read-only through PropertyCommands, each named by the property's name (the names the
	/// string table gives INDEX_LIST_NAME, INDEX_LIST_IS_UNIQUE, ... are those names).
	/// </summary>
	public class TableIndexProperties : GlobalizedClassAttribute
	{
		private SchemaObject2.ACTION_FLAG actionFlag = SchemaObject2.ACTION_FLAG.nothing;
		// Null until the view gives them: a null name or type gets the view's default.
		private string name = null;
		private string indexType = null;
		private string owner = "";
		private string comment = "";
		private bool isUnique = false;
		private bool cluster = false;
		private bool allowReverseScan = true;
		private int pctFree = -1;
		private int minPctUsed = 0;
		private int level2PctFree = -1;
		private string pageSplit = DbIndex.Symmetric;
		private bool bts = false;
		private string operatorClass = "";
		private int extentSize = 0;
		private string columns = "";
		private DataTable columnsList = null;
		private DataTable availableColumnsList = null;
		private ListBox schemaList = null;
		private bool systemGenerated = false;
		private PropertyCommandCollection propertyCommands = new PropertyCommandCollection();

		public TableIndexProperties()
		{
		}

		#region State of the view
		[Browsable(false)]
		public SchemaObject2.ACTION_FLAG ActionFlag
		{
			get { return actionFlag; }
			set { actionFlag = value; }
		}

		/// <summary>
		/// The commands of the properties: whether each can be edited now.
		/// </summary>
		[Browsable(false)]
		public PropertyCommandCollection PropertyCommands
		{
			get { return propertyCommands; }
		}

		/// <summary>
		/// The selected columns of the index: a table of name, data type and (when it has a third
		/// column) order, ASC, DESC or RANDOM; null for an index with none yet.
		/// </summary>
		[Browsable(false)]
		public DataTable ColumnsList
		{
			get { return columnsList; }
			set { columnsList = value; }
		}

		/// <summary>
		/// The columns of the table that can still be added to the index.
		/// </summary>
		[Browsable(false)]
		public DataTable AvailableColumnsList
		{
			get { return availableColumnsList; }
			set { availableColumnsList = value; }
		}

		/// <summary>
		/// The schemas of the database, offered for the owner.
		/// </summary>
		[Browsable(false)]
		public ListBox SchemaList
		{
			get { return schemaList; }
			set { schemaList = value; }
		}

		/// <summary>
		/// Whether DB2 made the index for a key of the table (it goes with its key).
		/// </summary>
		[Browsable(false)]
		public bool SystemGenerated
		{
			get { return systemGenerated; }
			set { systemGenerated = value; }
		}
		#endregion

		#region Properties of the grid
		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_NAME")]
		[Description("INDEX_PROP_NAME_DESC")]
		public string Name
		{
			get { return name; }
			set { name = value == null ? null : value.Trim(); }
		}

		/// <summary>
		/// The kind of index the list shows (relational).
		/// </summary>
		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_PROP_TYPE")]
		[Description("INDEX_PROP_TYPE_DESC")]
		[ReadOnly(true)]
		public string IndexType
		{
			get { return indexType; }
			set { indexType = value; }
		}

		/// <summary>
		/// The schema of the index (its owner), one of SchemaList or another typed in.
		/// </summary>
		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_PROP_OWNER")]
		[Description("INDEX_PROP_OWNER_DESC")]
		[TypeConverter(typeof(SchemaConverter))]
		public string Owner
		{
			get { return owner; }
			set { owner = value == null ? "" : value.Trim(); }
		}

		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_COMMENT")]
		[Description("INDEX_PROP_COMMENT_DESC")]
		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}

		/// <summary>
		/// The key columns, each with its order, as the index list shows them (C1 ASC, C2 DESC).
		/// </summary>
		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_PROP_COLUMNS")]
		[Description("INDEX_PROP_COLUMNS_DESC")]
		[ReadOnly(true)]
		public string Columns
		{
			get { return columns; }
			set { columns = value == null ? "" : value; }
		}

		[Category("INDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_IS_UNIQUE")]
		[Description("INDEX_PROP_IS_UNIQUE_DESC")]
		public bool IsUnique
		{
			get { return isUnique; }
			set { isUnique = value; }
		}

		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_LIST_CLUSTER")]
		[Description("INDEX_PROP_CLUSTER_DESC")]
		public bool Cluster
		{
			get { return cluster; }
			set { cluster = value; }
		}

		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_PROP_REVERSE_SCANS")]
		[Description("INDEX_PROP_REVERSE_SCANS_DESC")]
		public bool AllowReverseScan
		{
			get { return allowReverseScan; }
			set { allowReverseScan = value; }
		}

		/// <summary>
		/// PCTFREE: 0 to 99, or -1 for the server's default.
		/// </summary>
		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_PROP_PCTFREE")]
		[Description("INDEX_PROP_PCTFREE_DESC")]
		public int PCTFREE
		{
			get { return pctFree; }
			set
			{
				if (value >= -1 && value <= 99)
					pctFree = value;
			}
		}

		/// <summary>
		/// MINPCTUSED: 0 (no online merge of leaf pages) to 99.
		/// </summary>
		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_PROP_MINPCTUSED")]
		[Description("INDEX_PROP_MINPCTUSED_DESC")]
		public int MINPCTREE
		{
			get { return minPctUsed; }
			set
			{
				if (value >= 0 && value <= 99)
					minPctUsed = value;
			}
		}

		/// <summary>
		/// LEVEL2 PCTFREE: 0 to 99, or -1 for the server's default.
		/// </summary>
		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_LIST_LEVEL2_PCTREE")]
		[Description("INDEX_PROP_LEVEL2_PCTFREE_DESC")]
		public int LEVEL2PCTREE
		{
			get { return level2PctFree; }
			set
			{
				if (value >= -1 && value <= 99)
					level2PctFree = value;
			}
		}

		/// <summary>
		/// PAGE SPLIT: SYMMETRIC, HIGH or LOW.
		/// </summary>
		[Category("INDEX_PROP_OPTIONS")]
		[DisplayName("INDEX_PROP_PAGE_SPLIT")]
		[Description("INDEX_PROP_PAGE_SPLIT_DESC")]
		[TypeConverter(typeof(PageSplitConverter))]
		public string PageSplit
		{
			get { return pageSplit; }
			set
			{
				string split = value == null ? "" : value.Trim().ToUpper();
				if (split == DbIndex.Symmetric || split == DbIndex.High || split == DbIndex.Low)
					pageSplit = split;
			}
		}

		/// <summary>
		/// Whether the index is a text search index (Informix's BTS access method).
		/// </summary>
		[Category("INDEX_PROP_INFORMIX")]
		[DisplayName("INDEX_PROP_BTS")]
		[Description("INDEX_PROP_BTS_DESC")]
		public bool BTS
		{
			get { return bts; }
			set { bts = value; }
		}

		/// <summary>
		/// The operator class of the index's columns (Informix).
		/// </summary>
		[Category("INDEX_PROP_INFORMIX")]
		[DisplayName("INDEX_PROP_OPERATOR")]
		[Description("INDEX_PROP_OPERATOR_DESC")]
		public string Operator
		{
			get { return operatorClass; }
			set { operatorClass = value == null ? "" : value.Trim(); }
		}

		/// <summary>
		/// The extent size of the index in kilobytes (Informix); 0 for the server's default.
		/// </summary>
		[Category("INDEX_PROP_INFORMIX")]
		[DisplayName("INDEX_PROP_EXTENT_SIZE")]
		[Description("INDEX_PROP_EXTENT_SIZE_DESC")]
		public int ExtentSpace
		{
			get { return extentSize; }
			set
			{
				if (value >= 0)
					extentSize = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The columns of a selected-columns table as the list shows them: each name with its
		/// order (ASC where the table has none), separated by ", ".
		/// </summary>
		public string FormatColumnforIndex(DataTable selected)
		{
			string text = "";
			if (selected == null)
				return text;
			foreach (DataRow row in selected.Rows)
			{
				if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
					continue;
				string columnName = Convert.ToString(row[0]);
				string order = selected.Columns.Count > 2 ? Convert.ToString(row[2]) : "";
				text += (text.Length > 0 ? ", " : "") + columnName + " " + (order.Length > 0 ? order : DbIndex.Ascending);
			}
			return text;
		}

		/// <summary>
		/// Takes the values of other properties (the columns text worked out again from their
		/// columns table).
		/// </summary>
		public void SetTableIndexProperties(TableIndexProperties other)
		{
			if (other == null)
				return;
			actionFlag = other.actionFlag;
			name = other.name;
			indexType = other.indexType;
			owner = other.owner;
			comment = other.comment;
			isUnique = other.isUnique;
			cluster = other.cluster;
			allowReverseScan = other.allowReverseScan;
			pctFree = other.pctFree;
			minPctUsed = other.minPctUsed;
			level2PctFree = other.level2PctFree;
			pageSplit = other.pageSplit;
			bts = other.bts;
			operatorClass = other.operatorClass;
			extentSize = other.extentSize;
			columnsList = other.columnsList;
			availableColumnsList = other.availableColumnsList;
			schemaList = other.schemaList;
			systemGenerated = other.systemGenerated;
			columns = columnsList == null ? other.columns : FormatColumnforIndex(columnsList);
		}

		/// <summary>
		/// A property is read-only while a command of its name (or of the text the grid shows
		/// for it) says so.
		/// </summary>
		protected override bool IsPropertyReadOnly(string propertyName)
		{
			if (propertyCommands.Contains(propertyName))
				return propertyCommands[propertyName].ReadOnly;
			PropertyDescriptor property = TypeDescriptor.GetProperties(GetType())[propertyName];
			string shown = property == null ? null : CNLS.loadString(property.DisplayName);
			return propertyCommands.Contains(shown) && propertyCommands[shown].ReadOnly;
		}
		#endregion

		/// <summary>
		/// Offers the schemas of the index's SchemaList for its owner (another can be typed in).
		/// </summary>
		public class SchemaConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return false;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				TableIndexProperties properties = context == null ? null : context.Instance as TableIndexProperties;
				System.Collections.ArrayList schemas = new System.Collections.ArrayList();
				if (properties != null && properties.SchemaList != null)
				{
					foreach (object schema in properties.SchemaList.Items)
						schemas.Add(Convert.ToString(schema));
				}
				return new StandardValuesCollection(schemas);
			}
		}

		/// <summary>
		/// Offers SYMMETRIC, HIGH and LOW for the page split.
		/// </summary>
		public class PageSplitConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				return new StandardValuesCollection(new string[] { DbIndex.Symmetric, DbIndex.High, DbIndex.Low });
			}
		}
	}
}
