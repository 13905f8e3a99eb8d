using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using IBM.Data.Tools.GUI.Designers;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.db2vcmui.gui
{
	/// <summary>
	/// Makes the XML pattern of an index over XML data from a sample document: the user loads an
	/// XML document (Load, or a file dropped on the widget), picks an element or attribute in its
	/// tree, and the widget writes the path to it (/a/b, /a/b/@c) in the pattern box (txtQuery),
	/// where it can be edited. A path into a namespace uses the local names and tells that
	/// namespace (XMLPatternHasNameSpace, XMLPatternSelectedNameSpace); elements on the path in
	/// another namespace are written *:name. XMLDocumentLoaded tells that a document was
	/// loaded, its namespaces in Namespaces; XMLPatternChanged that the pattern box changed.
	/// </summary>
	public class XMLPatternGen : IBMVSWidgetManager
	{
		public delegate void XMLDocumentLoadedEventHandler(object sender, EventArgs e);
		public delegate void XMLPatternChangedEventHandler(object sender, EventArgs e);

		/// <summary>
		/// A sample document was loaded.
		/// </summary>
		public event XMLDocumentLoadedEventHandler XMLDocumentLoaded;

		/// <summary>
		/// The text of the pattern box changed.
		/// </summary>
		public event XMLPatternChangedEventHandler XMLPatternChanged;

		public TextBox txtQuery;
		private Button btnLoad;
		private Label lblDocument;
		private Label lblPattern;
		private TreeView treeDocument;
		private Panel topPanel;
		private Panel patternPanel;
		// The namespaces of the loaded document (their URIs), for the index's Namespace.
		private ListBox xmlIndexNameSpaces = new ListBox();
		// The pattern last made from the tree, and the namespace of its node.
		private string generatedPattern = null;
		private string generatedNamespace = "";

		public XMLPatternGen()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			txtQuery = new TextBox();
			btnLoad = new Button();
			lblDocument = new Label();
			lblPattern = new Label();
			treeDocument = new TreeView();
			topPanel = new Panel();
			patternPanel = new Panel();
			SuspendLayout();
			//
			// btnLoad and lblDocument
			//
			btnLoad.Name = "btnLoad";
			btnLoad.Dock = DockStyle.Right;
			btnLoad.Width = 110;
			btnLoad.TabIndex = 1;
			btnLoad.Click += new EventHandler(BtnLoad_Click);
			lblDocument.Name = "lblDocument";
			lblDocument.Dock = DockStyle.Fill;
			lblDocument.TextAlign = ContentAlignment.MiddleLeft;
			lblDocument.AutoEllipsis = true;
			topPanel.Name = "topPanel";
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 26;
			topPanel.Controls.Add(lblDocument);
			topPanel.Controls.Add(btnLoad);
			//
			// treeDocument
			//
			treeDocument.Name = "treeDocument";
			treeDocument.Dock = DockStyle.Fill;
			treeDocument.HideSelection = false;
			treeDocument.TabIndex = 2;
			treeDocument.AfterSelect += new TreeViewEventHandler(TreeDocument_AfterSelect);
			//
			// lblPattern and txtQuery
			//
			lblPattern.Name = "lblPattern";
			lblPattern.Dock = DockStyle.Left;
			lblPattern.Width = 90;
			lblPattern.TextAlign = ContentAlignment.MiddleLeft;
			txtQuery.Name = "txtQuery";
			txtQuery.Dock = DockStyle.Fill;
			txtQuery.TabIndex = 4;
			txtQuery.TextChanged += new EventHandler(TxtQuery_TextChanged);
			patternPanel.Name = "patternPanel";
			patternPanel.Dock = DockStyle.Bottom;
			patternPanel.Height = 28;
			patternPanel.Controls.Add(txtQuery);
			patternPanel.Controls.Add(lblPattern);
			//
			// XMLPatternGen
			//
			Controls.Add(treeDocument);
			Controls.Add(patternPanel);
			Controls.Add(topPanel);
			Name = "XMLPatternGen";
			Size = new Size(460, 181);
			DragEnter += new DragEventHandler(XMLPatternGen_DragEnter);
			DragDrop += new DragEventHandler(XMLPatternGen_DragDrop);
			ResumeLayout(false);
			NLSize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The namespaces of the loaded document (their URIs): the namespaces an index's pattern
		/// can be in. The list stays the same object as documents are loaded.
		/// </summary>
		public ListBox XmlIndexNameSpaces
		{
			get { return xmlIndexNameSpaces; }
		}

		/// <summary>
		/// The namespaces of the loaded document (their URIs), as a list of their own.
		/// </summary>
		public ListBox Namespaces
		{
			get
			{
				ListBox namespaces = new ListBox();
				foreach (object uri in xmlIndexNameSpaces.Items)
					namespaces.Items.Add(uri);
				return namespaces;
			}
		}

		/// <summary>
		/// Whether the pattern box holds the path made from the tree to a node in a namespace.
		/// </summary>
		public bool XMLPatternHasNameSpace
		{
			get { return generatedPattern != null && txtQuery.Text == generatedPattern && generatedNamespace.Length > 0; }
		}

		/// <summary>
		/// The namespace of the node whose path the pattern box holds ("" for none).
		/// </summary>
		public string XMLPatternSelectedNameSpace
		{
			get { return XMLPatternHasNameSpace ? generatedNamespace : ""; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The texts of the widget in the user's language.
		/// </summary>
		public void NLSize()
		{
			btnLoad.Text = CNLS.loadString("XMLPATGEN_LOAD");
			lblPattern.Text = CNLS.loadString("XMLPATGEN_PATTERN");
			if (treeDocument.Nodes.Count == 0)
				lblDocument.Text = CNLS.loadString("XMLPATGEN_NO_DOCUMENT");
		}

		public override void Accesselize()
		{
			base.Accesselize();
			btnLoad.AccessibleName = CNLS.loadString("XMLPATGEN_LOAD").Replace("&", "");
			treeDocument.AccessibleName = CNLS.loadString("XMLPATGEN_DOCUMENT").Replace("&", "");
			txtQuery.AccessibleName = CNLS.loadString("XMLPATGEN_PATTERN").Replace("&", "");
		}

		/// <summary>
		/// Loads a sample XML document from a file: its tree is shown, its namespaces listed, and
		/// XMLDocumentLoaded raised. A file that is no well-formed XML is refused with a message
		/// (false).
		/// </summary>
		public bool LoadDocument(string path)
		{
			XmlDocument document = new XmlDocument();
			// A sample document is read as it is: no DTD or schema is fetched for it.
			document.XmlResolver = null;
			try
			{
				document.Load(path);
			}
			catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException)
			{
				MessageBox.Show(this, CNLS.loadString("XMLPATGEN_LOAD_ERROR", new string[] { path, e.Message }), CNLS.loadString("XMLPATGEN_DOCUMENT").Replace("&", ""));
				return false;
			}
			ShowDocument(document);
			lblDocument.Text = path;
			return true;
		}

		/// <summary>
		/// Shows a sample XML document: its tree, its namespaces; XMLDocumentLoaded is raised.
		/// </summary>
		public void ShowDocument(XmlDocument document)
		{
			treeDocument.BeginUpdate();
			treeDocument.Nodes.Clear();
			xmlIndexNameSpaces.Items.Clear();
			if (document.DocumentElement != null)
			{
				treeDocument.Nodes.Add(MakeNode(document.DocumentElement));
				treeDocument.Nodes[0].Expand();
			}
			treeDocument.EndUpdate();
			lblDocument.Text = "";
			if (XMLDocumentLoaded != null)
				XMLDocumentLoaded(this, EventArgs.Empty);
		}

		/// <summary>
		/// The tree node of an element: its attributes, then its child elements.
		/// </summary>
		private TreeNode MakeNode(XmlElement element)
		{
			AddNamespace(element.NamespaceURI);
			TreeNode node = new TreeNode(element.Name);
			node.Tag = element;
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (attribute.Name == "xmlns" || attribute.Prefix == "xmlns")
				{
					AddNamespace(attribute.Value);
					continue;
				}
				TreeNode attributeNode = new TreeNode("@" + attribute.Name);
				attributeNode.Tag = attribute;
				node.Nodes.Add(attributeNode);
			}
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null)
					node.Nodes.Add(MakeNode(childElement));
			}
			return node;
		}

		private void AddNamespace(string uri)
		{
			if (uri != null && uri.Length > 0 && !xmlIndexNameSpaces.Items.Contains(uri))
				xmlIndexNameSpaces.Items.Add(uri);
		}

		/// <summary>
		/// The path of an element or attribute from the document's root, in the namespace of the
		/// node (the element's, or an attribute's element's): /a/b, /a/b/@c; the steps in another
		/// namespace are written *:name.
		/// </summary>
		public static string MakePattern(XmlNode node, out string nodeNamespace)
		{
			XmlAttribute attribute = node as XmlAttribute;
			XmlElement element = attribute != null ? attribute.OwnerElement : node as XmlElement;
			nodeNamespace = element == null ? "" : element.NamespaceURI;
			string pattern = attribute == null ? "" : "/@" + (attribute.NamespaceURI.Length == 0 ? attribute.LocalName : "*:" + attribute.LocalName);
			for (; element != null; element = element.ParentNode as XmlElement)
				pattern = "/" + (element.NamespaceURI == nodeNamespace ? element.LocalName : "*:" + element.LocalName) + pattern;
			return pattern;
		}

		/// <summary>
		/// Writes a sample document of an XML schema beside it (name.sample.xml) and gives its
		/// path: the schema's first global element, with one of each element and attribute its
		/// type declares, each simple value the name of its type.
		/// </summary>
		public static string GenerateSampleXml(string xsdPath)
		{
			XmlSchemaSet schemas = new XmlSchemaSet();
			schemas.XmlResolver = new XmlUrlResolver();
			schemas.Add(null, xsdPath);
			schemas.Compile();
			XmlDocument sample = new XmlDocument();
			foreach (XmlSchemaElement element in schemas.GlobalElements.Values)
			{
				sample.AppendChild(SampleElement(sample, element, 0));
				break;
			}
			string path = Path.ChangeExtension(xsdPath, ".sample.xml");
			sample.Save(path);
			return path;
		}

		private static XmlElement SampleElement(XmlDocument document, XmlSchemaElement declaration, int depth)
		{
			XmlElement element = document.CreateElement(declaration.QualifiedName.Name, declaration.QualifiedName.Namespace);
			XmlSchemaComplexType complex = declaration.ElementSchemaType as XmlSchemaComplexType;
			if (complex == null)
			{
				element.InnerText = declaration.ElementSchemaType == null ? "" : declaration.ElementSchemaType.TypeCode.ToString();
				return element;
			}
			foreach (XmlSchemaAttribute attribute in complex.AttributeUses.Values)
				element.SetAttribute(attribute.QualifiedName.Name, attribute.AttributeSchemaType.TypeCode.ToString());
			XmlSchemaGroupBase group = complex.ContentTypeParticle as XmlSchemaGroupBase;
			// A type that holds itself stops after a few levels.
			if (group != null && depth < 8)
			{
				foreach (XmlSchemaObject item in group.Items)
				{
					XmlSchemaElement child = item as XmlSchemaElement;
					if (child != null)
						element.AppendChild(SampleElement(document, child, depth + 1));
				}
			}
			return element;
		}
		#endregion

		#region Events
		private void BtnLoad_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = CNLS.loadString("XMLPATGEN_FILTER");
				dialog.Title = CNLS.loadString("XMLPATGEN_DOCUMENT").Replace("&", "");
				if (dialog.ShowDialog(this) == DialogResult.OK)
					LoadDocument(dialog.FileName);
			}
		}

		private void TreeDocument_AfterSelect(object sender, TreeViewEventArgs e)
		{
			XmlNode node = e.Node == null ? null : e.Node.Tag as XmlNode;
			if (node == null)
				return;
			string nodeNamespace;
			string pattern = MakePattern(node, out nodeNamespace);
			generatedPattern = pattern;
			generatedNamespace = nodeNamespace;
			txtQuery.Text = pattern;
		}

		private void TxtQuery_TextChanged(object sender, EventArgs e)
		{
			if (XMLPatternChanged != null)
				XMLPatternChanged(this, EventArgs.Empty);
		}

		private void XMLPatternGen_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void XMLPatternGen_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (files != null && files.Length > 0)
				LoadDocument(files[0]);
		}
		#endregion
	}
}
