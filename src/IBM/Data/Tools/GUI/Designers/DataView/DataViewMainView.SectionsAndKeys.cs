/*
 * Sets up the data view designer's main view. It loads rows into the grid and handles cancelling
 * edits and keyboard shortcuts. OnLoadSections reads the designer's UserData array. Slot 0 holds a
 * DataTable or DataSet, slot 1 may hold "PROC", and slots 2 and 3 are two names passed on with the
 * data. That same array is stored in DesignerData and read again by CancelChanges to name the
 * object in its message. ProcessCmdKey turns Alt key combinations into focus moves onto the
 * command buttons, the result grid or the filter grid, then always hands the key on to the base
 * class.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Diagnostics;
using IBM.Data.Tools;
using IBM.Data.Tools.Widgets;
using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
    public partial class DataViewMainView :  IBMVSDesignerView
    {
        /// <summary>
        /// Throws away every edit made in the grid since the data was last accepted, ends any
        /// unsaved import and reports the cancel in the output window.
        /// </summary>
        private void	CancelChanges( object sender, EventArgs eventArgs )
        {
            string	strMsg	= "";

            // Any failure ends the cancel silently without writing the message, for example when
            // UserData is not an array with at least four entries.
            try
            {
                DataTable dtData	= gridControl.DataSource;

                // A row the grid is adding goes into the table only when its edit ends, as before
                // a save: then it is dropped with the other changes.
                FinishGridEditing();
                // RejectChanges undoes changes to modified and deleted rows and removes rows that
                // were added since the last AcceptChanges.
                dtData.RejectChanges();
                // Cancel discards the rows of an import that was not saved too.
                ((DataViewDesigner)ParentDesigner).IsImportInProgress = false;

                object[] tags	= ParentDesigner.UserData as object[];

                strMsg  = CNLS.loadString( "MSG_CHANGE_DATA_CANCELED" );
                // The %1 placeholder in the localized message is replaced by the qualified name
                // built from UserData slots 2 and 3.
                strMsg	= strMsg.Replace( "%1", IBM.Data.Tools.db2vcmui.nongui.utilities.IdentifierFormatter.FormatQualifiedName( tags[2].ToString() , tags[3].ToString() , null ) );

                IBMVSDesigner.WriteOutput( strMsg );
            }
            catch( Exception )
            {
            }
        }

        /// <summary>
        /// Runs once the sections are created. It reads UserData, styles the grid, sets the toolbar
        /// state and loads either one result table or several result sections.
        /// </summary>
        protected override void	OnLoadSections()
        {
            VSTrace.EnterIf( VSTrace.GetTraceSwitch( VSComponent.xdesigner ).TraceInfo );
            VsaiDB2Trace.FncEntry( 108 );

            DesignerData	= ParentDesigner.UserData as object[];

            // Without UserData there is nothing to show, so loading stops with an exception after
            // the failure is traced.
            if ( DesignerData == null )
            {
                VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.parameter ).TraceError , "PostInitialize: this.ParentDesigner.UserData is null" );
                VsaiDB2Trace.FncData( 108 , 1 , "PostInitialize: this.ParentDesigner.UserData is null" );
                throw new Exception( "PsotInitialize: this.ParentDesigner.UserData is null" );
            }

            try
            {
                // A failure here, for example when dataView has no parent, is ignored so loading
                // continues.
                dataView.Parent.ContextMenu	= null;
            }
            catch
            {
            }

            // Binds the localized section labels to the expand and collapse buttons of the filter
            // and result sections.
            AssignTheSectionHotKey( CNLS.loadString( "DATA_VIEW_FILTER_OPTION_LABEL" ) , FilterWidget.CollapseExpandButton );
            AssignTheSectionHotKey( CNLS.loadString( "DATA_VIEW_RESULT_SECTION_LABEL" ) , dataView.CollapseExpandButton );

            // Owner drawing routes every cell paint through OnOwnerDrawCell.
            gridControl.Grid.DrawMode			= DrawModeEnum.OwnerDraw;
            gridControl.Grid.OwnerDrawCell		+= new OwnerDrawCellEventHandler( OnOwnerDrawCell );
            F1HelpKeyword = "vs.ibmdb.dsgnr.data";

            // The three style names match DataRowState member names. Added rows are light blue and
            // italic, while detached and modified rows keep the window colour but are italic.
            CellStyle	csAdded	= gridControl.Grid.Styles.Add( "Added" );
            csAdded.BackColor	= Color.LightBlue;
            csAdded.Font		= new Font( gridControl.Grid.Font , FontStyle.Italic); 

            CellStyle	csDeleted	= gridControl.Grid.Styles.Add( "Detached" );
            csDeleted.BackColor	= SystemColors.Window;
            csDeleted.Font		= new Font( gridControl.Grid.Font , FontStyle.Italic ); 

            CellStyle	csModified	= gridControl.Grid.Styles.Add( "Modified" );
            csModified.BackColor	= SystemColors.Window;
            csModified.Font		= new Font( gridControl.Grid.Font , FontStyle.Italic ); 

            LoadValidationColumns();
            // Loading the data must not count as an edit, so the pending flag is cleared after the
            // grid is prepared.
            HasPendingChanges	= false;

            // Export and import are both enabled first, and import is turned off again below for
            // procedures.
            IBMVSDesignerToolBarImp.TempToolbarEnabled( ParentDesigner , CNLS.loadString( "EXPORT_DATA_TOOLBAR_LABEL" ) , true );
            IBMVSDesignerToolBarImp.TempToolbarEnabled( ParentDesigner , CNLS.loadString( "IMPORT_DATA_TOOLBAR_LABEL" ) , true );

            DataFilterWidget.OBJECT_TYPE tyCurrent	= DataFilterWidget.OBJECT_TYPE.TABLE;

            // "PROC" in slot 1 marks a procedure, which cannot take imported data and changes the
            // filter's object type.
            if ( DesignerData[1].ToString().Equals( "PROC" ) )
            {
                tyCurrent	= DataFilterWidget.OBJECT_TYPE.PROCEDURE;
                IBMVSDesignerToolBarImp.TempToolbarEnabled( ParentDesigner , CNLS.loadString( "IMPORT_DATA_TOOLBAR_LABEL" ) , false );
                FilterWidget.ObjectType	= DataFilterWidget.OBJECT_TYPE.PROCEDURE ;
            }

            // The exact runtime type name is compared, so a subclass of DataTable does not match
            // here and goes on to the DataSet branch.
            if ( DesignerData[0].GetType().Name.Equals( "DataTable" ) == true )
            {
                DataTable	dt	= DesignerData[0] as DataTable;

                RetrieveData( dt , tyCurrent , DesignerData[2].ToString() , DesignerData[3].ToString() );
                gridControl.Grid.Refresh();
                return;
            }

            DataSet	ds	= DesignerData[0] as DataSet;

            if ( ds == null )
            {
                return;
            }

            // Two or more tables get one result section each, and the filter is disabled because
            // it covers only a single result.
            if (ds.Tables.Count >= 2) // handle when more than 1 table is returned
            {
                FilterWidget.Disable();
                SetupMultipleResultSections(ds, DesignerData[2].ToString(), DesignerData[3].ToString());
            }
            else
            {
                RetrieveData(ds.Tables[0], tyCurrent, DesignerData[2].ToString(), DesignerData[3].ToString());
            }
        }

        /// <summary>
        /// Returns the key part of a combination's text, or null when the text has no comma. For
        /// example, Keys.I | Keys.Alt prints as "I, Alt" and yields "I".
        /// </summary>
        private string	GetKeyText( Keys kAltKey )
        {
            string	strKey	= kAltKey.ToString().Trim().ToUpper();

            int		iIndex	= strKey.IndexOf( "," );

		    if ( iIndex == -1 )
			    return null;

            return strKey.Substring( 0 , iIndex );
        }

        /// <summary>
        /// Moves focus for Alt shortcuts. It never marks a key as handled, because the base result
        /// is always returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A combination's text lists the key before its modifiers, so "ALT" is found past
            // index 0. Alt pressed alone prints as "Alt" and fails the test.
            if ( keyData.ToString().ToUpper().IndexOf( "ALT" ) > 0 )
            {
                // Builds the mnemonic marker as it appears in button text, so Alt+E gives "&E". A
                // null key text leaves just "&".
                string	strButtonKey	= "&" + GetKeyText( keyData );

                System.Diagnostics.Trace.WriteLine( strButtonKey );

                // The buttons are checked in this order and each match calls Focus, so if several
                // match, the last one keeps focus.
                if ( commandButtons.ExportButton.Text.ToUpper().IndexOf( strButtonKey.ToUpper() ) > 0 )
                {
                    commandButtons.ExportButton.Focus();
                }

                if ( commandButtons.ImportButton.Text.ToUpper().IndexOf( strButtonKey.ToUpper() ) > 0 )
                {
                    commandButtons.ImportButton.Focus();
                }

                if ( commandButtons.RefreshButton.Text.ToUpper().IndexOf( strButtonKey.ToUpper() ) > 0 )
                {
                    commandButtons.RefreshButton.Focus();
                }

                if ( commandButtons.CancelButton.Text.ToUpper().IndexOf( strButtonKey.ToUpper() ) > 0 )
                {
                    commandButtons.CancelButton.Focus();
                }
            }

            // The shortcuts act only on key-down messages, both plain and system. Alt combinations
            // arrive as system key-down messages.
            if ( msg.Msg == 0x0100/*WM_KEYDOWN*/ || msg.Msg == 0x0104/*WM_SYSKEYDOWN*/ )
            {
                switch ( keyData )
                {
                    case Keys.I | Keys.Alt:
                        gridControl.Focus();
                        gridControl.Grid.Focus();
                        // Focus goes to the cell at row 1, column 1 of the result grid.
                        gridControl.Grid.Row	= 1;
                        gridControl.Grid.Col	= 1;
                        break;
                    case Keys.J | Keys.Alt:
                        FilterWidget.Focus();
                        // Alt+J places the cursor in the filter's condition grid at row 1, column
                        // 1.
                        FilterWidget.gridCondition.Grid.Focus();
                        FilterWidget.gridCondition.Grid.Row	= 1;
                        FilterWidget.gridCondition.Grid.Col	= 1;
                        break;
                }
            }

            return base.ProcessCmdKey( ref msg , keyData );
        }

    }
}
