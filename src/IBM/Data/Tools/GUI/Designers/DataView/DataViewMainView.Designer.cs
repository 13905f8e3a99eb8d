using System;
using System.IO;
using System.Data;
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using IBM.Data.Tools.Widgets;
using System.Xml.Xsl;
using System.Xml;
using System.Text;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.GUI.Designers.DataView
{
    public partial class DataViewMainView : IBMVSDesignerView
    {
        private string FormatXml(string xmlCons)
        {
			string formattedXmlCons = "";
			System.IO.MemoryStream mStream = new System.IO.MemoryStream();
			System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(mStream, System.Text.Encoding.Unicode);
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			try
			{
				//Load the xmlDocument with the xml we've recieved
				doc.LoadXml(xmlCons);

				//Specify how to format the xml
				xmlWriter.Formatting = System.Xml.Formatting.Indented;

				//Write the specified format to the XmlTextWriter
				doc.WriteContentTo(xmlWriter);
				xmlWriter.Flush();
				mStream.Flush();

				//Have to rewind the MemoryStream in order to read its contents
				mStream.Position = 0;

				//Read MemoryStream contents into a StreamReader
				System.IO.StreamReader sReader = new System.IO.StreamReader(mStream);

				//Extract the text from the StreamReader
				string FormattedXML  = sReader.ReadToEnd();

				formattedXmlCons = FormattedXML;
			}
			catch (System.Xml.XmlException)
			{
			}

			mStream.Close();
			xmlWriter.Close();

			return formattedXmlCons;
        }

        public void ShowTransformedXml(System.Windows.Forms.Form visualizer)
        {
			object [] curfilter;
			Rectangle cellRect = new Rectangle();
			TextVisualizerForm textView = null;
			HtmlVisualizerForm myDataView = null;

			if (cellPopup != null)
			{
				cellPopup.Close();
			}

			curfilter = ParentDesigner.UserData;

			try
			{
				if (visualizer == null)
				{
					try
					{
						gridControl.Grid[gridControl.Grid.Row, gridControl.Grid.Col] = "";
						gridControl.Grid[gridControl.Grid.Row, gridControl.Grid.Col] = System.DBNull.Value;
					}
					catch
					{}
				}

				cellRect = gridControl.Grid.GetCellRect(gridControl.Grid.Row, gridControl.Grid.Col, true);
				cellRect = gridControl.Grid.RectangleToScreen(cellRect);

				textView = visualizer as TextVisualizerForm;

				if (textView != null)
				{
					columnName = "";
					columnName = gridControl.DataSource.Columns[gridControl.Col - 1].ColumnName;

					XmlDocument cellDocument = this.LoadCellXmlDocument();

					Screen scr = Screen.FromPoint( new Point(cellRect.Right - textView.Width, cellRect.Bottom ) );

					System.Data.DataTable tableDataFilter = curfilter[8] as System.Data.DataTable;

					int currentRow = gridControl.Grid.Row;

					//...start tool window
					toolWindow = IBMDesFMPkg.Instance.ShowToolWindow(cellDocument.InnerXml, cellRect.Left, cellRect.Bottom, columnName, curfilter[3].ToString(), curfilter[2].ToString(), currentRow, tableDataFilter, curfilter[6] as IBM.Data.Tools.Provider.Common.VSConnection);

					// ... register for the close event
					toolWindow.CompositeControl.OnWindowClose += new CompositeControl.CloseEventHandler(OnEditorWindowClose);
					return;
				}

				myDataView = visualizer as HtmlVisualizerForm;

				if (myDataView == null)
				{
					return;
				}

				// Create a random number for the file we create
				Random rand = new Random();

				int pointerToTemp = rand.Next();

				String strRowValues = GetColumnTransformation();

				if (strRowValues == null)
				{
					System.Xml.XmlDocument sourceDocument = myDataView.SourceDocument;

					if (sourceDocument == null || sourceDocument.InnerXml.Length == 0)
					{
						return;
					}

					sourceDocument.Save(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml");
					myDataView.NavigateTo(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml");
				}
				else
				{
					System.Xml.Xsl.XslTransform xSLT = new System.Xml.Xsl.XslTransform();

					StringReader strReader = new StringReader(strRowValues);

					XmlTextReader xmlTextReader = new XmlTextReader( strReader );
					xmlTextReader.XmlResolver = null;

					try
					{
						xSLT.Load(xmlTextReader);
					}
					catch (Exception exc)
					{
						VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.DATAVIEW).TraceError, "XSLT error:" +  exc.Message );
						VsaiDB2Trace.FncData(104, 1,exc.Message);
						IBMVSDesigner.WriteOutput(CNLS.loadString("MSG_XSL_ERROR") + exc.Message);
						xSLT = null;
					}

					System.Xml.XmlDocument rowValuesDOM = null;

					if (xSLT != null)
					{
						rowValuesDOM = myDataView.SourceDocument;
					}

					// apply style sheet for current cell.
					if (rowValuesDOM != null && rowValuesDOM.InnerXml.Length > 0)
					{
						StringWriter rowValuesView = new StringWriter();
						System.Xml.XPath.XPathNavigator nav = rowValuesDOM.CreateNavigator();
						xSLT.Transform(nav, null, rowValuesView);

						System.Xml.XmlDocument transformedResult = new System.Xml.XmlDocument();

						try
						{
							transformedResult.LoadXml(rowValuesView.ToString());

							if (System.IO.File.Exists(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml"))
							{
								System.IO.File.Delete(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml");
							}

							if (System.IO.File.Exists(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".html"))
							{
								System.IO.File.Delete(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".html");
							}
						}
						catch
						{}

						if (transformedResult.InnerXml.Length > 0)
						{
							transformedResult.Save(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml");
							myDataView.SourceDocument = transformedResult;
							myDataView.NavigateTo(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".xml");
						}
						else
						{
							// Generate the HTML content
							StreamWriter htmlWriter = new StreamWriter(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".html");
							htmlWriter.Write(rowValuesView.ToString());
							htmlWriter.Close();
							myDataView.NavigateTo(GetTempDirectory() + @"Transofmred" + pointerToTemp.ToString() + ".html");
						}
					}
				}

				myDataView.StartPosition = FormStartPosition.Manual;
				myDataView.Location = new Point( cellRect.Right - myDataView.Width, cellRect.Bottom );
				myDataView.ShowDialog (this);

				cellPopup = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Data View");
				return;
			}
        }

        private void OnEditorWindowClose( object sender, System.EventArgs e )
        {
			CompositeControl xmlViewer = sender as CompositeControl;

			if (xmlViewer == null)
			{
				toolWindow = null;
				return;
			}

			if (xmlViewer.Tag != null && xmlViewer.Tag.ToString().Equals("OK"))
			{
				if (xmlViewer.coreEditorControl != null)
				{
					this.ShowXmlText(xmlViewer.coreEditorControl.GetText ());
				}
			}

			toolWindow = null;
        }

        private string GetColumnTransformation()
        {
			System.Data.DataTable transformationTable = DataFilter.Transformations;

			if( transformationTable != null )
			{ 
				string value = null;

				for(int i = 0; i < transformationTable.Rows.Count; i++)
				{
					if( transformationTable.Rows[i]["Column"].ToString().Equals( gridControl.DataSource.Columns[gridControl.Col - 1].ColumnName ) )
					{
						if( transformationTable.Rows[i]["Transformation"] == System.DBNull.Value )
						{
							return null;
						}

						if( transformationTable.Rows[i]["Transformation"].ToString().Trim().Length != 0 )
						{
							value = transformationTable.Rows[i]["Transformation"].ToString();
							return value;
						}
						else
						{ 
							return null;
						}
					}
				}
				return value;
			}

			return null;
        }

        private void SetCellValue( string value )
        {
			if( gridControl.Grid.Row > gridControl.DataSource.Rows.Count ) return;
			gridControl.Grid[savedRow, savedColumn] = value;
        }

        private System.Xml.XmlDocument LoadCellXmlDocument()
        {
			// The dom that will contain the column's data
			System.Xml.XmlDocument cellDocument = new System.Xml.XmlDocument();
			cellDocument.XmlResolver = null;

			try
			{ 
				string s = gridControl.Grid[gridControl.Grid.Row, gridControl.Grid.Col] as string;
				string xmlNamespace = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";

				if (s.Substring(0, 3) == "???")
				{
					s = s.Substring(3, s.Length - 3);
				}

				if (s.IndexOf("<?xml version=")   <  0 )
				{
					s = xmlNamespace + s;
				}

				cellDocument.PreserveWhitespace = true;
        	
				s = FormatXml(s);

				cellDocument.LoadXml(s);
			}
			catch
			{
				return cellDocument;
			}

			return cellDocument;
        }
        
		public virtual void UpdateRecordLabel(object sender, System.EventArgs e)
		{
			try
			{
				if (gridControl.DataSource.Rows.Count < gridControl.Row)
				{
					dataView.RecordLabel.Text = "";
				}
				else if (gridControl.DataSource.Rows.Count > 0)
				{
					string[] args = new string[2];
					args[0] = gridControl.Row.ToString();
					args[1] =  gridControl.DataSource.Rows.Count.ToString();
					dataView.RecordLabel.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("SELECTED_RECORD_NUMBER", args);
				}

				// if the grid does not have any rows, show that there are no records
				if (gridControl.DataSource.Rows.Count == 0)
				{
					dataView.RecordLabel.Text = IBM.Data.Tools.Utilities.Common.CNLS.loadString("NO_RECORDS");
				}

				if (gridControl.DataSource == null || gridControl.Col < 0 || gridControl.Grid.DataSource == null)
				{
					return;
				}

				if( gridControl.DataSource.Columns[gridControl.Col - 1].DataType.FullName == "System.Byte[]" )
				{
					gridControl.Grid.Cols[gridControl.Col].AllowEditing = true;
					gridControl.Grid.Cols[gridControl.Col].ComboList = "...";
					gridControl.Grid.Cols[gridControl.Col].UserData = @"binary";
					gridControl.Grid.CellButtonImage = null;
				}
				else if (gridControl.DataSource.Columns[gridControl.Col - 1].ExtendedProperties.Count != 0 &&
					gridControl.DataSource.Columns[gridControl.Col - 1].ExtendedProperties[@"xmldatatype"] != null)
				{
					// If this is enabled, the user should be able to edit and create rows to their heart's content
					if (gridControl.Grid.AllowEditing == false)
					{
						gridControl.Grid.AllowEditing = true;
						cellEditingEnabled = true;
					}

					gridControl.Grid.Cols[gridControl.Col].AllowEditing = true;
					gridControl.Grid.Cols[gridControl.Col].ComboList = "...";                        
					System.Drawing.Bitmap buttonImage = new System.Drawing.Bitmap(imageList.Images[0]);
					// make the button image transparent
					buttonImage.MakeTransparent( buttonImage.GetPixel(1, 1) );
					gridControl.Grid.CellButtonImage = buttonImage;
				}
			}
			catch 
			{}
		}

		#region Properties
		public IBM.Data.Tools.Widgets.GridControlWidget DataGrid
		{
			get
			{
				return gridControl;
			}
		}
		
		public IBM.Data.Tools.Widgets.DataFilterWidget DataFilter
		{
			get
			{
				return FilterWidget;
			}
		}

		#endregion

		#region Code generated by the Visual Studio designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataViewMainView));
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.importFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.FilterWidget = new IBM.Data.Tools.Widgets.DataFilterWidget();
			this.dataView = new IBM.Data.Tools.Widgets.VSDataView();
			this.imageList = new System.Windows.Forms.ImageList( this.components );
			this.SuspendLayout();
			// 
			// dataFilterWidget1
			// 
			((IBMVSWidgetManager)(this.FilterWidget)).CodeGenerator = null;
			((IBMVSWidgetCore)(this.FilterWidget)).CollapseExpandButton = null;
			this.FilterWidget.Columns = null;
			this.FilterWidget.DataConnectionXml = "";
			((IBMVSWidgetManager)(this.FilterWidget)).DataConnectionXML = null;
			this.FilterWidget.DataWidget = null;
			((IBMVSWidgetCore)(this.FilterWidget)).ExpandInitially = false;
			this.FilterWidget.FilteredTable = null;
			((IBMVSWidgetManager)(this.FilterWidget)).IncludeConnectionXML = true;
			this.FilterWidget.Location = new System.Drawing.Point( 0, 4 );
			((IBMVSWidgetCore)(this.FilterWidget)).MasterModelDOM = null;
			this.FilterWidget.MAX_ROWS = @"1000";
			((IBMVSWidgetManager)(this.FilterWidget)).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Instance;
			((IBMVSWidgetCore)(this.FilterWidget)).ModelDOMXpath = null;
			this.FilterWidget.Name = "dataFilterWidget1";
			this.FilterWidget.ObjectName = null;
			this.FilterWidget.ObjectSchemaName = null;
			this.FilterWidget.ObjectType = IBM.Data.Tools.Widgets.DataFilterWidget.OBJECT_TYPE.UNDEFINED;
			((IBMVSWidgetManager)(this.FilterWidget)).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)(this.FilterWidget)).Sectionlize = true;
			this.FilterWidget.Size = new System.Drawing.Size( 262, 165 );
			this.FilterWidget.TabIndex = 0;
			this.FilterWidget.Table = null;
			this.FilterWidget.Transformations = null;
			((IBMVSWidgetCore)(this.FilterWidget)).UIManager = null;
			((IBMVSWidgetCore)(this.FilterWidget)).Value = null;
			((IBMVSWidgetManager)(this.FilterWidget)).XMLManagerRootTagName = @"IBM_VS_WIDGET_MANAGER";
			this.FilterWidget.ApplyButtonClicked += new IBM.Data.Tools.Widgets.DataFilterWidget.ApplyButtonClickedEventHandler(this.ApplyQuery);
			// 
			// vsDataView1
			// 
			((IBMVSWidgetManager)(this.dataView)).CodeGenerator = null;
			((IBMVSWidgetCore)(this.dataView)).CollapseExpandButton = null;
			((IBMVSWidgetManager)(this.dataView)).DataConnectionXML = null;
			((IBMVSWidgetCore)(this.dataView)).ExpandInitially = true;
			((IBMVSWidgetManager)(this.dataView)).IncludeConnectionXML = true;
			this.dataView.Location = new System.Drawing.Point( 0, 0 );
			((IBMVSWidgetCore)(this.dataView)).MasterModelDOM = null;
			((IBMVSWidgetManager)(this.dataView)).Mode = IBMVSCodeGenerator.CodeGeneratorMode.Instance;
			((IBMVSWidgetCore)(this.dataView)).ModelDOMXpath = null;
			this.dataView.Name = "vsDataView1";
			((IBMVSWidgetManager)(this.dataView)).OriginalMasterModelDOM = null;
			((IBMVSWidgetCore)(this.dataView)).Sectionlize = true;
			this.dataView.Size = new System.Drawing.Size( 259, 175 );
			this.dataView.TabIndex = 1;
			((IBMVSWidgetCore)(this.dataView)).UIManager = null;
			((IBMVSWidgetCore)(this.dataView)).Value = null;
			((IBMVSWidgetManager)(this.dataView)).XMLManagerRootTagName = @"IBM_VS_WIDGET_MANAGER";
			this.dataView.RecordLabel.Text = "";
			// 
			// imageList1
			// 
			this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject(@"imageList1.ImageStream") ) );
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName( 0, @"dropdown.bmp" );
			// 
			// DataViewMainView
			// 
			this.Controls.Add( this.FilterWidget );
			this.Controls.Add( this.dataView );
			this.Name = "DataViewMainView";
			this.Size = new System.Drawing.Size( 273, 352 );
			this.ResumeLayout(false);
		}
		#endregion
	}
}
