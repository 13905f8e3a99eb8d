using System;
using System.ComponentModel;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a column of a table as the columns view shows them: a row of its
	/// columns grid and the property grid under it. The properties edit a copy of the column
	/// they are given (ContainedObject), so a grid row never changes a column of another table
	/// object (the designer's original one); the view writes the copies into the table.
	/// </summary>
	public class TableColumnProperties : GlobalizedClassAttribute
	{
		private ColumnObject column;

		/// <summary>
		/// Properties of a new column: nullable INTEGER, no name yet, to be added.
		/// </summary>
		public TableColumnProperties()
		{
			column = new ColumnObject("", "INTEGER", true);
			column.ActionFlagName(SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString());
		}

		/// <summary>
		/// The column the properties edit (a copy of the one given).
		/// </summary>
		[Browsable(false)]
		public object ContainedObject
		{
			get { return column; }
			set
			{
				ColumnObject given = value as ColumnObject;
				if (given != null)
					column = (ColumnObject)given.Clone();
			}
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_NAME")]
		[Description("TABCOL_PROP_NAME_DESC")]
		public string Name
		{
			get { return column.Name; }
			set { column.Name = SQLIdentifierFormatter.FormatUserIdentifier(value); }
		}

		/// <summary>
		/// The name of the column's data type; a new type takes its default length and scale.
		/// </summary>
		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_DATATYPE")]
		[Description("TABCOL_PROP_DATATYPE_DESC")]
		[TypeConverter(typeof(ColumnTypeConverter))]
		public string DataType
		{
			get { return column.GetDataType(); }
			set
			{
				string typeName = value == null ? "" : value.Trim().ToUpperInvariant();
				if (typeName == column.GetDataType())
					return;
				column.SetDataType(typeName);
				column.Length = VSColumnTypes.DefaultLength(typeName);
				column.Scale = 0;
			}
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_LENGTH")]
		[Description("TABCOL_PROP_LENGTH_DESC")]
		public int Length
		{
			get { return column.Length; }
			set { column.Length = value; }
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_SCALE")]
		[Description("TABCOL_PROP_SCALE_DESC")]
		public int Scale
		{
			get { return column.Scale; }
			set { column.Scale = value; }
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_NULLABLE")]
		[Description("TABCOL_PROP_NULLABLE_DESC")]
		public bool Nullable
		{
			get { return column.IsNullable(); }
			set { column.SetNullable(value); }
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_DEFAULT")]
		[Description("TABCOL_PROP_DEFAULT_DESC")]
		public string DefaultValue
		{
			get { return column.DefaultValue; }
			set { column.DefaultValue = value; }
		}

		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_COMMENT")]
		[Description("TABCOL_PROP_COMMENT_DESC")]
		public string Comment
		{
			get { return column.Comment; }
			set { column.Comment = value; }
		}

		/// <summary>
		/// Whether the column is one of the primary key's (the keys view says).
		/// </summary>
		[Category("TABCOL_PROP_CATEGORY")]
		[DisplayName("TABCOL_PROP_PRIMARYKEY")]
		[Description("TABCOL_PROP_PRIMARYKEY_DESC")]
		[ReadOnly(true)]
		public bool PrimaryKey
		{
			get { return column.IsKeySelected(); }
		}

		/// <summary>
		/// Length is read-only for a type without a length, Scale for one without a scale.
		/// </summary>
		protected override bool IsPropertyReadOnly(string propertyName)
		{
			if (propertyName == "Length")
				return !VSColumnTypes.HasLength(DataType);
			if (propertyName == "Scale")
				return !VSColumnTypes.HasScale(DataType);
			return false;
		}

		/// <summary>
		/// Offers the types of a table's columns, and takes any other type name typed.
		/// </summary>
		public class ColumnTypeConverter : StringConverter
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
				return new StandardValuesCollection(VSColumnTypes.TableColumnTypes);
			}
		}
	}
}
