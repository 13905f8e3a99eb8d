/*
 * Wraps an object so the property grid shows it read-only, as one expandable entry with a fixed
 * caption.
 */
using System;
using System.Xml.Schema;
using System.ComponentModel;

namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
	[ReadOnly(true)]
	public class ObjectLocked
	{
		private readonly object _Reference;
		public ObjectLocked(object o)
		{
			this._Reference = o;
		}
	
		/// <summary>
		/// The converter displays "XML Schema Object" as the value while still letting the grid
		/// expand its properties.
		/// </summary>
		[TypeConverterAttribute(typeof(XmlSchemaObjectConverter))]
		public object XMLSchemaObject { get {	return _Reference;	} }		
	
	}	
	class XmlSchemaObjectConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value, 
			Type destinationType)
		{
			return "XML Schema Object";
		}
	}
}
