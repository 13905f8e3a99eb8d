using System.Windows.Forms;

using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Widgets
{
	/// <summary>
	/// The identification of a function: besides its name, schema and comment, its specific name
	/// and output type (Scalar or Table, as WIS_UDF_OUT_SCALAR_TYPE and WIS_UDF_OUT_TABLE_TYPE
	/// say); the external name (DB2 for i), and Informix's routine modifier, REFERENCING clause and
	/// listing file, each shown only on the servers that have it.
	/// </summary>
	public class FunctionNameWidget : ObjectNameWidget
	{
		/// <summary>
		/// The fields that EnableField turns on and off; a function's language is always SQL, so
		/// there is no field for it.
		/// </summary>
		public new enum OBJECT_FIELDS
		{
			SCHEMA_FIELD, LANGUAGE_FIELD, OBJECTSPECIFICNAME_FIELD, OBJECTNAME
		}

		private TextBox txtSpecificName = new TextBox();
		private ComboBox cmbOutputType = new ComboBox();
		private TextBox txtExternalName = new TextBox();
		private TextBox txtRoutineModifier = new TextBox();
		private TextBox txtRefClause = new TextBox();
		private TextBox txtListingIn = new TextBox();
		private Label lblSpecificName = new Label();
		private Label lblOutputType = new Label();
		private Label lblExternalName = new Label();
		private Label lblRoutineModifier = new Label();
		private Label lblRefClause = new Label();
		private Label lblListingIn = new Label();

		public FunctionNameWidget()
		{
			ShowTableSpace(false);
			txtSpecificName.Name = "txtSpecificName";
			cmbOutputType.Name = "cmbOutputType";
			cmbOutputType.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbOutputType.Items.AddRange(new object[] { CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE"), CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE") });
			cmbOutputType.SelectedIndex = 0;
			AddRow(lblSpecificName, txtSpecificName);
			AddRow(lblOutputType, cmbOutputType);
			AddRow(lblExternalName, txtExternalName);
			AddRow(lblRoutineModifier, txtRoutineModifier);
			AddRow(lblRefClause, txtRefClause);
			AddRow(lblListingIn, txtListingIn);
			// The rows after the specific name show where the view asks for them.
			ShowObjectOutputType(false);
			ShowObjectExternalName(false);
			ShowObjectRoutineModifier(false);
			ShowObjectRefClause(false);
			ShowObjectWithListingIn(false);
		}

		/// <summary>
		/// Labels the fields in the user's language.
		/// </summary>
		public new void NLSize()
		{
			base.NLSize();
			ObjectSpecificName_Label = CNLS.loadString("FNNAME_WGT_SPECIFICNAME_LBL");
			ObjectOutputType_Label = CNLS.loadString("FNNAME_WGT_OUTPUTTYPE_LBL");
			ObjectExternalName_Label = CNLS.loadString("FNNAME_WGT_EXTERNALNAME_LBL");
			ObjectRoutineModifier_Label = CNLS.loadString("FNNAME_WGT_MODIFIER_LBL");
			ObjectRefClauseWidget_Label = CNLS.loadString("FNNAME_WGT_REFCLAUSE_LBL");
			lblListingIn.Text = CNLS.loadString("FNNAME_WGT_LISTING_LBL");
		}

		private static void ShowRow(Label label, Control field, bool show)
		{
			label.Visible = show;
			field.Visible = show;
		}

		public void ShowObjectOutputType(bool show)
		{
			ShowRow(lblOutputType, cmbOutputType, show);
		}

		public void EnableObjectOutputType(bool enable)
		{
			cmbOutputType.Enabled = enable;
		}

		public void ShowObjectExternalName(bool show)
		{
			ShowRow(lblExternalName, txtExternalName, show);
		}

		public void ShowObjectRoutineModifier(bool show)
		{
			ShowRow(lblRoutineModifier, txtRoutineModifier, show);
		}

		public void ShowObjectRefClause(bool show)
		{
			ShowRow(lblRefClause, txtRefClause, show);
		}

		public void ShowObjectWithListingIn(bool show)
		{
			ShowRow(lblListingIn, txtListingIn, show);
		}

		/// <summary>
		/// Lets a field be changed, or not.
		/// </summary>
		public void EnableField(OBJECT_FIELDS field, bool enable)
		{
			if (field == OBJECT_FIELDS.SCHEMA_FIELD)
				txtObjectSchema.Enabled = enable;
			else if (field == OBJECT_FIELDS.OBJECTSPECIFICNAME_FIELD)
				txtSpecificName.Enabled = enable;
			else if (field == OBJECT_FIELDS.OBJECTNAME)
				txtObjectName.Enabled = enable;
		}

		#region Fields
		public string ObjectSpecificName
		{
			get { return txtSpecificName.Text; }
			set { txtSpecificName.Text = value; }
		}

		public ComboBox ObjectOutputTypeControl
		{
			get { return cmbOutputType; }
		}

		public Control ObjectSpecificNameControl
		{
			get { return txtSpecificName; }
		}

		public Control ObjectExternalNameControl
		{
			get { return txtExternalName; }
		}
		#endregion

		#region Labels
		public string ObjectSpecificName_Label
		{
			get { return lblSpecificName.Text; }
			set { lblSpecificName.Text = value; }
		}

		public string ObjectOutputType_Label
		{
			get { return lblOutputType.Text; }
			set { lblOutputType.Text = value; }
		}

		public string ObjectExternalName_Label
		{
			get { return lblExternalName.Text; }
			set { lblExternalName.Text = value; }
		}

		public string ObjectRoutineModifier_Label
		{
			get { return lblRoutineModifier.Text; }
			set { lblRoutineModifier.Text = value; }
		}

		public string ObjectRefClauseWidget_Label
		{
			get { return lblRefClause.Text; }
			set { lblRefClause.Text = value; }
		}
		#endregion
	}
}
