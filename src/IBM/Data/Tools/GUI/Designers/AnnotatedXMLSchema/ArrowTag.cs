/*
 * Holds the state of one arrow in an annotated XML schema designer: its links, the schema object
 * and tree node it is tied to, a size, and the column, table and schema names it maps to. The
 * public properties carry resource-key attributes so that a property grid can show the mapping.
 * Source and target are read-only there. Truncation, content handling, normalization, expression
 * and condition are editable. QueryDialog, QueryValue and QueryListBox serve those editors by
 * matching a property name against localized strings and returning a dialog or a list of choices.
 */
namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
	using System;
	using IBM.Data.Tools.Utilities.Common;
	using IBM.Data.Tools.Property;
	using System.Xml.Schema;
	using System.Collections;
	using IBM.Data.Tools.Extension.Common;
    using IBM.Data.Tools.Widgets;
	using IBM.Data.Tools.Query;
	using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;

	public class ArrowTag:IBM.Data.Tools.Widgets.GlobalizedClassAttribute
	{
        // variables to track the proprties and settings of arrows.
		internal ArrayList links = new ArrayList();
		internal int dstIdx;
		internal XmlSchemaObject currentXSRObject;
		internal TreeNode tNode;
        internal int tNodeId;
		internal bool hasLinks = false;
		 /// <summary>
		 /// Width and height both start at -1 rather than zero.
		 /// </summary>
		 internal float width=-1;
	     internal float height=-1;
		 internal string colName="";
		 internal string tableName="";
		 internal string schema="";
		 //columnattribute
		 protected string m_source="";
		 protected string m_sourcedt="";
		 /// <summary>
		 /// Backing field for TargetLocation.
		 /// </summary>
		 protected string m_targte = "";
		 protected string m_targetdt = "";
		 /// <summary>
		 /// Left at the bool default of false until Truncate is set.
		 /// </summary>
		 protected bool m_truncate;
		 private string m_Content = "";
		 private string m_norm = "";
		 protected string m_expression = "";
		 protected string m_condition ="";

        #region "Properties"
        [Category("AXMS_P6")]
        [DisplayName("AXMS_P2")]
        [ReadOnly(true)]
        [Description("AXMS_P2")]
        public string SourceLocation
        {
            get { return m_source; }
            set { m_source = value; }
        }

        [Category("AXMS_P6")]
        [DisplayName("AXMS_P1")]
        [ReadOnly(true)]
        [Description("AXMS_P1")]
        public string SourceDataType
        {
            get { return m_sourcedt; }
            set { m_sourcedt= value; }
        }

        [Category("AXMS_P6")]
        [DisplayName("AXMS_P4")]
        [ReadOnly(true)]
        [Description("AXMS_P4")]
        public string TargetLocation
        {
            get { return m_targte; }
            set { m_targte = value; }
        }

        [Category("AXMS_P6")]
        [ReadOnly(true)]
        [DisplayName("AXMS_P3")]
        [Description("AXMS_P3")]
        public string TargetDataType
        {
            get { return m_targetdt; }
            set { m_targetdt = value; }
        }

       	[Category("AXMS_P9")]
        [DisplayName("AXMS_P12")]
	    [Description("AXMS_P12")]
       	public bool Truncate
       	{
       		get { return m_truncate; }
       		set { m_truncate = value; }
       	}

        /// <summary>
        /// QueryListBox offers stringValue, text and serializeSubtree for the name loaded from
        /// AXMS_P7, the same key as this DisplayName.
        /// </summary>
        [Category("AXMS_P5")]
        [TypeConverter(typeof(IBM.Data.Tools.Widgets.PropertyList))]
        [DisplayName("AXMS_P7")]
	    [Description("AXMS_P7")]
       	public string ContentHandling
       	{
       		get { return m_Content; }
       		set { m_Content = value; }
       	}

       	/// <summary>
       	/// QueryListBox offers whitespaceStrip, canonical and original for the name loaded from
       	/// AXMS_P8, the key of this DisplayName.
       	/// </summary>
       	[Category("AXMS_P5")]
        [TypeConverter(typeof(IBM.Data.Tools.Widgets.PropertyList))]
        [DisplayName("AXMS_P8")]
	    [Description("AXMS_P8")]
       	public string Normalization
       	{
       		get { return m_norm; }
       		set { m_norm = value; }
       	}

       	/// <summary>
       	/// QueryDialog builds an AnnotatedXSDCondition for the name loaded from AXMS_P11, which
       	/// matches this DisplayName.
       	/// </summary>
       	[Category("AXMS_P9")]
        [DisplayName("AXMS_P11")]
        [Editor(typeof(IBM.Data.Tools.Property.PropertyButton),typeof(UITypeEditor))]
	    [Description("AXMS_P11")]
       	public string Expresssion
       	{
       		get { return m_expression; }
       		set { m_expression = value; }
       	}

       	[Category("AXMS_P9")]
        [DisplayName("AXMS_P10")]
	    [Description("AXMS_P10")]
        [Editor(typeof(IBM.Data.Tools.Property.PropertyButton),typeof(UITypeEditor))]
       	public string Condition
       	{
       		get { return m_condition; }
       		set { m_condition = value; }
       	}
        #endregion

        #region Property Editors
		/// <summary>
		/// Matches whichProp against the localized display names of Condition (AXMS_P10) and
		/// Expression (AXMS_P11) and returns a new centered AnnotatedXSDCondition with its label
		/// and title set. Any other name yields null. A null whichProp throws, because Equals is
		/// called on it.
		/// </summary>
		public System.Windows.Forms.Form QueryDialog(string whichProp)
		{
			if (whichProp.Equals(CNLS.loadString("AXMS_P10")))
			{
				AnnotatedXSDCondition xsdCond = new AnnotatedXSDCondition();
				xsdCond.Label = CNLS.loadString("AXMS_P13");
				// Only the condition dialog sets IsForExpression to false; the expression branch
				// leaves it at whatever the dialog's default is.
				xsdCond.IsForExpression = false;
				xsdCond.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				xsdCond.Text = CNLS.loadString("AXMS_P10");
				return xsdCond;
			}
			else if (whichProp.Equals(CNLS.loadString("AXMS_P11")))
			{
				AnnotatedXSDCondition xsdExp = new AnnotatedXSDCondition();
				xsdExp.Label = CNLS.loadString("AXMS_P14");
				xsdExp.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				xsdExp.Text = CNLS.loadString("AXMS_P11");
				return xsdExp;
			}
			else
				return null;
		}

		/// <summary>
		/// Uses the same matching as QueryDialog, but the label is the property's own localized
		/// name and no window title is set.
		/// </summary>
		public System.Windows.Forms.Form QueryValue(string whichProp)
		{
			if (whichProp.Equals(CNLS.loadString("AXMS_P10")))
			{
				AnnotatedXSDCondition xsdCond = new AnnotatedXSDCondition();
				xsdCond.Label = CNLS.loadString("AXMS_P10");
				xsdCond.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				return xsdCond;
			}
			else if (whichProp.Equals(CNLS.loadString("AXMS_P11")))
			{
				AnnotatedXSDCondition xsdExp = new AnnotatedXSDCondition();
				xsdExp.Label = CNLS.loadString("AXMS_P11");
				xsdExp.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				return xsdExp;
			}
			else
				return null;
		}

		/// <summary>
		/// Unlike the dialog methods, an unmatched name gives an empty list rather than null.
		/// </summary>
		public object QueryListBox(string whichProp)
		{
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			if (whichProp.Equals(CNLS.loadString("AXMS_P7")))
			{
				// The strings are added as literals, not localized, so they appear exactly as
				// written in the choice list.
				items.Add("stringValue");
				items.Add("text");
				items.Add("serializeSubtree");
			}
			else if (whichProp.Equals(CNLS.loadString("AXMS_P8")))
			{
				items.Add("whitespaceStrip");
				items.Add("canonical");
				items.Add("original");
			}
			return items;
		}
        #endregion
	}
}
