/*
 * Stacks four OperationWidget panels, for select, insert, update and delete, inside a widget
 * manager. Each panel is anchored to the top, left and right, so it stretches with the container's
 * width. Their code generator, model DOM, UI manager and value start null and are left for callers
 * to set.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IBM.Data.Tools.GUI.Designers.ServerManagement;

namespace IBM.Data.Tools.GUI.Designers.DSWS
{
    public class DSWSAllOperationsWidget : IBMVSWidgetManager
    {
        private IContainer components = null;
        public OperationWidget SelectOperationWidget;
        public OperationWidget InsertOperationWidget;
        public OperationWidget UpdateOperationWidget;
        public OperationWidget DeleteOperationWidget;
        public DSWSAllOperationsWidget():base()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Tab order 0 to 3 follows vertical position, select at the top and delete at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.DeleteOperationWidget = new OperationWidget();
            this.UpdateOperationWidget = new OperationWidget();
            this.InsertOperationWidget = new OperationWidget();
            this.SelectOperationWidget = new OperationWidget();
            this.SuspendLayout();
            this.DeleteOperationWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DeleteOperationWidget.CodeGenerator = null;
            this.DeleteOperationWidget.CollapseExpandButton = null;
            this.DeleteOperationWidget.DataConnectionXML = null;
            this.DeleteOperationWidget.ExpandInitially = false;
            this.DeleteOperationWidget.IncludeConnectionXML = true;
            this.DeleteOperationWidget.Location = new System.Drawing.Point(3, 443);
            this.DeleteOperationWidget.MasterModelDOM = null;
            this.DeleteOperationWidget.Mode = IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.CodeGeneratorMode.DOT_NET_CSHARP;
            this.DeleteOperationWidget.ModelDOMXpath = null;
            this.DeleteOperationWidget.Name = "deleteOperationWidget";
            this.DeleteOperationWidget.OriginalMasterModelDOM = null;
            this.DeleteOperationWidget.Sectionlize = true;
            this.DeleteOperationWidget.Size = new System.Drawing.Size(301, 133);
            this.DeleteOperationWidget.TabIndex = 3;
            this.DeleteOperationWidget.UIManager = null;
            this.DeleteOperationWidget.Value = null;
            this.DeleteOperationWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.UpdateOperationWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdateOperationWidget.CodeGenerator = null;
            this.UpdateOperationWidget.CollapseExpandButton = null;
            this.UpdateOperationWidget.DataConnectionXML = null;
            this.UpdateOperationWidget.ExpandInitially = false;
            this.UpdateOperationWidget.IncludeConnectionXML = true;
            this.UpdateOperationWidget.Location = new System.Drawing.Point(0, 321);
            this.UpdateOperationWidget.MasterModelDOM = null;
            this.UpdateOperationWidget.Mode = IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.CodeGeneratorMode.DOT_NET_CSHARP;
            this.UpdateOperationWidget.ModelDOMXpath = null;
            this.UpdateOperationWidget.Name = "updateOperationWidget";
            this.UpdateOperationWidget.OriginalMasterModelDOM = null;
            this.UpdateOperationWidget.Sectionlize = true;
            this.UpdateOperationWidget.Size = new System.Drawing.Size(304, 116);
            this.UpdateOperationWidget.TabIndex = 2;
            this.UpdateOperationWidget.UIManager = null;
            this.UpdateOperationWidget.Value = null;
            this.UpdateOperationWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.InsertOperationWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.InsertOperationWidget.CodeGenerator = null;
            this.InsertOperationWidget.CollapseExpandButton = null;
            this.InsertOperationWidget.DataConnectionXML = null;
            this.InsertOperationWidget.ExpandInitially = false;
            this.InsertOperationWidget.IncludeConnectionXML = true;
            this.InsertOperationWidget.Location = new System.Drawing.Point(3, 166);
            this.InsertOperationWidget.MasterModelDOM = null;
            this.InsertOperationWidget.Mode = IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.CodeGeneratorMode.DOT_NET_CSHARP;
            this.InsertOperationWidget.ModelDOMXpath = null;
            this.InsertOperationWidget.Name = "insertOperationWidget";
            this.InsertOperationWidget.OriginalMasterModelDOM = null;
            this.InsertOperationWidget.Sectionlize = true;
            this.InsertOperationWidget.Size = new System.Drawing.Size(301, 123);
            this.InsertOperationWidget.TabIndex = 1;
            this.InsertOperationWidget.UIManager = null;
            this.InsertOperationWidget.Value = null;
            this.InsertOperationWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.SelectOperationWidget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectOperationWidget.CodeGenerator = null;
            this.SelectOperationWidget.CollapseExpandButton = null;
            this.SelectOperationWidget.DataConnectionXML = null;
            this.SelectOperationWidget.ExpandInitially = false;
            this.SelectOperationWidget.IncludeConnectionXML = true;
            this.SelectOperationWidget.Location = new System.Drawing.Point(3, 3);
            this.SelectOperationWidget.MasterModelDOM = null;
            this.SelectOperationWidget.Mode = IBM.Data.Tools.GUI.Designers.IBMVSCodeGenerator.CodeGeneratorMode.DOT_NET_CSHARP;
            this.SelectOperationWidget.ModelDOMXpath = null;
            this.SelectOperationWidget.Name = "selectOperationWidget";
            this.SelectOperationWidget.OriginalMasterModelDOM = null;
            this.SelectOperationWidget.Sectionlize = true;
            this.SelectOperationWidget.Size = new System.Drawing.Size(301, 132);
            this.SelectOperationWidget.TabIndex = 0;
            this.SelectOperationWidget.UIManager = null;
            this.SelectOperationWidget.Value = null;
            this.SelectOperationWidget.XMLManagerRootTagName = "IBM_VS_WIDGET_MANAGER";
            this.Controls.Add(this.DeleteOperationWidget);
            this.Controls.Add(this.UpdateOperationWidget);
            this.Controls.Add(this.InsertOperationWidget);
            this.Controls.Add(this.SelectOperationWidget);
            this.Name = "DSWSAllOperationsWidget";
            this.Size = new System.Drawing.Size(314, 594);
            this.ResumeLayout(false);

        }
    }
}
