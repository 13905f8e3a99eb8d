using System;
using System.Windows.Forms;

using IBM.Data.Tools.GUI.Designers;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// A widget that shows the properties of one object (PropertyClass) in a property grid and
	/// tells when the user changed one of them (SelectedItemValueChanged).
	/// </summary>
	public class PropertyControlWidget : IBMVSWidgetManager
	{
		public delegate void SelectValueEventHandler(object sender, EventArgs e);

		/// <summary>
		/// The user gave a property a new value.
		/// </summary>
		public event SelectValueEventHandler SelectedItemValueChanged;

		private PropertyGrid propertyGrid;

		public PropertyControlWidget()
		{
			propertyGrid = new PropertyGrid();
			propertyGrid.Name = "propertyGrid";
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.ToolbarVisible = false;
			propertyGrid.HelpVisible = false;
			propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_PropertyValueChanged);
			Controls.Add(propertyGrid);
			Name = "PropertyControlWidget";
		}

		/// <summary>
		/// The object whose properties are shown, or null.
		/// </summary>
		public object PropertyClass
		{
			get { return propertyGrid.SelectedObject; }
			set { propertyGrid.SelectedObject = value; }
		}

		/// <summary>
		/// The property grid.
		/// </summary>
		public PropertyGrid PropertyGrid
		{
			get { return propertyGrid; }
		}

		/// <summary>
		/// Shows the values (and what can be edited) of the object again.
		/// </summary>
		public void RefreshProperty()
		{
			propertyGrid.Refresh();
		}

		private void PropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			if (SelectedItemValueChanged != null)
				SelectedItemValueChanged(this, e);
		}
	}
}
