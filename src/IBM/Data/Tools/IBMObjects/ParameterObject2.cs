using System;
using System.Collections;
using System.Xml;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;

namespace IBM.Data.Tools.IBMObjects
{
	/// <summary>
	/// A parameter of a routine: besides what ParameterObject has, its mode (IN, OUT or INOUT),
	/// its place in the signature (Position, from 1) and the statements of the procedure script
	/// generator that refer to it. A new one without a name is named PARMn.
	/// </summary>
	public class ParameterObject2 : ParameterObject, Db2SqlFormatter, TableParameter
	{
		private static int defaultNames = 0;

		private string mode = "IN";
		private int position = 0;
		private bool incomplete = false;
		private int precision = 0;
		private string units = "";
		private SortedList references = new SortedList();

		public ParameterObject2()
		{
		}

		/// <summary>
		/// A parameter of that name (PARMn for none) and data type (INTEGER for none).
		/// </summary>
		public ParameterObject2(string name, string dataType)
		{
			Name = name == null ? "PARM" + (++defaultNames) : name;
			DataType = dataType == null ? "INTEGER" : dataType;
		}

		/// <summary>
		/// The parameter a COLUMN element describes (see a(XmlTextWriter)).
		/// </summary>
		public ParameterObject2(XmlNode column)
		{
			Name = IdentifierFormatter.GetNodeValue(column, "NAME");
			Mode = IdentifierFormatter.GetNodeValue(column, "MODE");
			DataType = IdentifierFormatter.GetNodeValue(column, "TYPE");
			Length = ToNumber(IdentifierFormatter.GetNodeValue(column, "LENGTH"));
			Scale = ToNumber(IdentifierFormatter.GetNodeValue(column, "SCALE"));
			DefaultValue = IdentifierFormatter.GetNodeValue(column, "DEFAULT");
			Comment = IdentifierFormatter.GetNodeValue(column, "COMMENT");
			Position = ToNumber(IdentifierFormatter.GetNodeValue(column, "POSITION"));
		}

		private static int ToNumber(string text)
		{
			int number;
			return Int32.TryParse(text, out number) ? number : 0;
		}

		/// <summary>
		/// New parameters are named from PARM1 on again.
		/// </summary>
		public static void ResetDefaultNames()
		{
			defaultNames = 0;
		}

		/// <summary>
		/// IN, OUT or INOUT.
		/// </summary>
		public string Mode
		{
			get { return mode; }
			set
			{
				string text = value == null ? "" : value.Replace(" ", "").ToUpperInvariant();
				mode = text == "OUT" || text == "INOUT" ? text : "IN";
			}
		}

		public int Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// The precision of a type that has one besides its length: DECIMAL's (its length), the
		/// fractional digits of TIMESTAMP; 0 for others.
		/// </summary>
		public int Precision
		{
			get { return precision; }
			set { precision = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// The units of a string type's length (CODEUNITS32, OCTETS, ...); "" for the default.
		/// </summary>
		public string Units
		{
			get { return units; }
			set { units = value == null ? "" : value; }
		}

		#region As a column a function returns
		public string GetName()
		{
			return Name;
		}

		public string GetDataType()
		{
			return DataType;
		}

		public int GetLength()
		{
			return Length;
		}

		public int GetPrecision()
		{
			return Precision;
		}

		public int GetScale()
		{
			return Scale;
		}

		public string GetUnits()
		{
			return Units;
		}
		#endregion

		/// <summary>
		/// Marks the parameter as one whose definition is not complete (a column a function
		/// returns whose type could not be told).
		/// </summary>
		public void Incomplete(bool notComplete)
		{
			incomplete = notComplete;
		}

		/// <summary>
		/// The data type as a signature writes it: with its length and scale, and its DEFAULT
		/// clause where withDefault.
		/// </summary>
		public string TypeText(bool withLength, bool withDefault)
		{
			string text = withLength ? VSColumnTypes.TypeText(DataType, Length, Scale) : DataType;
			if (withDefault && DefaultValue.Length > 0)
				text += " DEFAULT " + DefaultValue;
			return text;
		}

		/// <summary>
		/// A copy with a list of references of its own.
		/// </summary>
		public override object Clone()
		{
			ParameterObject2 copy = (ParameterObject2)base.Clone();
			copy.references = (SortedList)references.Clone();
			return copy;
		}

		#region Db2SqlFormatter
		IDictionary Db2SqlFormatter.References()
		{
			return references;
		}

		int Db2SqlFormatter.Position()
		{
			return Position;
		}

		void Db2SqlFormatter.Position(int place)
		{
			Position = place;
		}

		void Db2SqlFormatter.WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("COLUMN");
			writer.WriteElementString("NAME", Name);
			writer.WriteElementString("MODE", Mode);
			writer.WriteElementString("TYPE", DataType);
			writer.WriteElementString("LENGTH", Length.ToString());
			writer.WriteElementString("SCALE", Scale.ToString());
			writer.WriteElementString("DEFAULT", DefaultValue);
			writer.WriteElementString("COMMENT", Comment);
			writer.WriteElementString("POSITION", Position.ToString());
			writer.WriteEndElement();
		}

		string Db2SqlFormatter.DataTypeText(bool withLength, bool withDefault)
		{
			return TypeText(withLength, withDefault);
		}

		void Db2SqlFormatter.ParameterName(string name)
		{
			Name = name;
		}

		void Db2SqlFormatter.ParameterMode(string parameterMode)
		{
			Mode = parameterMode;
		}

		string Db2SqlFormatter.ParameterName()
		{
			return Name;
		}

		string Db2SqlFormatter.SignatureDeclaration()
		{
			return Mode + " " + IdentifierFormatter.FormatSqlName(Name) + " " + TypeText(true, false);
		}

		void Db2SqlFormatter.ParameterComment(string text)
		{
			Comment = text;
		}

		string Db2SqlFormatter.ParameterComment()
		{
			return Comment;
		}

		object Db2SqlFormatter.ModeItem()
		{
			return Mode;
		}

		string Db2SqlFormatter.ParameterMode()
		{
			return Mode;
		}

		string Db2SqlFormatter.getVariableName()
		{
			return Name;
		}

		string Db2SqlFormatter.getVariableType(bool withLength, bool withDefault)
		{
			return TypeText(withLength, withDefault);
		}

		string Db2SqlFormatter.getProcedureArgument(bool withMode)
		{
			return (withMode ? Mode + " " : "") + IdentifierFormatter.FormatSqlName(Name) + " " + TypeText(true, false);
		}
		#endregion
	}
}
