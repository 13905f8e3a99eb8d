using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The converter of a text property that offers a list of values to pick from, given by the
	/// property's object: its QueryListBox(display name). Another text may be typed.
	/// </summary>
	public class PropertyList : StringConverter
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
			ICollection values = null;
			if (context != null && context.Instance != null && context.PropertyDescriptor != null)
			{
				MethodInfo query = context.Instance.GetType().GetMethod("QueryListBox", new Type[] { typeof(string) });
				if (query != null)
					values = query.Invoke(context.Instance, new object[] { context.PropertyDescriptor.DisplayName }) as ICollection;
			}
			return new StandardValuesCollection(values == null ? new ArrayList() : values);
		}
	}
}
