using System;
using System.Windows.Forms;

using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.IBMObjects;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// The data type of a parameter or column (IBMDB2DataTypeObject): its type picked from the
	/// DB2 types, and its length and scale where the type has them.
	/// </summary>
	public class IBMDB2DataTypeWidget : UserControl
	{
		private ComboBox typeBox = new ComboBox();
		private NumericUpDown lengthBox = new NumericUpDown();
		private NumericUpDown scaleBox = new NumericUpDown();
		private ColumnEntry dataTypeObject = null;
		private bool os390 = false;
		private bool as400 = false;

		public IBMDB2DataTypeWidget()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			lengthBox.Maximum = 2147483647;
			panel.Controls.AddRange(new Control[] { typeBox, lengthBox, scaleBox });
			Controls.Add(panel);
			AdjustForOS390();
			typeBox.SelectedIndexChanged += delegate { Write(); };
			lengthBox.ValueChanged += delegate { Write(); };
			scaleBox.ValueChanged += delegate { Write(); };
		}

		public bool OS390
		{
			get { return os390; }
			set { os390 = value; }
		}

		public bool AS400
		{
			get { return as400; }
			set { as400 = value; }
		}

		/// <summary>
		/// The highest precision of DECIMAL.
		/// </summary>
		public decimal DecimalPrecisionMaximumValue
		{
			get { return scaleBox.Maximum; }
			set { scaleBox.Maximum = value < 0 ? 31 : value; }
		}

		/// <summary>
		/// The name of the type picked.
		/// </summary>
		public string Type
		{
			get { return typeBox.Text; }
			set { typeBox.SelectedItem = value; }
		}

		/// <summary>
		/// The parameter or column whose type is shown and changed.
		/// </summary>
		public ColumnEntry IBMDB2DataTypeObject
		{
			get { return dataTypeObject; }
			set { dataTypeObject = value; }
		}

		/// <summary>
		/// Offers the types of the server's platform (DB2 for z/OS and for i have no DECFLOAT
		/// before their later versions).
		/// </summary>
		public void AdjustForOS390()
		{
			typeBox.Items.Clear();
			foreach (string type in VSColumnTypes.TableColumnTypes)
			{
				if (!((os390 || as400) && type == "DECFLOAT"))
					typeBox.Items.Add(type);
			}
		}

		/// <summary>
		/// Shows the type of the object (enabled unless readOnly).
		/// </summary>
		public void SetTheParamTypeAttrs(bool readOnly)
		{
			ColumnEntry shown = dataTypeObject;
			dataTypeObject = null;
			if (shown != null)
			{
				typeBox.SelectedItem = shown.dataTypeDescriptor == null ? null : shown.dataTypeDescriptor.ToString();
				lengthBox.Value = Math.Min(shown.Length, lengthBox.Maximum);
				scaleBox.Value = Math.Min(shown.Scale, scaleBox.Maximum);
			}
			dataTypeObject = shown;
			Enabled = !readOnly;
		}

		private void Write()
		{
			if (dataTypeObject == null)
				return;
			dataTypeObject.SetDataTypeDescriptor(new ActionResult(typeBox.Text));
			dataTypeObject.Length = VSColumnTypes.HasLength(typeBox.Text) ? (int)lengthBox.Value : 0;
			dataTypeObject.Scale = VSColumnTypes.HasScale(typeBox.Text) ? (int)scaleBox.Value : 0;
			lengthBox.Enabled = VSColumnTypes.HasLength(typeBox.Text);
			scaleBox.Enabled = VSColumnTypes.HasScale(typeBox.Text);
		}
	}
}
