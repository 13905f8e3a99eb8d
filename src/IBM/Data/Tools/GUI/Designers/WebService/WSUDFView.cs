/*
 * Provides the designer view for a DB2 web service function. It loads schemas and supported data
 * types from the function's connection and fetches the operations of the WSDL at a URL the user
 * enters. When an operation is picked, it fills a parameter grid with name, mode, web type,
 * database type and a default size, then writes everything back into a WebServiceFunction.
 * OnLoadSections fills the type dropdown list, and NLSize later builds the parameter table that
 * attaches that list. The get-operations button and the operation-selection event both read the
 * WSDL through the connection's shared web service consumer, and ToObject reads the grid back out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using IBM.Data.Tools.GUI.Designers;
using IBM.Data.DB2;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Widgets;
using C1.Win.C1FlexGrid;
namespace IBM.Data.Tools.GUI.Designers.WebService
{
	/// <summary>
	/// Designer view for a web service user-defined function.
	/// </summary>
	public class WSUDFView:IBMVSDesignerView 
	{
		private System.ComponentModel.IContainer components;

		private string paramMode;
		private string paramWMType;
		private string paramDBType;
		private string paramName;
		private string colWdth;
		/// <summary>
		/// Replaced in OnLoadSections by the connection's list; stays an empty list when no
		/// connection is found.
		/// </summary>
		public List<string> SupportedDataTypes;
		/// <summary>
		/// Keyed and valued by data type name for the database-type dropdown; SortedList.Add throws
		/// if a name is added twice.
		/// </summary>
		System.Collections.SortedList combobj;
		System.Collections.ArrayList paramObjects ;
		/// <summary>
		/// Built by NLSize; the operation-selection handler does nothing while it is still null.
		/// </summary>
		System.Data.DataTable myDataTable;
		/// <summary>
		/// Set in OnLoadSections to the parent designer, or null when the parent is not a
		/// WSUDFDesigner.
		/// </summary>
		public WSUDFDesigner Designer;
		#region overridden methods
		public WSUDFView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Created after InitializeComponent so later code finds empty collections rather than
			// null.
			SupportedDataTypes = new List<string>();
			paramObjects = new ArrayList();
			combobj = new SortedList( );
		}

		protected override void InitializeWidgets( IBMVSWidgetManager widgetManager, string key)
		{
			// The first response radio button starts checked, so ToObject sets WSSoapEnv true and
			// ResponseMsgSize false unless the user changes it.
			this.wsAdvOptsWS.wsSOAPEnvRdBtn1.Checked = true;
			// Both WSDL widget events are wired here; every later step in this view runs from
			// these two handlers.
			this.wsWSDLMgr.OnWSDLOpSelChangedHandler+= new global::IBM.Data.Tools.Widgets.WSDLWidget.WSDLOpSelChangedEventHandler(wsWSDLMgr_OnWSDLOpSelChangedHandler);
			this.wsWSDLMgr.GetOperationsBtnClickHandler += new global::IBM.Data.Tools.Widgets.WSDLWidget.GetOpBtnClickEventHandler(wsWSDLMgr_GetOperationsBtnClickHandler);
			//Initialize the widgets
			this.wsFuncName.Initialize( this, null );
            // These settings override the false values assigned in InitializeComponent, so both
            // sections open expanded.
            this.wsFuncName.ExpandInitially = true;
            this.wsWSDLMgr.ExpandInitially = true;

			// Hidden, yet ToObject still reads its check box and radio buttons, so their defaults
			// reach the saved object.
			this.wsAdvOptsWS.Hide();
			this.wsAdvOptsWS.Sectionlize = false;
			this.ToolbarActivateImage =IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics.GetWebServiceFunctionImage();
		}

		/// <summary>
		/// Types and schemas load only when the parent is a WSUDFDesigner whose input is a
		/// FunctionObject under a DataConn; otherwise combobj stays empty.
		/// </summary>
		protected override void OnLoadSections( )
		{
			/*associate the help file with this designer.On pressing F1
			 * while the designer has focus,it brings up topic associated
			 * with this HelpKeyword*/
			Designer = ParentDesigner as WSUDFDesigner;
			if ( Designer != null )
			{
				FunctionObject ibmfunction = ParentDesigner.InputObject as FunctionObject;
				if ( ibmfunction != null )
				{
					DataConn con = ibmfunction.Parent as DataConn;

					if ( con != null )
					{
						this.wsFuncName.txtObjectSchema.PopulateTheSchemaComboBox( con.VsConnInst );

						// Each type name becomes both key and value, so the dropdown shows names
						// sorted by the SortedList.
						SupportedDataTypes = con.VsConnInst.GetSupportedDataTypes();
						for(int i = 0;i<SupportedDataTypes.Count;i++)
						{

							combobj.Add( SupportedDataTypes[i], SupportedDataTypes[i] );
						}
					}
				}
			}
			// Set in every case, even when no connection was found.
			F1HelpKeyword = "vs.ibmdb.dsgnr.websvcfunction";
		}

		public override void ApplyAccessibility()
		{
			wsWSDLMgr.Accesselize();
		}

		public override void NLSize( )
		{
			/*Each Designer VIEW should implement this method and set
			 * the title and tooltip for toolbar button*/
			DesignerTitle		= CNLS.loadString("WSFunctionIdentificationView" ).Replace( "&","" );
			ToolbarActivateToolTip		= CNLS.loadString("WSFunctionIdentificationView" ).Replace( "&","" );
			this.wsFuncName.NLSize();
			this.wsFuncName.TitleCaption		 = CNLS.loadString( "WSFuncIdentificationSectionTitle" );
			this.wsWSDLMgr.TitleCaption		 = CNLS.loadString( "WSFuncDetailsSectionTitle" );
			this.wsWSDLMgr.gridTitleLbl.Text			= CNLS.loadString("WSFuncParamMappings");
			this.wsWSDLMgr.wsdlOperationsLbl.Text			= CNLS.loadString("WSFuncWSDLOp");
            this.wsWSDLMgr.wsdlurlLbl.Text = CNLS.loadString("WSFuncWSDLURL");
            this.wsWSDLMgr.browseBtn.Text = CNLS.loadString("WSFuncGetOpBtn");

            this.wsAdvOptsWS.TitleCaption = CNLS.loadString("WSFuncAdvOptions");
            this.wsAdvOptsWS.latebindingCheckBox.Text = CNLS.loadString("WSFuncLateBinding");
            this.wsAdvOptsWS.wsSOAPEnvRdBtn1.Text = CNLS.loadString("WSFuncResponseMsgLength");
            this.wsAdvOptsWS.wsSOAPEnvRdBtn2.Text = CNLS.loadString("WSFuncResponseMsgLength2");

			// These localized captions become the DataTable column names, so BuildParamTable must
			// run after they are loaded.
			paramMode		 = CNLS.loadString( "WSFuncParamMode" );
			paramWMType		 = CNLS.loadString( "WSFuncWebMethodParamType" );
			paramDBType		 = CNLS.loadString( "WSFucnDb2ParamType" );
			paramName		 = CNLS.loadString( "WSFuncParamName" );
			colWdth		 = CNLS.loadString( "TABCOLS_WGT_SIZE" );
			// Each call builds a fresh table for the grid and adds one more ComboCloseUp
			// subscription.
			myDataTable = BuildParamTable();


		}


		/// <summary>
		/// Columns go in the order name, mode, web type, database type and size. Only mode and web
		/// type are read-only. On an exception the trace is logged, and the table is returned as
		/// far as it was built.
		/// </summary>
		public System.Data.DataTable BuildParamTable()
		{
			

			DataTable dt = new DataTable();
			try
			{
				
				dt.TableName = "ParamTable";
				dt.Columns.Add( paramName, typeof( System.String ) );
				dt.Columns.Add( paramMode, typeof( System.String ) );
				dt.Columns.Add( paramWMType, typeof( System.String ) );
				dt.Columns.Add( paramDBType, typeof( System.String ));
				dt.Columns.Add( colWdth, typeof( System.String ) );

				dt.Columns[ paramName ].ReadOnly = false;
				dt.Columns[ paramMode ].ReadOnly = true;
				dt.Columns[ paramDBType ].ReadOnly = false;
				dt.Columns[ paramWMType ].ReadOnly = true;
				// The database-type column offers its dropdown from combobj. combobj is filled in
				// OnLoadSections, and that must run before NLSize for the list to have entries.
				dt.Columns[paramDBType].ExtendedProperties.Add( "Combo", combobj );
				// The grid takes its column layout, read-only flags and the dropdown property from
				// this table.
				this.wsWSDLMgr.SetGridColumnsDefinition( dt );
                this.wsWSDLMgr.gridControlWidget1.Grid.ComboCloseUp += new RowColEventHandler(Grid_ComboCloseUp);
				
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.DB2WELLKNOWNSP ).TraceError , ex.StackTrace );
				VsaiDB2Trace.FncData( 695, ( int )EventType.GENERAL, ex.StackTrace );
			}
			return ( dt );
		}

		void Grid_ComboCloseUp(object sender, RowColEventArgs e)
		{

			// Runs when a type is picked from the database-type dropdown. Grid column 5 is the
			// size column; the other columns are name, mode, web method type and database type, in
			// that order. The checks go in order, so a type containing both CHAR and INT gets 254.
			// DATE, TIME and TIMESTAMP get 4, as in FillTableParams.
			string str = this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,e.Col].ToString();
			// For example, DECIMAL and DOUBLE contain none of these words and fall through to "0",
			// while BIGINT matches INT and gets "4".
			if( str.ToUpper().IndexOf( "CHAR" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "254";
			}
			else if(str.ToUpper().IndexOf( "INT" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else if(str.ToUpper().IndexOf( "REAL" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else if(str.ToUpper().IndexOf( "FLOAT" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else if(str.ToUpper().IndexOf( "NUMERIC" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else if(str.ToUpper().IndexOf( "DATE" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else if(str.ToUpper().IndexOf( "TIME" ) >= 0)
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "4";
			}
			else
			{
				this.wsWSDLMgr.gridControlWidget1.Grid[e.Row,5]= "0";
			}
		}

		/// <summary>
		/// Only a WebServiceFunction is filled; any other object is left untouched, though the grid
		/// is still read for its row count.
		/// </summary>
		public override void ToObject( IBMObjects.Core coreObject)
		{
			List<string> paramNames = new List<string>();
			Dictionary<string, string> paramModes = new Dictionary<string, string>();
			Dictionary<string, string> paramWSTypes = new Dictionary<string, string>();
			Dictionary<string, string> paramDBTypes = new Dictionary<string, string>();
			Dictionary<string, string> paramSizes = new Dictionary<string, string>();
			WebServiceFunction wsdl = coreObject as WebServiceFunction;
			try
			{
                // Rows counts row 0, which the loop below skips; with Rows equal to 4, grid rows 1
                // to 3 give three parameters.
                int rowno = this.wsWSDLMgr.gridControlWidget1.Rows;

                if (wsdl != null)
				{
                    wsdl.Name =  this.wsFuncName.ObjectName;
                    wsdl.Schema  =  this.wsFuncName.ObjectSchema ;
                    wsdl.SpecificName =  this.wsFuncName.ObjectSpecificName;
                    wsdl.Comment =  this.wsFuncName.ObjectComment;
                    wsdl.WSDLURL = this.wsWSDLMgr.wsdlURLTxtBox.Text;
                    wsdl.WSDLOperation = this.wsWSDLMgr.wsdlOpeartionsComboBox.Text.ToString();

					// Parameters are keyed by name, so a repeated name makes Dictionary.Add throw.
					// The catch logs it, and the parameter lists and advanced options are then
					// never assigned, while the name, schema, URL and operation already are.
					for(int count = 1;count < rowno; count ++)
					{
						// GetValue takes the column first, then the row; columns 1 to 5 hold name,
						// mode, web type, database type and size.
						string name = this.wsWSDLMgr.gridControlWidget1.GetValue(1,count);
						paramNames.Add(name);
                        paramModes.Add(name, this.wsWSDLMgr.gridControlWidget1.GetValue(2, count));
                        paramWSTypes.Add(name, this.wsWSDLMgr.gridControlWidget1.GetValue(3, count));
                        paramDBTypes.Add(name, this.wsWSDLMgr.gridControlWidget1.GetValue(4, count));
                        paramSizes.Add(name, this.wsWSDLMgr.gridControlWidget1.GetValue(5, count));
					}

                    wsdl.ParamNameList = paramNames;
                    wsdl.ParamMode = paramModes;
                    wsdl.ParamWSDLType = paramWSTypes;
                    wsdl.ParamDB2Type = paramDBTypes;
                    wsdl.ParamSize = paramSizes;

                    // These read the hidden advanced-options section, so its initial states are
                    // what get saved.
                    wsdl.LateBinding  = this.wsAdvOptsWS.latebindingCheckBox.Checked;
                    // The two radio buttons are exclusive, and InitializeWidgets checks the first one.
                    // So WSSoapEnv and ResponseMsgSize are normally opposite flags.
                    wsdl.WSSoapEnv = this.wsAdvOptsWS.wsSOAPEnvRdBtn1.Checked;
                    wsdl.ResponseMsgSize  = this.wsAdvOptsWS.wsSOAPEnvRdBtn2.Checked;
				}
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.DB2WELLKNOWNSP ).TraceError , "Error in the ToObject method" );
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.DB2WELLKNOWNSP ).TraceError , ex.StackTrace );
				VsaiDB2Trace.FncData( 694, ( int )EventType.GENERAL, ex.StackTrace );
			}
		}

        /// <summary>
        /// Appends one grid row in BuildParamTable column order, with a default size derived from
        /// the database type.
        /// </summary>
        private void FillTableParams(string paramName, string paramWmode, string wstype, string dbType)
        {
			try
			{
				// The array is sized to the grid's data source, so columns beyond the fifth stay
				// null.
				object[] row = new object[ this.wsWSDLMgr.gridControlWidget1.DataSource.Columns.Count ];
				row[0]= paramName;
				row[1] = paramWmode;
				row[2] = wstype;
				row[3] = dbType;
				// Sets the default size of a new row from its database type. The checks follow the
				// same order as Grid_ComboCloseUp. When no type
				// matches, row[4] stays null rather than "0". A web type with no database type
				// keeps its row, with the type left for the user to choose.
				if( dbType == null )
				{
					// A null type becomes empty so ToUpper does not throw; an empty string matches
					// none of the checks.
					dbType = "";
				}
				if(dbType.ToUpper().IndexOf( "CHAR" ) >= 0)
				{
					row[4] = "254";
				}
                else if (dbType.ToUpper().IndexOf("INT") >= 0)
                {
                    row[4] = "4";
                }
                else if (dbType.ToUpper().IndexOf("REAL") >= 0)
                {
                    row[4] = "4";
                }
                else if (dbType.ToUpper().IndexOf("FLOAT") >= 0)
                {
                    row[4] = "4";
                }
                else if (dbType.ToUpper().IndexOf("NUMERIC") >= 0)
                {
                    row[4] = "4";
                }
                else if (dbType.ToUpper().IndexOf("DATE") >= 0)
                {
                    row[4] = "4";
                }
                else if (dbType.ToUpper().IndexOf("TIME") >= 0)
                {
                    row[4] = "4";
                }
				this.wsWSDLMgr.gridControlWidget1.AddRow( row );
			}
			catch(Exception ex)
			{
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.DB2WELLKNOWNSP ).TraceError , "Error in the ToObject method" );
				VSTrace.WriteLineIf( VSTrace.GetTraceSwitch( VSComponent.DB2WELLKNOWNSP ).TraceError , ex.StackTrace );
				VsaiDB2Trace.FncData( 693, ( int )EventType.GENERAL, ex.StackTrace );
			}
		}

		/// <summary>
		/// Reads the WSDL at the URL box into the connection's service consumer; false, after
		/// showing why, when it cannot be read.
		/// </summary>
		private bool ReadWsdl( DataConn con )
		{
			try
			{
				// Initialize runs with the current text on each call, so the consumer reflects
				// whatever URL is in the box at that moment.
				con.VsConnInst.IBMWebServiceConsumer.Initialize( this.wsWSDLMgr.wsdlURLTxtBox.Text );
				return true;
			}
			catch( Exception ex )
			{
				MessageBox.Show( ex.Message, "Error" );
				return false;
			}
		}

		private void wsWSDLMgr_GetOperationsBtnClickHandler( Object sender, EventArgs args )
		{
			// This serves as the loop index over the fetched operations.
			int numotles = default (int);
			List<string> wsoperations = new List<string>();
			FunctionObject ibmfunction = ParentDesigner.InputObject as FunctionObject;
			DataConn con = ibmfunction.Parent as DataConn;

			// Without a connection, connection instance or consumer, the click does nothing.
			if( con != null && con.VsConnInst != null && con.VsConnInst.IBMWebServiceConsumer != null  )
			{
				// A WSDL that cannot be read is reported, and the combo box stays as it was, as it
				// does when GetOperations fails.
				if( !ReadWsdl( con ) )
					return;
				try
				{
					// Exceptions from GetOperations are swallowed, leaving the empty list, so the
					// check below skips the update.
					wsoperations = con.VsConnInst.IBMWebServiceConsumer.GetOperations();
				}
				catch
				{
				
				}
				// An empty or null result leaves the old operation list and selection in place.
				if( wsoperations != null && wsoperations.Count != 0 )
				{
					// The list holds the operations of this WSDL alone; no operation is chosen
					// while it is emptied.
					this.wsWSDLMgr.OnWSDLOpSelChangedHandler -= wsWSDLMgr_OnWSDLOpSelChangedHandler;
					wsWSDLMgr.wsdlOpeartionsComboBox.Items.Clear();
					this.wsWSDLMgr.OnWSDLOpSelChangedHandler += wsWSDLMgr_OnWSDLOpSelChangedHandler;
					for( numotles = 0;numotles < wsoperations.Count;numotles++ )
					{
						// Operations already in the list are not added again.
						if( !wsWSDLMgr.wsdlOpeartionsComboBox.Items.Contains( wsoperations[numotles].ToString()))
						{
							wsWSDLMgr.wsdlOpeartionsComboBox.Items.Add(wsoperations[numotles].ToString());
						}
					}
					// Setting the text selects the first operation of this WSDL.
					this.wsWSDLMgr.wsdlOpeartionsComboBox.Text = this.wsWSDLMgr.wsdlOpeartionsComboBox.Items[0].ToString();
				}
			}
		}

		/// <summary>
		/// Rebuilds the parameter grid for the operation named in the combo box. It reloads the
		/// WSDL, asks the consumer for that operation's parameter info, and then adds one row per
		/// parameter name through FillTableParams.
		/// </summary>
		private void wsWSDLMgr_OnWSDLOpSelChangedHandler( Object sender, EventArgs args )
		{
			int wsnumTotParams;
			List<string> wsParamNames = new List<string>();
			string wspWmode, wspWStype, wspDBType;
			wspWmode = null;
			wspWStype = null;
			wspDBType = null;
			if ( myDataTable != null )
			{
				// Rows are cleared first, so if the WSDL then fails to load, the grid stays empty.
				myDataTable.Rows.Clear();

				FunctionObject ibmFunc = ParentDesigner.InputObject as FunctionObject;
				DataConn con = ibmFunc.Parent as DataConn;
				if ( con != null && con.VsConnInst != null )
				{
					if ( this.wsWSDLMgr.wsdlOpeartionsComboBox.Text != null )
					{
						if( !ReadWsdl( con ) )
							return;
						// InitializeParamInfo fills the consumer's ParamNames and the three lookup
						// dictionaries read below.
						con.VsConnInst.IBMWebServiceConsumer.InitializeParamInfo( this.wsWSDLMgr.wsdlOpeartionsComboBox.Text.ToString() );
					}
					// This is read even when the operation step was skipped, so it holds whatever
					// the consumer last loaded.
					wsParamNames = con.VsConnInst.IBMWebServiceConsumer.ParamNames;
					if ( wsParamNames != null )
					{
						for(wsnumTotParams = 0;wsnumTotParams < wsParamNames.Count;wsnumTotParams ++)
						{
							// TryGetValue sets its out value to null when the name is missing, so
							// a missing entry never carries over a value from the previous
							// parameter.
							con.VsConnInst.IBMWebServiceConsumer.ParamNameWsdlModeList.TryGetValue( wsParamNames[wsnumTotParams].ToString() , out wspWmode );
							con.VsConnInst.IBMWebServiceConsumer.ParamNameWsdlTypeList.TryGetValue( wsParamNames[wsnumTotParams].ToString() , out wspWStype );
							con.VsConnInst.IBMWebServiceConsumer.ParamNameDbTypeList.TryGetValue( wsParamNames[wsnumTotParams].ToString() , out wspDBType );
							FillTableParams( wsParamNames[wsnumTotParams], wspWmode, wspWStype, wspDBType );
						}
					}
				}
			}

		}

		/// <summary>
		/// The base call handles the Core-level setup; here only the function name is copied into
		/// the name text box.
		/// </summary>
		public override void FromObject( IBMObjects.Core coreObject )
		{
			/*call base class to setup up Core specific parameters */
			base.FromObject(coreObject);

			WebServiceFunction wsdl = coreObject as WebServiceFunction;
			this.wsFuncName.txtObjectName.Text = wsdl.Name;
		}
        #endregion 
        #region "Designer generated code"

        /// <summary>
        /// Frees the designer container when disposing, then lets the base class dispose the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the three section widgets and stacks them vertically: name at the top, WSDL
		/// details below, and advanced options at the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			this.wsFuncName = new global::IBM.Data.Tools.Widgets.FunctionNameWidget();
			this.wsWSDLMgr = new IBM.Data.Tools.Widgets.WSDLWidget();
			this.wsAdvOptsWS = new global::IBM.Data.Tools.Widgets.AdvancedOptionsWS();
			this.SuspendLayout();

			this.wsFuncName.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.wsFuncName.AutoScroll = true;
			this.wsFuncName.AutoSize = true;
			this.wsFuncName.CodeGenerator = null;
			this.wsFuncName.CollapseExpandButton = null;
			this.wsFuncName.DataConnectionXML = null;
			this.wsFuncName.ExpandInitially = false;
			this.wsFuncName.IncludeConnectionXML = true;
			this.wsFuncName.Location = new System.Drawing.Point(4, 3);
			this.wsFuncName.MasterModelDOM = null;
			this.wsFuncName.Mode = IBMVSCodeGenerator.CodeGeneratorMode.View;
			this.wsFuncName.ModelDOMXpath = null;
			this.wsFuncName.Name = "functionNameWidget1";
			this.wsFuncName.ObjectComment = "";
			this.wsFuncName.ObjectComment_Label = "";
			this.wsFuncName.ObjectName = "";
			this.wsFuncName.ObjectName_Label = "";
			this.wsFuncName.ObjectSchema = "";
			this.wsFuncName.ObjectSchema_Label = "";
			this.wsFuncName.ObjectSpecificName = "";
			this.wsFuncName.ObjectSpecificName_Label = "";
			this.wsFuncName.OriginalMasterModelDOM = null;
			this.wsFuncName.Sectionlize = true;
			this.wsFuncName.Size = new System.Drawing.Size(491, 117);
			this.wsFuncName.TabIndex = 0;
			this.wsFuncName.UIManager = null;
			this.wsFuncName.Value = null;
			this.wsFuncName.XMLManagerRootTagName = "OBJECT_NAME_WIDGET";

			this.wsWSDLMgr.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.wsWSDLMgr.CodeGenerator = null;
			this.wsWSDLMgr.CollapseExpandButton = null;
			this.wsWSDLMgr.DataConnectionXML = null;
			this.wsWSDLMgr.ExpandInitially = false;
			this.wsWSDLMgr.IncludeConnectionXML = true;
			this.wsWSDLMgr.Location = new System.Drawing.Point(4, 145);
			this.wsWSDLMgr.MasterModelDOM = null;
			this.wsWSDLMgr.Mode = IBMVSCodeGenerator.CodeGeneratorMode.View;
			this.wsWSDLMgr.ModelDOMXpath = null;
			this.wsWSDLMgr.Name = "wsdlWidget1";
			this.wsWSDLMgr.OriginalMasterModelDOM = null;
			this.wsWSDLMgr.Sectionlize = true;
			this.wsWSDLMgr.Size = new System.Drawing.Size(491, 324);
			this.wsWSDLMgr.TabIndex = 3;
			this.wsWSDLMgr.UIManager = null;
			this.wsWSDLMgr.Value = null;
			this.wsWSDLMgr.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";

			this.wsAdvOptsWS.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.wsAdvOptsWS.CodeGenerator = null;
			this.wsAdvOptsWS.CollapseExpandButton = null;
			this.wsAdvOptsWS.DataConnectionXML = null;
			this.wsAdvOptsWS.ExpandInitially = false;
			this.wsAdvOptsWS.IncludeConnectionXML = true;
			this.wsAdvOptsWS.Location = new System.Drawing.Point(3, 506);
			this.wsAdvOptsWS.MasterModelDOM = null;
			this.wsAdvOptsWS.Mode = IBMVSCodeGenerator.CodeGeneratorMode.View;
			this.wsAdvOptsWS.ModelDOMXpath = null;
			this.wsAdvOptsWS.Name = "advancedOptionsWS1";
			this.wsAdvOptsWS.OriginalMasterModelDOM = null;
			this.wsAdvOptsWS.Sectionlize = true;
			this.wsAdvOptsWS.Size = new System.Drawing.Size(482, 97);
			this.wsAdvOptsWS.TabIndex = 4;
			this.wsAdvOptsWS.UIManager = null;
			this.wsAdvOptsWS.Value = null;
			this.wsAdvOptsWS.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";

			this.Controls.Add( this.wsAdvOptsWS );
			this.Controls.Add( this.wsWSDLMgr );
			this.Controls.Add(this.wsFuncName);
			this.Name = "WSUDFView";
			this.Size = new System.Drawing.Size(493, 606);
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Function name, schema, specific name and comment section, read by ToObject.
		/// </summary>
		private IBM.Data.Tools.Widgets.FunctionNameWidget wsFuncName;
		/// <summary>
		/// WSDL URL, operation list and parameter grid section, whose events drive the handlers
		/// above.
		/// </summary>
		private IBM.Data.Tools.Widgets.WSDLWidget wsWSDLMgr;
		/// <summary>
		/// Advanced options section, hidden by InitializeWidgets but still read by ToObject.
		/// </summary>
		private IBM.Data.Tools.Widgets.AdvancedOptionsWS wsAdvOptsWS;
	}
}
