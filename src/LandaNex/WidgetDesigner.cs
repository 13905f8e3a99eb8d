/*
 * A designer widget that creates a component container when it is built, and disposes that
 * container before the base on explicit disposal.
 */
using System.ComponentModel;
using System.ComponentModel;
using System.Windows.Forms;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.UI;

namespace LandaNex
{
	public class WidgetDesigner : IBMVSWidgetManager
	{
		private System.ComponentModel.IContainer components;

		public WidgetDesigner()
		{
			this.InitForm();
		}

		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, because a finalizer must not
			// touch other managed objects.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitForm()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
