using System.ComponentModel;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a check constraint (ContainedObject, a ConstraintDefinition) as the check
	/// constraints view shows them: a row of its constraint list (the name) and the property grid
	/// under it. They are the constraint's own: an edit here is an edit of the constraint. The
	/// condition is edited in the view's expression editor, so the property grid only shows it
	/// (see AddPropertyCommands).
	/// </summary>
	public class CheckConstraintProperties : GlobalizedClassAttribute
	{
		private IConstraint containedObject = null;
		private PropertyCommandCollection propertyCommands = new PropertyCommandCollection();

		[Browsable(false)]
		public IConstraint ContainedObject
		{
			get { return containedObject; }
			set { containedObject = value; }
		}

		private ConstraintDefinition Constraint
		{
			get { return containedObject as ConstraintDefinition; }
		}

		/// <summary>
		/// The name of the constraint. A name typed anew is taken as DB2 reads it (upper case
		/// unless in double quotes); the same name again leaves it as it is.
		/// </summary>
		[Category("CHK_CONST_PROP_CATEGORY")]
		[DisplayName("CHK_CONST_PROP_NAME")]
		[Description("CHK_CONST_PROP_NAME_DESC")]
		public string Name
		{
			get { return Constraint == null ? "" : Constraint.Name; }
			set
			{
				if (Constraint == null || value == null || value == Constraint.Name)
					return;
				Constraint.Name = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}

		/// <summary>
		/// The check condition, as written between the parentheses of CHECK (...).
		/// </summary>
		[Category("CHK_CONST_PROP_CATEGORY")]
		[DisplayName("CHK_CONST_PROP_EXPRESSION")]
		[Description("CHK_CONST_PROP_EXPRESSION_DESC")]
		public string Expression
		{
			get { return Constraint == null ? "" : Constraint.Expression; }
			set
			{
				if (Constraint != null)
					Constraint.Expression = value == null ? "" : value.Trim();
			}
		}

		/// <summary>
		/// What the view says about the properties while it shows them, by property name.
		/// </summary>
		[Browsable(false)]
		public PropertyCommandCollection PropertyCommands
		{
			get { return propertyCommands; }
		}

		/// <summary>
		/// The commands of the properties: the name can be edited in the property grid, the
		/// condition only in the expression editor.
		/// </summary>
		public void AddPropertyCommands()
		{
			propertyCommands.Add(new PropertyCommand("Name", false, false));
			propertyCommands.Add(new PropertyCommand("Expression", true, true));
		}

		protected override bool IsPropertyReadOnly(string propertyName)
		{
			PropertyCommand command = propertyCommands[propertyName];
			return command != null && command.ReadOnly;
		}
	}
}
