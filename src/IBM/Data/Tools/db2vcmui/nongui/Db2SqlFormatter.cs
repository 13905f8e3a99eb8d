using System.Collections;
using System.Xml;

namespace IBM.Data.Tools.db2vcmui.nongui
{
	/// <summary>
	/// A parameter of a routine as the procedure script generator writes it into SQL and into the
	/// session model's XML (ParameterObject2).
	/// </summary>
	public interface Db2SqlFormatter
	{
		/// <summary>
		/// The statements (by key) that refer to the parameter.
		/// </summary>
		IDictionary References();

		/// <summary>
		/// The parameter's place in the routine's signature, from 1.
		/// </summary>
		int Position();

		void Position(int position);

		/// <summary>
		/// Writes the parameter as a COLUMN element.
		/// </summary>
		void WriteXml(XmlTextWriter writer);

		/// <summary>
		/// The data type, with its length where withLength, and its DEFAULT clause where
		/// withDefault.
		/// </summary>
		string DataTypeText(bool withLength, bool withDefault);

		void ParameterName(string name);

		/// <summary>
		/// Sets the mode: IN, OUT or INOUT.
		/// </summary>
		void ParameterMode(string mode);

		string ParameterName();

		/// <summary>
		/// The parameter as a procedure's signature declares it: mode, name, data type.
		/// </summary>
		string SignatureDeclaration();

		void ParameterComment(string comment);

		string ParameterComment();

		/// <summary>
		/// The mode as the designer's mode box shows it.
		/// </summary>
		object ModeItem();

		string ParameterMode();

		string getVariableName();

		string getVariableType(bool withLength, bool withDefault);

		/// <summary>
		/// The parameter as a routine's signature declares it: name and data type, after the mode
		/// where withMode.
		/// </summary>
		string getProcedureArgument(bool withMode);
	}
}
