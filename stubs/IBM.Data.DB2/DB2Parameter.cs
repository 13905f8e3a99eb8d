// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), handing on to Npgsql: a parameter of a
// DB2Command. Parameters are bound to the ? markers by position, whatever their names; at execution
// each becomes a positional NpgsqlParameter (see ToNpgsql).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
	public class DB2Parameter : DbParameter
	{
		private DB2Type db2Type;
		private bool typeSet;
		private ParameterDirection direction = ParameterDirection.Input;
		private string parameterName = "";
		private string sourceColumn = "";
		private object value;

		public DB2Parameter()
		{
		}

		public DB2Parameter(string parameterName, DB2Type db2Type)
		{
			ParameterName = parameterName;
			DB2Type = db2Type;
		}

		public DB2Parameter(string parameterName, DB2Type db2Type, int size)
			: this(parameterName, db2Type)
		{
			Size = size;
		}

		/// <summary>The DB2 type; when never set, the one the value's CLR type stands for.</summary>
		public DB2Type DB2Type
		{
			get { return typeSet ? db2Type : Db2TypeMap.FromValue(value); }
			set
			{
				db2Type = value;
				typeSet = true;
			}
		}

		public override DbType DbType
		{
			get { return Db2TypeMap.ToDbType(DB2Type); }
			set { DB2Type = Db2TypeMap.FromDbType(value); }
		}

		public override void ResetDbType()
		{
			typeSet = false;
		}

		public override ParameterDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public override bool IsNullable { get; set; }

		public override string ParameterName
		{
			get { return parameterName; }
			set { parameterName = value ?? ""; }
		}

		public override int Size { get; set; }

		public override string SourceColumn
		{
			get { return sourceColumn; }
			set { sourceColumn = value ?? ""; }
		}

		public override bool SourceColumnNullMapping { get; set; }

		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>The Npgsql parameter bound to marker @p&lt;position&gt;; null goes as DBNull.</summary>
		internal NpgsqlParameter ToNpgsql(int position)
		{
			NpgsqlParameter p = new NpgsqlParameter("p" + position, value ?? DBNull.Value);
			if (typeSet)
			{
				p.NpgsqlDbType = Db2TypeMap.ToNpgsql(db2Type);
			}
			p.Direction = ParameterDirection.Input;
			return p;
		}
	}
}
