using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The properties of an index over XML data as the XML index view shows them: a row of its
	/// index list (name and pattern) and the property grid under it. The index is on one XML
	/// column of the table (Column, picked from ColumnList), its keys are the values of the nodes
	/// its XML pattern selects (XMLPattern, in the namespace Namespace, picked from
	/// NamespacesList), cast to an SQL type (DataType). What is to happen to the index on the
	/// server is its ActionFlag: INT_NONE for one that is there as it is (ContainedObject, the
	/// index it was read from), INT_ADD for a new one. The view makes properties read-only
	/// through PropertyCommands, each named by the property's name or by the text the property
	/// grid shows for it.
	/// </summary>
	public class TableXMLIndexProperties : GlobalizedClassAttribute
	{
		private SchemaObject2.ACTION_FLAG actionFlag = SchemaObject2.ACTION_FLAG.INT_NONE;
		// Null until the view gives them: a null name or type gets the view's default.
		private string name = null;
		private string indexType = null;
		private string owner = "";
		private string comment = "";
		private bool isUnique = false;
		private string column = "";
		private string dataType = DbXMLIndex.VarcharHashed;
		private string xmlNamespace = "";
		private string xmlPattern = "";
		private bool systemGenerated = false;
		private DataTable availableColumnsList = null;
		private ListBox schemaList = null;
		private ListBox columnList = null;
		private ListBox namespacesList = null;
		private DbXMLIndex containedObject = null;
		private PropertyCommandCollection propertyCommands = new PropertyCommandCollection();

		public TableXMLIndexProperties()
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
		/// The index the properties were read from (null for a new one).
		/// </summary>
		[Browsable(false)]
		public DbXMLIndex ContainedObject
		{
			get { return containedObject; }
			set { containedObject = value; }
		}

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
		/// The XML columns of the table, offered for the column.
		/// </summary>
		[Browsable(false)]
		public ListBox ColumnList
		{
			get { return columnList; }
			set { columnList = value; }
		}

		/// <summary>
		/// The namespaces of the sample document, offered for the namespace.
		/// </summary>
		[Browsable(false)]
		public ListBox NamespacesList
		{
			get { return namespacesList; }
			set { namespacesList = value; }
		}

		/// <summary>
		/// Whether DB2 made the index itself (it can't be changed or dropped here).
		/// </summary>
		[Browsable(false)]
		public bool SystemGenerated
		{
			get { return systemGenerated; }
			set { systemGenerated = value; }
		}
		#endregion

		#region Properties of the grid
		/// <summary>
		/// The name of the index. A name typed anew is taken as DB2 reads it (upper case unless in
		/// double quotes); the same name again leaves it as it is.
		/// </summary>
		[Category("XMLINDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_NAME")]
		[Description("XMLINDEX_PROP_NAME_DESC")]
		public string Name
		{
			get { return name; }
			set { name = value == null ? null : value.Trim() == name ? name : SQLIdentifierFormatter.FormatUserIdentifier(value); }
		}

		/// <summary>
		/// The kind of index the list shows (XML).
		/// </summary>
		[Category("XMLINDEX_PROP_CATEGORY")]
		[DisplayName("XMLINDEX_PROP_TYPE")]
		[Description("XMLINDEX_PROP_TYPE_DESC")]
		[ReadOnly(true)]
		public string IndexType
		{
			get { return indexType; }
			set { indexType = value; }
		}

		/// <summary>
		/// The schema of the index ("" for the current schema).
		/// </summary>
		[Category("XMLINDEX_PROP_CATEGORY")]
		[DisplayName("XMLINDEX_PROP_OWNER")]
		[Description("XMLINDEX_PROP_OWNER_DESC")]
		[TypeConverter(typeof(SchemaConverter))]
		public string Owner
		{
			get { return owner; }
			set { owner = value == null || value.Trim().Length == 0 ? "" : value.Trim() == owner ? owner : SQLIdentifierFormatter.FormatUserIdentifier(value); }
		}

		/// <summary>
		/// Whether no two documents may give the same key (UNIQUE).
		/// </summary>
		[Category("XMLINDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_IS_UNIQUE")]
		[Description("XMLINDEX_PROP_UNIQUE_DESC")]
		public bool IsUnique
		{
			get { return isUnique; }
			set { isUnique = value; }
		}

		[Category("XMLINDEX_PROP_CATEGORY")]
		[DisplayName("INDEX_LIST_COMMENT")]
		[Description("XMLINDEX_PROP_COMMENT_DESC")]
		public string Comment
		{
			get { return comment; }
			set { comment = value == null ? "" : value; }
		}
		#endregion

		#region Properties of the XML key
		/// <summary>
		/// The XML column the index is on.
		/// </summary>
		[Category("XMLINDEX_PROP_KEY_CATEGORY")]
		[DisplayName("XMLINDEX_PROP_COLUMN")]
		[Description("XMLINDEX_PROP_COLUMN_DESC")]
		[TypeConverter(typeof(ColumnConverter))]
		public string Column
		{
			get { return column; }
			set { column = value == null ? "" : value.Trim(); }
		}

		/// <summary>
		/// The SQL type of the keys (AS SQL type).
		/// </summary>
		[Category("XMLINDEX_PROP_KEY_CATEGORY")]
		[DisplayName("DataType")]
		[Description("XMLINDEX_PROP_DATATYPE_DESC")]
		[TypeConverter(typeof(DataTypeConverter))]
		public string DataType
		{
			get { return dataType; }
			set { dataType = value == null || value.Trim().Length == 0 ? DbXMLIndex.VarcharHashed : value.Trim().ToUpper(); }
		}

		/// <summary>
		/// The namespace of the nodes of the pattern ("" for none).
		/// </summary>
		[Category("XMLINDEX_PROP_KEY_CATEGORY")]
		[DisplayName("XMLINDEX_PROP_NAMESPACE")]
		[Description("XMLINDEX_PROP_NAMESPACE_DESC")]
		[TypeConverter(typeof(NamespaceConverter))]
		public string Namespace
		{
			get { return xmlNamespace; }
			set { xmlNamespace = value == null ? "" : value.Trim(); }
		}

		/// <summary>
		/// The XML pattern (XMLPATTERN '...').
		/// </summary>
		[Category("XMLINDEX_PROP_KEY_CATEGORY")]
		[DisplayName("XMLPattern")]
		[Description("XMLINDEX_PROP_PATTERN_DESC")]
		public string XMLPattern
		{
			get { return xmlPattern; }
			set { xmlPattern = value == null ? "" : value.Trim(); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes the values of other properties (the view's state and the grid's).
		/// </summary>
		public void SetTableXMLIndexProperties(TableXMLIndexProperties other)
		{
			if (other == null || other == this)
				return;
			actionFlag = other.actionFlag;
			name = other.name;
			indexType = other.indexType;
			owner = other.owner;
			comment = other.comment;
			isUnique = other.isUnique;
			column = other.column;
			dataType = other.dataType;
			xmlNamespace = other.xmlNamespace;
			xmlPattern = other.xmlPattern;
			systemGenerated = other.systemGenerated;
			availableColumnsList = other.availableColumnsList;
			schemaList = other.schemaList;
			columnList = other.columnList;
			namespacesList = other.namespacesList;
			containedObject = other.containedObject;
		}

		/// <summary>
		/// Properties that show an index over XML data.
		/// </summary>
		public static TableXMLIndexProperties FromIndex(DbXMLIndex index)
		{
			TableXMLIndexProperties properties = new TableXMLIndexProperties();
			properties.name = index.Name;
			properties.owner = index.GetOwner();
			properties.comment = index.Comment;
			properties.isUnique = index.IsUnique;
			properties.column = index.Column;
			properties.dataType = index.DataType;
			properties.xmlNamespace = index.Namespace;
			properties.xmlPattern = index.XMLPattern;
			properties.systemGenerated = index.SystemGenerated;
			properties.containedObject = index;
			return properties;
		}

		/// <summary>
		/// A new index over XML data as the properties define it.
		/// </summary>
		public DbXMLIndex ToIndex()
		{
			DbXMLIndex index = new DbXMLIndex();
			index.Name = name == null ? "" : name;
			index.Schema = owner;
			index.Comment = comment;
			index.IsUnique = isUnique;
			index.Column = column;
			index.DataType = dataType;
			index.Namespace = xmlNamespace;
			index.XMLPattern = xmlPattern;
			return index;
		}

		protected override bool IsPropertyReadOnly(string propertyName)
		{
			if (propertyCommands.Contains(propertyName))
				return propertyCommands[propertyName].ReadOnly;
			PropertyDescriptor property = TypeDescriptor.GetProperties(this, true)[propertyName];
			DisplayNameAttribute display = property == null ? null : property.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
			string shown = display == null ? null : CNLS.loadString(display.DisplayName);
			return propertyCommands.Contains(shown) && propertyCommands[shown].ReadOnly;
		}
		#endregion

		#region Converters
		/// <summary>
		/// Offers the items of a list of the properties (another value can be typed in unless
		/// Exclusive).
		/// </summary>
		public abstract class ListConverter : StringConverter
		{
			protected abstract ListBox List(TableXMLIndexProperties properties);

			protected virtual bool Exclusive
			{
				get { return false; }
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return Exclusive;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				TableXMLIndexProperties properties = context == null ? null : context.Instance as TableXMLIndexProperties;
				ListBox list = properties == null ? null : List(properties);
				ArrayList values = new ArrayList();
				if (list != null)
				{
					foreach (object item in list.Items)
						values.Add(Convert.ToString(item));
				}
				return new StandardValuesCollection(values);
			}
		}

		/// <summary>
		/// Offers the schemas of SchemaList for the owner.
		/// </summary>
		public class SchemaConverter : ListConverter
		{
			protected override ListBox List(TableXMLIndexProperties properties)
			{
				return properties.SchemaList;
			}
		}

		/// <summary>
		/// Offers the XML columns of ColumnList (one of them must be picked).
		/// </summary>
		public class ColumnConverter : ListConverter
		{
			protected override ListBox List(TableXMLIndexProperties properties)
			{
				return properties.ColumnList;
			}

			protected override bool Exclusive
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Offers the namespaces of NamespacesList.
		/// </summary>
		public class NamespaceConverter : ListConverter
		{
			protected override ListBox List(TableXMLIndexProperties properties)
			{
				return properties.NamespacesList;
			}
		}

		/// <summary>
		/// Offers the SQL types DB2 takes for the keys of an index over XML data; VARCHAR can be
		/// given a length, as VARCHAR(n).
		/// </summary>
		public class DataTypeConverter : StringConverter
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
				return new StandardValuesCollection(new string[] { DbXMLIndex.VarcharHashed, "VARCHAR(50)", "DOUBLE", "DECFLOAT", "DATE", "TIMESTAMP" });
			}
		}
		#endregion
	}
}
