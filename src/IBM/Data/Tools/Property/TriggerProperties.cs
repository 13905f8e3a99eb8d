using System;
using System.Collections;
using System.ComponentModel;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;

namespace IBM.Data.Tools.Property
{
	/// <summary>
	/// The properties of a trigger (ContainedObject, a TriggerObject) as the triggers view shows
	/// them: a row of its trigger list (GetDataForGridRow) and the property grid under it. What
	/// can be edited follows DB2's rules, worked out again after each change
	/// (EnableDisableProperties): the name of a trigger already on the server stays (DB2 can't
	/// rename a trigger); a BEFORE or INSTEAD OF trigger fires for each row; an INSERT trigger has
	/// no old row, a DELETE trigger no new one; row names are for FOR EACH ROW triggers, and
	/// transition tables for AFTER ones; only an UPDATE trigger has UPDATE OF columns.
	/// </summary>
	public class TriggerProperties : GlobalizedClassAttribute
	{
		private const string ForEachRow = "FOR EACH ROW";
		private const string ForEachStatement = "FOR EACH STATEMENT";

		private ITrigger containedObject = null;
		private int triggerSeq = -1;
		private bool columnsSectionVisible = false;
		private bool sqlEditorReadOnly = false;
		private bool nameInGridReadOnly = false;
		// The names of the properties that can't be edited now.
		private Hashtable readOnly = new Hashtable();

		#region State of the view
		/// <summary>
		/// The trigger's place in the order it was loaded or added in; the view compares it with
		/// the order of its list to find triggers that were moved.
		/// </summary>
		[Browsable(false)]
		public int TriggerSeq
		{
			get { return triggerSeq; }
			set { triggerSeq = value; }
		}

		[Browsable(false)]
		public ITrigger ContainedObject
		{
			get { return containedObject; }
			set { containedObject = value; }
		}

		/// <summary>
		/// Whether the UPDATE OF columns of the trigger can be picked.
		/// </summary>
		[Browsable(false)]
		public bool ColumnsSectionVisible
		{
			get { return columnsSectionVisible; }
		}

		/// <summary>
		/// Whether the triggered action can't be edited (a trigger whose definition could not
		/// be read).
		/// </summary>
		[Browsable(false)]
		public bool SQLEditorReadOnly
		{
			get { return sqlEditorReadOnly; }
		}

		/// <summary>
		/// Whether the name can't be edited in the trigger list.
		/// </summary>
		[Browsable(false)]
		public bool NameInGridReadOnly
		{
			get { return nameInGridReadOnly; }
		}

		private TriggerObject Trigger
		{
			get { return containedObject as TriggerObject; }
		}
		#endregion

		#region Properties of the grid
		[Category("TRIG_PROP_CATEGORY")]
		[DisplayName("TRIG_PROP_NAME")]
		[Description("TRIG_PROP_NAME_DESC")]
		public string Name
		{
			get { return Trigger == null ? "" : Trigger.Name; }
			set
			{
				if (Trigger != null)
					Trigger.Name = value == null ? "" : value.Trim();
			}
		}

		[Category("TRIG_PROP_CATEGORY")]
		[DisplayName("TRIG_PROP_SCHEMA")]
		[Description("TRIG_PROP_SCHEMA_DESC")]
		public string SchemaName
		{
			get { return Trigger == null ? "" : Trigger.SCHEMA; }
			set
			{
				if (Trigger != null)
					Trigger.SCHEMA = value == null ? "" : value.Trim();
			}
		}

		[Category("TRIG_PROP_CATEGORY")]
		[DisplayName("TRIG_PROP_TIME")]
		[Description("TRIG_PROP_TIME_DESC")]
		[TypeConverter(typeof(ChoiceConverter))]
		public string TriggerTime
		{
			get { return Trigger == null ? "" : Trigger.TriggerTime; }
			set
			{
				if (Trigger != null && Array.IndexOf(Choices("TriggerTime"), value) >= 0)
					Trigger.TriggerTime = value;
			}
		}

		[Category("TRIG_PROP_CATEGORY")]
		[DisplayName("TRIG_PROP_EVENT")]
		[Description("TRIG_PROP_EVENT_DESC")]
		[TypeConverter(typeof(ChoiceConverter))]
		public string TriggerEvent
		{
			get { return Trigger == null ? "" : Trigger.TriggerEvent; }
			set
			{
				if (Trigger != null && Array.IndexOf(Choices("TriggerEvent"), value) >= 0)
					Trigger.TriggerEvent = value;
			}
		}

		[Category("TRIG_PROP_CATEGORY")]
		[DisplayName("TRIG_PROP_GRANULARITY")]
		[Description("TRIG_PROP_GRANULARITY_DESC")]
		[TypeConverter(typeof(ChoiceConverter))]
		public string Granularity
		{
			get { return Trigger == null ? "" : Trigger.Granularity == TriggerObject.Statement ? ForEachStatement : ForEachRow; }
			set
			{
				if (Trigger != null && Array.IndexOf(Choices("Granularity"), value) >= 0)
					Trigger.Granularity = value == ForEachStatement ? TriggerObject.Statement : TriggerObject.Row;
			}
		}

		[Category("TRIG_PROP_REFERENCING")]
		[DisplayName("TRIG_PROP_OLD_ROW")]
		[Description("TRIG_PROP_OLD_ROW_DESC")]
		public string OldRowName
		{
			get { return Trigger == null ? "" : Trigger.OldRowName; }
			set
			{
				if (Trigger != null)
					Trigger.OldRowName = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}

		[Category("TRIG_PROP_REFERENCING")]
		[DisplayName("TRIG_PROP_NEW_ROW")]
		[Description("TRIG_PROP_NEW_ROW_DESC")]
		public string NewRowName
		{
			get { return Trigger == null ? "" : Trigger.NewRowName; }
			set
			{
				if (Trigger != null)
					Trigger.NewRowName = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}

		[Category("TRIG_PROP_REFERENCING")]
		[DisplayName("TRIG_PROP_OLD_TABLE")]
		[Description("TRIG_PROP_OLD_TABLE_DESC")]
		public string OldTableName
		{
			get { return Trigger == null ? "" : Trigger.OldTableName; }
			set
			{
				if (Trigger != null)
					Trigger.OldTableName = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}

		[Category("TRIG_PROP_REFERENCING")]
		[DisplayName("TRIG_PROP_NEW_TABLE")]
		[Description("TRIG_PROP_NEW_TABLE_DESC")]
		public string NewTableName
		{
			get { return Trigger == null ? "" : Trigger.NewTableName; }
			set
			{
				if (Trigger != null)
					Trigger.NewTableName = SQLIdentifierFormatter.FormatUserIdentifier(value);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Makes the trigger a new one (ADD) of the designer of that manager: an INSTEAD OF
		/// trigger of a view ("VIEW"), else an AFTER trigger of a table; it fires for each row
		/// inserted, names the new row N, and is named after its place in the view's order.
		/// </summary>
		public void SetDefaults(string managerId)
		{
			TriggerObject trigger = Trigger;
			if (trigger == null)
				return;
			trigger.ACTION = SchemaObject2.ACTION_FLAG.ADD.ToString();
			trigger.Name = CNLS.loadString("DEFAULT_TRIGGER_NAME") + (triggerSeq + 1);
			trigger.TriggerTime = managerId == "VIEW" ? TriggerObject.InsteadOf : TriggerObject.After;
			trigger.TriggerEvent = TriggerObject.Insert;
			trigger.Granularity = TriggerObject.Row;
			trigger.OldRowName = "";
			trigger.NewRowName = "N";
			trigger.OldTableName = "";
			trigger.NewTableName = "";
			trigger.COLUMNS = new SortedList();
			trigger.ITRIGSTATEMENT = "";
		}

		/// <summary>
		/// Works out what can be edited, for a trigger just given to the properties.
		/// </summary>
		public void EnableDisableProperties_Initialize()
		{
			ApplyRules(false);
		}

		/// <summary>
		/// Works out what can be edited after a property changed, and clears what the change
		/// left out of the definition (the old row of a trigger that became an INSERT trigger,
		/// say).
		/// </summary>
		public void EnableDisableProperties()
		{
			ApplyRules(true);
		}

		/// <summary>
		/// The trigger's row of the trigger list: its name and its type (time and event).
		/// </summary>
		public object[] GetDataForGridRow()
		{
			return new object[] { Name, TriggerTime + " " + TriggerEvent };
		}

		/// <summary>
		/// The values a property can take: BEFORE or AFTER (INSTEAD OF for a view's trigger),
		/// INSERT, UPDATE or DELETE, FOR EACH ROW or FOR EACH STATEMENT.
		/// </summary>
		public string[] Choices(string propertyName)
		{
			switch (propertyName)
			{
				case "TriggerTime":
					return TriggerTime == TriggerObject.InsteadOf ? new string[] { TriggerObject.InsteadOf }
						: new string[] { TriggerObject.Before, TriggerObject.After };
				case "TriggerEvent":
					return new string[] { TriggerObject.Insert, TriggerObject.Update, TriggerObject.Delete };
				case "Granularity":
					return new string[] { ForEachRow, ForEachStatement };
			}
			return new string[0];
		}

		protected override bool IsPropertyReadOnly(string propertyName)
		{
			return readOnly.Contains(propertyName);
		}

		private void ApplyRules(bool clearWhatIsLeftOut)
		{
			TriggerObject trigger = Trigger;
			if (trigger == null)
				return;
			bool existing = trigger.ACTION != SchemaObject2.ACTION_FLAG.ADD.ToString();
			bool readable = trigger.IsReadable;
			bool before = trigger.TriggerTime == TriggerObject.Before;
			bool insteadOf = trigger.TriggerTime == TriggerObject.InsteadOf;
			bool insert = trigger.TriggerEvent == TriggerObject.Insert;
			bool delete = trigger.TriggerEvent == TriggerObject.Delete;
			if (clearWhatIsLeftOut && readable)
			{
				if (before || insteadOf)
					trigger.Granularity = TriggerObject.Row;
				bool statement = trigger.Granularity == TriggerObject.Statement;
				if (insert || statement)
					trigger.OldRowName = "";
				if (delete || statement)
					trigger.NewRowName = "";
				if (insert || before || insteadOf)
					trigger.OldTableName = "";
				if (delete || before || insteadOf)
					trigger.NewTableName = "";
				if (trigger.TriggerEvent != TriggerObject.Update || insteadOf)
					trigger.COLUMNS = new SortedList();
			}
			bool forEachStatement = trigger.Granularity == TriggerObject.Statement;
			readOnly.Clear();
			if (existing || !readable)
			{
				readOnly["Name"] = true;
				readOnly["SchemaName"] = true;
			}
			if (!readable || insteadOf)
				readOnly["TriggerTime"] = true;
			if (!readable)
				readOnly["TriggerEvent"] = true;
			if (!readable || before || insteadOf)
				readOnly["Granularity"] = true;
			if (!readable || insert || forEachStatement)
				readOnly["OldRowName"] = true;
			if (!readable || delete || forEachStatement)
				readOnly["NewRowName"] = true;
			if (!readable || insert || before || insteadOf)
				readOnly["OldTableName"] = true;
			if (!readable || delete || before || insteadOf)
				readOnly["NewTableName"] = true;
			nameInGridReadOnly = existing || !readable;
			sqlEditorReadOnly = !readable;
			columnsSectionVisible = readable && trigger.TriggerEvent == TriggerObject.Update && !insteadOf;
		}
		#endregion

		/// <summary>
		/// Offers the choices of a property of the trigger properties it is asked about.
		/// </summary>
		public class ChoiceConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				TriggerProperties properties = context == null ? null : context.Instance as TriggerProperties;
				if (properties == null || context.PropertyDescriptor == null)
					return new StandardValuesCollection(new string[0]);
				return new StandardValuesCollection(properties.Choices(context.PropertyDescriptor.Name));
			}
		}
	}
}
