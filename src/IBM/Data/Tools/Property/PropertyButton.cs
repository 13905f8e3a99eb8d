using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The "..." editor of a property whose value is edited in a dialog that the property's object
	/// makes: its QueryDialog(display name), else its QueryValue(display name), gives the form. The
	/// form gets the value in its Tag and, closed with OK, gives the new value there.
	/// </summary>
	public class PropertyButton : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || context.PropertyDescriptor == null)
				return value;
			Type owner = context.Instance.GetType();
			MethodInfo query = owner.GetMethod("QueryDialog", new Type[] { typeof(string) });
			if (query == null)
				query = owner.GetMethod("QueryValue", new Type[] { typeof(string) });
			Form form = query == null ? null : query.Invoke(context.Instance, new object[] { context.PropertyDescriptor.DisplayName }) as Form;
			if (form == null)
				return value;
			using (form)
			{
				form.Tag = value;
				IWindowsFormsEditorService editor = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				DialogResult result = editor != null ? editor.ShowDialog(form) : form.ShowDialog();
				return result == DialogResult.OK ? form.Tag : value;
			}
		}
	}
}
