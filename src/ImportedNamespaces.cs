// Namespaces that the designers' files import but use no type of (the IDE's other packages).
// Declaring them lets those using directives stand as they are written.
namespace IBM.Data.Tools.GUI.PropertyViews { }
namespace IBM.Db2.Tools.Design { }
namespace IBM.Data.Tools.Extension.Common.EntityConverter { }
namespace IBM.Data.Tools.Extension.Common.EntityModel { }
namespace IBM.Data.DB2.Design { }
namespace IBM.Data.Tools.GUI.Designers.DBExtenders { }
namespace IBM.Data.Tools.GUI.Designers.DBExtenders.Boiler { }
namespace IBM.Data.Tools.GUI.Designers.Common.Boiler { }
namespace IBM.Data.Tools.GUI.Designers.Common.WindowsDesigner { }
namespace IBM.Data.Tools.GUI.Designers.Common.Resources { }
namespace IBM.Data.Tools.GUI.Designers.Common.VSIntegration { }
namespace IBM.Data.Tools.GUI.Designers.View { }
namespace IBM.Data.Tools.GUI.Designers.View.ConnectionView { }
namespace IBM.Data.OpenDB.Tools.Management { }
namespace VSDesignSurface { }
namespace IBM.Data.Tools.DbModel { }
namespace IBM.Data.Tools.DbModel.DbObjects { }
namespace IBM.Data.Tools.GUI.Overview { }
namespace IBM.Data.Tools.VSDgnrIntegration { }
namespace IBM.Data.Tools.Editors { }
namespace IBM.Data.Tools.Misc { }
namespace IBM.Data.Tools.db2vcnui.gui.dbobj.objects { }
namespace IBM.Data.Tools.Designers { }
namespace IBM.Data.Tools.GUI.Explorer { }
namespace IBM.Data.Tools.SQLRefactoring { }
namespace IBMVSDesgnr { }
namespace Microsoft.VisualStudio.Data { }
namespace Microsoft.VisualStudio.Data.Services { }
namespace IBM.Data.Tools.Design.Widget { }
namespace IBM.Data.Tools.Utilities.Editors.Properties { }
namespace IBM.Data.Tools.DesignerUtilities { }
namespace IBM.Data.Tools.db2vcnui.frontend { }
namespace IBM.Data.Tools.db2vcnui.backend { }
namespace IBM.Data.Tools.db2vcnui.utilities { }
namespace IBM.Data.Tools.GUI.Designers.Triggers { } // TEMP
