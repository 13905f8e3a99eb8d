/*
 * Holds the qualified element names, attribute names and parameter direction values used with DADX
 * documents. The element names carry the "dadx" prefix, so that prefix has to be bound through the
 * xmlns:dadx declaration for those qualified names to match.
 */
using LandaNex;

namespace LandaNex
{
	public class DadxNames
	{
		//DADX constants
		public const string DadxOperation = "dadx:operation";
		public const string DadxRoot = "dadx:DADX"; //main element of a DADX
		public const string DadxQuery = "dadx:query";
		public const string DadxCall = "dadx:call";
		public const string DadxUpdate = "dadx:update";
		/// <summary>
		/// DadxUpdate, DadxUpdateStatement and DadxUpdateBlock all hold the same string, so a
		/// comparison against any one of them matches the same element.
		/// </summary>
		public const string DadxUpdateStatement = "dadx:update";
		public const string DadxUpdateBlock = "dadx:update";
		public const string SqlQuery = "dadx:SQL_query";
		public const string DadxDocumentation = "dadx:documentation";
		/// <summary>
		/// SqlUpdate, SqlUpdateStatement and SqlUpdateBlock likewise share one value.
		/// </summary>
		public const string SqlUpdate = "dadx:SQL_update";
		public const string SqlUpdateStatement = "dadx:SQL_update";
		public const string SqlUpdateBlock = "dadx:SQL_update";
		public const string SqlCall = "dadx:SQL_call";
		public const string ResultSetMetadata = "dadx:result_set_metadata";
		public const string ResultSet = "dadx:result_set";
		public const string DadxColumn = "dadx:column";		
		public const string NameAttribute = "name";
		public const string TypeAttribute = "type";
		public const string ParameterElement = "parameter"; /* param element name */
		public const string RowNameAttribute = "rowName";
		public const string MetadataAttribute = "metadata";
		public const string NullableAttribute = "nullable";
		public const string KindAttribute = "kind";
		public const string InDirection = "in";
		public const string OutDirection = "out";
		public const string InOutDirection = "inout";
		public const string ReturnValueDirection = "retval";	
		public const string DadxPrefixName = "dadx";		
		public const string XmlnsDadxAttribute = "xmlns:dadx";		
	}
}
