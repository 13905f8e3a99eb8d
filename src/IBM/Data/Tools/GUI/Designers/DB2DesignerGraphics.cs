/*
 * Loads one image list from this control's embedded resources and hands out its images through
 * static getters. EnsureInstance must run before any getter, because every getter reads the static
 * instance field and would throw NullReferenceException while it is null. Each getter returns the
 * image at a fixed position in the list, so reordering the resource stream shifts what every
 * getter returns. Some positions are read by two getters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace IBM.Data.Tools.GUI.Designers
{
	public class DB2DesignerGraphics : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Null until EnsureInstance first runs; every static getter dereferences it.
		/// </summary>
		public static IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics instance;
		/// <summary>
		/// The order of its images comes from the resource stream, not from the key names set
		/// below.
		/// </summary>
		public System.Windows.Forms.ImageList graphicsImages;

		public DB2DesignerGraphics()
		{
			InitializeComponent();
		}

		private void graphics_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The ImageList was created with the components container, so disposing the container
		/// disposes the image list too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// SetKeyName only names positions the stream already holds, so giving two positions the
		/// same key, as at 7 and 9, changes no image.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics));

			this.graphicsImages = new ImageList(this.components);

			this.SuspendLayout();
            
            this.graphicsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("graphicsImageList.ImageStream")));
			this.graphicsImages.TransparentColor = System.Drawing.Color.Transparent;
			this.graphicsImages.Images.SetKeyName(0, "Keys.BMP");
            this.graphicsImages.Images.SetKeyName(1, "SetPrimaryKey.gif");
            this.graphicsImages.Images.SetKeyName(2, "SetPrimaryKey_small.gif");
			this.graphicsImages.Images.SetKeyName(3,"Trigger.BMP");
			this.graphicsImages.Images.SetKeyName(4,"AuthorizationView.BMP");
			this.graphicsImages.Images.SetKeyName(5,"CheckConstraints.BMP");
			this.graphicsImages.Images.SetKeyName(6,"ColumnDefinitionView.BMP");
			this.graphicsImages.Images.SetKeyName(7,"ImportData.BMP");
			this.graphicsImages.Images.SetKeyName(8,"indexes.BMP");
			this.graphicsImages.Images.SetKeyName(9, "ImportData.BMP");
			this.graphicsImages.Images.SetKeyName(10, "ExportData.BMP");
			this.graphicsImages.Images.SetKeyName(11,"RefreshData.BMP");
            this.graphicsImages.Images.SetKeyName(12, "sql_excute.BMP");
            this.graphicsImages.Images.SetKeyName(13, "sql_check.BMP");
            this.graphicsImages.Images.SetKeyName(14, "Stepinto_SQLCode.gif");
            this.graphicsImages.Images.SetKeyName(15, "sql_excute.BMP");
            graphicsImages.Images.SetKeyName(16, "Designer_View.bmp");
            graphicsImages.Images.SetKeyName(17, "stored_precedure.bmp");
            graphicsImages.Images.SetKeyName(18, "XML_Index.bmp");
            graphicsImages.Images.SetKeyName(19, "dropdown.bmp");
            graphicsImages.Images.SetKeyName(20, "tbl_function_view.gif");
            graphicsImages.Images.SetKeyName(21, "function_data.gif");
            graphicsImages.Images.SetKeyName(22, "websrvcfunction.gif");
            graphicsImages.Images.SetKeyName(23, "func_view.gif");
            graphicsImages.Images.SetKeyName(24, "websrvc_infoview.gif");
			this.Name = "DB2DesignerGraphics";
            this.Load += new System.EventHandler(this.graphics_Load);
            this.ResumeLayout(false);
		}
		/// <summary>
		/// Building the control runs InitializeComponent, which loads the images; later calls keep
		/// the first instance.
		/// </summary>
		static public void EnsureInstance()
		{
			if(instance == null)
			{
				instance = new IBM.Data.Tools.GUI.Designers.DB2DesignerGraphics();
			}
		}

		static public System.Drawing.Image GetKeysImage()
		{
			// For example, this returns the image at position 0, named "Keys.BMP" during
			// initialization.
			return instance.graphicsImages.Images[0];
		}

        static public System.Drawing.Image GetSetPrimaryKeyImage()
        {
            return instance.graphicsImages.Images[1];
        }

        static public System.Drawing.Image GetSetPrimaryKeySmallImage()
        {
            return instance.graphicsImages.Images[2];
        }

        static public System.Drawing.Image GetTriggerImage()
        {
            return instance.graphicsImages.Images[3];
        }

		static public System.Drawing.Image GetAuthorizationViewImage()
		{
			return instance.graphicsImages.Images[4];
		}
		
		static public System.Drawing.Image GetCheckConstraintsImage()
		{
			return instance.graphicsImages.Images[5];
		}

		static public System.Drawing.Image GetColumnDefinitionViewImage()
		{
			return instance.graphicsImages.Images[6];
		}
		
		static public System.Drawing.Image GetImportDataImage()
		{
			return instance.graphicsImages.Images[7];
		}

		static public System.Drawing.Image GetIndexesImage()
		{
			return instance.graphicsImages.Images[8];
		}

		static public System.Drawing.Image GetImportDataAltImage()
		{
			// Position 9 carries the same key as position 7, but lookup here is by index, so it
			// returns whatever the stream stores at 9.
			return instance.graphicsImages.Images[9];
		}

		static public System.Drawing.Image GetExportDataImage()
		{
			return instance.graphicsImages.Images[10];
		}

		static public System.Drawing.Image GetRefreshDataImage()
		{
			return instance.graphicsImages.Images[11];
		}

        static public System.Drawing.Image GetSqlExecuteImage()
        {
            return instance.graphicsImages.Images[12];
        }

        static public System.Drawing.Image GetSqlCheckImage()
        {
            return instance.graphicsImages.Images[13];
        }
        
        static public System.Drawing.Image GetStepIntoSqlCodeImage()
        {
            return instance.graphicsImages.Images[14];
        }

		static public System.Drawing.Image GetSqlExecuteAltImage()
		{
			return instance.graphicsImages.Images[15];
		}

        /// <summary>
        /// Getters need not follow list order: this reads 17 while the next getter reads 16.
        /// </summary>
        static public System.Drawing.Image GetStoredProcedureImage()
        {
            return instance.graphicsImages.Images[17];
        }
        static public System.Drawing.Image GetDesignerViewImage()
        {
            return instance.graphicsImages.Images[16];
        }
        /// <summary>
        /// Returns the same position as GetIndexesImage.
        /// </summary>
        static public System.Drawing.Image GetIndexesAltImage()
        {
            return instance.graphicsImages.Images[8];
        }
        static public System.Drawing.Image GetXmlIndexImage()
        {
            return instance.graphicsImages.Images[18];
        }
        static public System.Drawing.Image GetDropdownImage()
        {
            return instance.graphicsImages.Images[19];
        }
        static public System.Drawing.Image GetTableFunctionViewImage()
        {
            return instance.graphicsImages.Images[20];
        }

        static public System.Drawing.Image GetFunctionDataImage()
        {
            return instance.graphicsImages.Images[21];
        }
        static public System.Drawing.Image GetWebServiceFunctionImage()
        {
            return instance.graphicsImages.Images[22];
        }
        /// <summary>
        /// Returns the same position as GetStoredProcedureImage.
        /// </summary>
        static public System.Drawing.Image GetStoredProcedureAltImage()
        {
            return instance.graphicsImages.Images[17];
        }
        static public System.Drawing.Image GetFunctionViewImage()
        {
            // Reads position 22, the same image GetWebServiceFunctionImage returns.
            return instance.graphicsImages.Images[22];
        }
	}
}
