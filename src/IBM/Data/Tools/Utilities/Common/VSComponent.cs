/*
 * Names the designer components that trace separately; VSTrace.GetTraceSwitch caches one
 * TraceSwitch per member, named by the member's text, so that text is the switch name the
 * configuration uses.
 */
namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// The parts of the designers that trace on their own switch.
	/// </summary>
	public enum VSComponent
	{
		/// <summary>
		/// Members that differ only in case, such as Designers and DESIGNERS, are separate keys
		/// with separate switches; renaming a member renames its configuration switch.
		/// </summary>
		ASDesigner, BaseDesigners, CMDCONSOLE, CODEGEN, COMPONENT_DESIGNER, COMPONENT_WIDGETMANAGER, COMP_GUI_DESIGNER,
		CodeGeneration, DATAVIEW, DATAVIEW_DESIGNER, DATAVIEW_EXPORT, DB2DesignersUtil, DB2WELLKNOWNSP, DESIGNER, DESIGNERS,
		DWS, DataView, DataViewDesigner, Designer, Designers, Export, GENERATOR, GUI, IBMVSComponentVSXMLIndexView, IBMVSDC,
		LANDANEX, MAIN, Manager, NonGUIDesigner, OLEDBFunctionView_CS, Privileges, SCRIPTVIEWER, SHELLTEMPDESIGNER, SQLVIEW,
		SQLView, TRACE_GUI, UI_DDLDESIGN, UV, VSCOMPONENT_DATABASE_DESIGNER_UI, VSCOMPONENT_DATA_VIEWER, VSEXTENSION_DESIGN,
		WIDGET, XML, XML_DESIGNER_PLANCLERICAL, XSR, eDesigners, eSPDesigner, parameter, tableDesigner, xdesigner
	}
}
