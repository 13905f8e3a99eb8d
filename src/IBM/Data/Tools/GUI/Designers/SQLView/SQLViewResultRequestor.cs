/*
 * Shows the first table of a task's result set in the designer's main view, or clears it when no
 * data set arrives. The designer is supplied at construction and its first view is looked up on
 * each event, so errors are traced rather than thrown.
 */
using IBM.Data.Tools.GUI.Explorer;
using IBM.Data.Tools.SQLRefactoring;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;
using IBMVSDesgnr;
using Microsoft.VisualStudio.Data.Services;
using System;
using System.Data;
using System.Data.Common;
namespace IBM.Data.Tools.GUI.Designers.SQLView
{
    public class SQLViewResultRequestor : TaskRequestor
    {
        private SQLViewDesigner designer;
        public SQLViewResultRequestor(SQLViewDesigner rd)
        {
            designer = rd;
        }
        public override bool OnResultSetEvent(object sender, ResultsetEventArgs e)
        {
            try
            {
                // View 0 is cast with 'as', so a view of another type yields null and the event is
                // ignored.
                SQLViewMainView mainView = ((IBMVSDesigner)designer).GetView(0) as SQLViewMainView;
                if (mainView != null)
                {
                    DataSet ds = e.Result;
                    if (ds != null)
                    {
                        // Both branches pass only the first table, so any further tables are not
                        // shown.
                        if (ds.Tables.Count == 1)
                        {
                            mainView.SetResultData(ds.Tables[0]);
                        }
                        else
                        {
                            mainView.SetResultData(ds.Tables[0]);
                        }
                    }
                    else
                    {
                        // A null result clears the view's data.
                        mainView.SetResultData(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including one from a data set with no tables, are written to both
                // traces and not rethrown.
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.SQLVIEW).TraceError, ex.StackTrace);
                VsaiDB2Trace.FncData(149, 1, ex.StackTrace);
            }
            // Returns true even when an exception was caught.
            return true;
        }
    }
}
