namespace IBM.Data.Tools.GUI.Designers
{
	/// <summary>
	/// Code generation of the designers: the mode a widget, view or designer works in.
	/// </summary>
	public class IBMVSCodeGenerator
	{
		public enum CodeGeneratorMode
		{
			CONTROLLER, EXPRESSIONS, Create, Alter, CreateMode, EditMode, RuntimeMode, EXISTING,
			// A widget being laid out (DESIGN), or one that checks a definition given to it
			// (VALIDATE: its name and comment can't be changed).
			DESIGN, VALIDATE,
			// A widget that is a part of a view (its view's mode is the designer's); the web service
			// function view's name of it is View.
			Widget, View = Widget,
			// The table designer's names of the designer's modes.
			CREATE = Create, ALTER = Alter,
			// A widget laid out for a new part (New) or for editing parts (Edit), as the check
			// constraints and XML index views give their widgets.
			New, Edit,
			// The XML schema designer's: a new object to register (Source), a registered one of
			// which only the comment changes (ReadOnly).
			Source, ReadOnly,
			// A widget of a routine's or a mapping's view (the annotated XML schema designer's).
			SP,
			// The modes the data view's widgets are laid out in.
			Instance, ReadMode, BatchCode,
			// The language that generated code is in (the operation widgets of a data web service).
			DOT_NET_CSHARP,
			// The procedure designer's names: a widget laid out as it is (Design), shown only
			// (Preview) or in a grid (table); the designer's script creates (eCreateStatement),
			// replaces (eReplaceStatement), drops and creates again, or drops its object.
			Design = DESIGN, Preview, table, eCreateStatement = Create, eReplaceStatement = Alter, eDropCreateStatement, eDropStatement,
			// The function designer's names: a new function (AddModify), and its view filled from
			// a new (DataToGUICreate) or an existing function (DataToGUIAlter).
			AddModify = Create, DataToGUICreate = Create, DataToGUIAlter = Alter,
			// The OLE DB table function designer's names: a new function (RAD), one on the server
			// (DESGNR); its widgets are laid out to be used (Runtime).
			RAD = Create, DESGNR = Alter, Runtime = RuntimeMode
		}
	}
}
