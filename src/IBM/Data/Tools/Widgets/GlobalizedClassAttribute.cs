using System;
using System.Collections;
using System.ComponentModel;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// Base of the property classes that a property grid shows: the texts of their Category,
	/// DisplayName and Description attributes are keys of the string table (CNLS), and a property
	/// can be made read-only while the object is shown (IsPropertyReadOnly).
	/// </summary>
	public class GlobalizedClassAttribute : ICustomTypeDescriptor
	{
		/// <summary>
		/// Whether a property (by its name) is read-only as things are now; a ReadOnly attribute
		/// makes it read-only anyway.
		/// </summary>
		protected virtual bool IsPropertyReadOnly(string propertyName)
		{
			return false;
		}

		#region ICustomTypeDescriptor
		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection own = TypeDescriptor.GetProperties(this, attributes, true);
			PropertyDescriptor[] globalized = new PropertyDescriptor[own.Count];
			for (int i = 0; i < own.Count; i++)
				globalized[i] = new GlobalizedPropertyDescriptor(own[i], this);
			return new PropertyDescriptorCollection(globalized);
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion

		/// <summary>
		/// A property with its texts from the string table and the read-only state of its object.
		/// </summary>
		private class GlobalizedPropertyDescriptor : PropertyDescriptor
		{
			private PropertyDescriptor property;
			private GlobalizedClassAttribute owner;

			public GlobalizedPropertyDescriptor(PropertyDescriptor property, GlobalizedClassAttribute owner) : base(property)
			{
				this.property = property;
				this.owner = owner;
			}

			public override string DisplayName
			{
				get { return CNLS.loadString(property.DisplayName); }
			}

			public override string Description
			{
				get { return CNLS.loadString(property.Description); }
			}

			public override string Category
			{
				get { return CNLS.loadString(property.Category); }
			}

			public override bool IsReadOnly
			{
				get { return property.IsReadOnly || owner.IsPropertyReadOnly(property.Name); }
			}

			public override Type ComponentType
			{
				get { return property.ComponentType; }
			}

			public override Type PropertyType
			{
				get { return property.PropertyType; }
			}

			public override TypeConverter Converter
			{
				get { return property.Converter; }
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override object GetValue(object component)
			{
				return property.GetValue(component);
			}

			public override void ResetValue(object component)
			{
			}

			public override void SetValue(object component, object value)
			{
				property.SetValue(component, value);
				OnValueChanged(component, EventArgs.Empty);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
	}
}
