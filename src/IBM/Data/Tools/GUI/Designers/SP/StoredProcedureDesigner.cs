/*
 * Holds the model of one stored procedure being designed and turns it into two outputs: an XML
 * description and generated DDL text. The model covers its names, schema, parameters, SQL
 * statements, target-platform flags, fragment-file options and OS/390 build settings. Construction
 * runs Initialize, which resets shared numbering, creates the lists, works out the platform,
 * builds the OS/390 form when needed, assigns a default name and hooks up the code generator. Both
 * WriteProcedureXml and GenerateFullCode first call BuildStatementLists, which re-indexes
 * parameters and statements by position and counts result sets. The static g_iProcCounter is
 * shared by every instance.
 */
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcmui.gui;
using IBM.Data.Tools.BravoZa;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Collections;
using System.IO;

namespace IBM.Data.Tools.GUI.Designers.SP
{
    /// <summary>
    /// The fixed GuidAttribute gives the class a stable identity when it is exposed through COM
    /// interop.
    /// </summary>
    [Guid("4CA3DB2E-66F1-4b6c-A97B-A4A782324958")]
    public class StoredProcedureDesigner
    {

        /// <summary>
        /// Prefix for generated default names on every platform except AS/400, which uses
        /// ProcedureShortLabel; getUniqueDefaultName appends the counter and upper-cases the
        /// result.
        /// </summary>
        public static string ProcedureLabel = "Procedure";
        public static string ProcedureShortLabel = "SProc";
        /// <summary>
        /// Shared by all designers in the process: getUniqueDefaultName pre-increments it and
        /// ExitNesting decrements it, and no shown code resets it.
        /// </summary>
        static int g_iProcCounter = 0;
        public static string SqlStateHeading = "SQL STATE";
        public static string SqlCodeHeading = "SQL CODE";
        /// <summary>
        /// Loaded from localized resources once, when the class is first initialized.
        /// </summary>
        public static string SqlStateErrorMessage = CNLS.loadString("WIZ_SQL_STATE_ERR_HANDLING");
        public static string SqlExceptionHeading = "SQL EXCEPTION";
        /// <summary>
        /// Compared case-sensitively with the product argument in Initialize; any other non-null
        /// product string selects Db2.
        /// </summary>
        public static string MsSqlServerProduct = "MSSQLServer";

        /// <summary>
        /// Static initializers run in textual order, so this array captures the four heading values
        /// already assigned above, including the loaded message; reassigning one of those fields
        /// later does not change the array.
        /// </summary>
        public static string[] ErrorHandlingHeadings = { SqlStateHeading, SqlCodeHeading, SqlStateErrorMessage, SqlExceptionHeading };
        public enum UDFOutPutType
        {
            NONE, SCALAR, TABLE
        }
        public IBM.Data.Tools.db2vcmui.nongui.DB2SQLParserAnalyzer SqlAnalyzer;
        public static int MinDb2Version = 10;
        public static int MaxDb2Version = 18;
        public static int MaxNameLength = 128;
        public event EventHandler OnErrorEvent;
        public IBM.Data.Tools.db2vcmui.gui.BRAMETIAScriptOptionsWidget OptionsWidget;
        public string ProjectSelectionDescription;
        /// <summary>
        /// Keyed by parameter name as a string, since every loop over its keys casts them to
        /// string.
        /// </summary>
        protected System.Collections.SortedList Parameters = null;
        /// <summary>
        /// Keyed by statement key as a string; the keys held in a parameter's References() are
        /// looked up here by RenameParameterReferences.
        /// </summary>
        protected System.Collections.SortedList SqlStatements = null;
        /// <summary>
        /// Rebuilt by BuildStatementLists with zero-based int positions as keys, and null until
        /// that method first runs.
        /// </summary>
        protected System.Collections.SortedList ColumnsByPosition = null;
        /// <summary>
        /// Same scheme as ColumnsByPosition, but for statements; both lists are handed to the code
        /// generator in InitializeCodeGen.
        /// </summary>
        protected System.Collections.SortedList StatementsByPosition = null;
        private string _spName;
        protected string SpecificNameText;
        protected string CommentText;
        protected string SchemaText;
        private string _sErrorsType;

        protected bool GrantPermissionEnabled;
        protected bool DropStatementEnabled;

        private string _sVariableDeclFragFile;
        private string _sExceptionHandlerFile;
        private string _sHeaderFragFile;
        private string _sPreReturnFragFile;
        private string _sDDLSCriptHeader;
        private string _sDDLSCriptTrailer;

        /// <summary>
        /// Number of result-set SELECT statements, recounted from zero on each BuildStatementLists
        /// call.
        /// </summary>
        private int _iNumResultSets;
        protected bool OS390Enabled = false;
        protected bool AS400Enabled = false;
        protected bool LuwEnabled;
        protected bool IdsEnabled = false;
        protected string InputFileName = null;
        protected string OutputPath = null;
        protected ParsedSqlObject MetaDataParserInstance;
        protected string ConnectionXml = null;
        /// <summary>
        /// Only created in Initialize when the OS390 flag is set, so it stays null for other
        /// platforms.
        /// </summary>
        internal OS390Form Os390Form;

        internal VSSPCodeGenManager CodeGenManager;
        private Os390SetUp _oOS390_SetUp_Object = null;
        
        public StoredProcedureDesigner()
        {
            Initialize(null, null, null, null, null);
        }

        public StoredProcedureDesigner(System.String connectionXml, System.String platformState, System.String inputFile, System.String outputFile)
        {
            Initialize(connectionXml, inputFile, outputFile, platformState, null);
        }

        public StoredProcedureDesigner(System.String connectionXml, System.String inputFile, System.String outputFile)
        {
            Initialize(connectionXml, inputFile, outputFile, null, null);
        }

        public StoredProcedureDesigner(System.String connectionXml, System.String platformState, System.String inputFile, System.String outputFile, System.String product)
        {
            Initialize(connectionXml, inputFile, outputFile, platformState, product);
        }

        /// <summary>
        /// Only the field changes; the metadata parser and the OS/390 form keep the connection XML
        /// they were built with in Initialize.
        /// </summary>
        public void SetConnectionXml(string inConnXML)
        {
            ConnectionXml = inConnXML;
        }

        public string ProjectSelectionDescXML
        {
            get
            {
                return ProjectSelectionDescription;
            }
            set
            {
                ProjectSelectionDescription = value;
            }
        }

        /// <summary>
        /// Order matters here: the parser must exist before the platform is detected, and the
        /// platform must be set before getUniqueDefaultName, which picks its label from the AS400
        /// flag.
        /// </summary>
        private void Initialize(System.String connectionXml, System.String inputFile, System.String outputFile, System.String platformState, System.String product)
        {
            ConnectionXml = connectionXml;
            // These static resets run on every construction, before this designer creates any
            // parameter or statement.
            ParameterObject2.ResetDefaultNames();
            IFunctionBody.ResetNumbering();

            Parameters = new System.Collections.SortedList();
            SqlStatements = new System.Collections.SortedList();
            InputFileName = inputFile;
            OutPutFileName = outputFile;
            GrantPermissionEnabled = true;
            DropStatementEnabled = true;
            _sErrorsType = SqlCodeHeading;

            _oOS390_SetUp_Object = null;
            _iNumResultSets = 0;

            MetaDataParserInstance = new ParsedSqlObject(connectionXml);
            // A null product leaves the parser's own product setting untouched.
            if (product != null)
            {
                if (product.Equals(MsSqlServerProduct))
                {
                    MetaDataParserInstance.SetProduct(ConnectionPlatform.Product.SqlServer);
                }
                else
                {
                    MetaDataParserInstance.SetProduct(ConnectionPlatform.Product.Db2);
                }
            }

            // With no explicit state the parser decides, and IDS is chosen only when none of
            // OS/390, AS/400 or LUW applies. The setters interact: setting OS390 true clears
            // AS400Enabled, and setting AS400 true clears OS390Enabled.
            if (platformState == null)
            {
                OS390 = MetaDataParserInstance.IsOS390();
                AS400 = ((ConnectionPlatform)MetaDataParserInstance).IsAS400();
                LUW = MetaDataParserInstance.IsLUW();
                if (OS390 || AS400 || LUW)
                    IDS = false;
                else
                    IDS = true;
            }
            else
            {
                // The state is trimmed and upper-cased, so " luw " matches LUW; any unrecognised
                // value, including an empty string, falls to IDS. Only the matched flag is set,
                // and the others keep their default of false.
                switch (platformState.Trim().ToUpper())
                {
                    case "OS390":
                        OS390 = true;
                        break;
                    case "AS400":
                        AS400 = true;
                        break;
                    case "LUW":
                        LUW = true;
                        break;
                    default:
                        IDS = true;
                        break;
                }
            }

            // The form's OnClickCancelButton event is routed to OnClickOk, and the designer starts
            // with the form's non-GUI settings object as its OS/390 setup.
            if (OS390) {
                Os390Form = new OS390Form();
                Os390Form.ConnXML = ConnectionXml;
                Os390Form.OnClickCancelButton += new EventHandler(OnClickOk);
                OS390SetUpObject = Os390Form.OS390NonGuiSettingObject;

            }

            // Example: the first designer created on AS/400 takes the counter from 0 to 1 and gets
            // "SPROC1"; otherwise the name would be "PROCEDURE1". The name is stored directly and
            // does not go through the SPName formatter.
            _spName = getUniqueDefaultName();
            CodeGenManager = new VSSPCodeGenManager();
            // Binding to the virtual CreateParameter means subclasses that override it supply the
            // parameter objects the code generation manager builds.
            CodeGenManager.ObjectFactory += new VSSPCodeGenManager.ObjectFactoryDelegate(this.CreateParameter);

        }

        /// <summary>
        /// Expects the event args to be MessageEventArgs carrying an Os390Setup as its message;
        /// anything else makes a cast throw. The received object replaces the current setup.
        /// </summary>
        private void OnClickOk(object sender, System.EventArgs evt)
        {
            MessageEventArgs Evt = (MessageEventArgs)evt;
            OS390SetUpObject = (Os390SetUp)Evt.Message();
        }

        /// <summary>
        /// Precondition: the designer was constructed for OS/390, otherwise Os390Form is null.
        /// </summary>
        internal void ShowOs390Dialog()
        {
            Os390Form.ShowDialog();
        }

        /// <summary>
        /// This method returns a reference to the parser object used to create 
        /// metadata for the toolkit.
        /// </summary>
        public virtual ParsedSqlObject MetaDataparser
        {
            get
            {
                return MetaDataParserInstance;
            }
        }

        /// <summary>
        /// Gets or sets the OS/390 SetUp object for a OS/390 platform toolkit dialog.If the toolkit dialog is 
        /// LUW based then the Set up object property will return a null object.
        /// </summary>
        public Os390SetUp OS390SetUpObject
        {
            set
            {
                _oOS390_SetUp_Object = value;
            }
            get
            {
                return _oOS390_SetUp_Object;
            }
        }
       
        /// <summary>
        /// Returns the columns returned by a UDF; the base implementation returns an empty list.
        /// </summary>
        /// <returns></returns>
		public virtual System.Collections.SortedList GetUdfReturnedColumns()
		{
			return new System.Collections.SortedList();
		}

        /// <summary>
        /// The columns a UDF returns, parsed from its body; a procedure returns none.
        /// </summary>
		public virtual System.Collections.SortedList getIBMObjectsFromModel()
		{
			return new System.Collections.SortedList();
		}

        /// <summary>
        /// Gets or sets the sorted list that contains the names of the columns returned by a table UDF.
        /// </summary>
        public virtual System.Collections.SortedList UDFReturnedColumsList
        {
            // The assigned value is discarded in this base class, and the getter returns null.
            set
            {
            }
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the sorted list of parameters for this procedure. It is through this property that the toolkit 
        /// gets to know about the parameters for this stored procedure and the attributes associated with each 
        /// parameter. 
        /// </summary>
        public System.Collections.SortedList ParametersList
        {
            get
            {
                return Parameters;
            }
            set
            {
                Parameters = value;
            }
        }

       
        /// <summary>
        /// Schema name of the model: the configured target schema when one is set, otherwise
        /// the one derived from the metadata parser.
        /// </summary>
        public string ModelSchemaName  {
            // A configured target schema is returned exactly as loaded, while the parser's schema
            // is passed through FormatSqlName first.
            get {
                string sTargetSchema = null;
                if (DesignerSettingsLoader.GetTargetSchema(out sTargetSchema))
                {
                    return sTargetSchema;
                }
                return IdentifierFormatter.FormatSqlName(((ConnectionPlatform)MetaDataParserInstance).Schema());
            }
        }

        /// <summary>
        /// Gets/sets the sorted list of the SQL code for a stored procedure. It is through this property that 
        /// the toolkit gets to know about the SQL code generated for stored procedure. For a Select stored procedure, 
        /// these contain the queries for the Select stored procedure.
        /// </summary>
        public System.Collections.SortedList SQLStatementsList
        {
            get
            {
                return SqlStatements;
            }
            set
            {
                SqlStatements = value;
            }
        }

        /// <summary>
        /// sets/gets whether this stored procedure is being cataloged in an OS/390 database
        /// </summary>
        public virtual bool OS390
        {
            // Setting true clears the AS/400 flag and switches the static IFunctionBody platform.
            // Setting false clears only this flag and leaves the static platform as it was.
            set
            {
                switch (value)
                {
                    case true:
                        AS400Enabled = false;
                        IFunctionBody.Platform(DbPlatformName.OS390);
                        break;
                }
                OS390Enabled = value;

            }
            get
            {
                return OS390Enabled;
            }
        }

        /// <summary>
        /// sets/gets whether this stored procedure is being cataloged in a LUW database
        /// </summary>
        public virtual bool LUW
        {
            // Unlike OS390 and AS400, setting true here clears no other flag, so LUW can be true
            // together with OS/390 or AS/400.
            set
            {
                switch (value)
                {
                    case true:
                        IFunctionBody.Platform(DbPlatformName.LUW);
                        break;
                }
                LuwEnabled = value;
            }
            get
            {
                return LuwEnabled;
            }
        }

        /// <summary>
        /// sets/gets whether this stored procedure is being cataloged in a AS/400 database
        /// </summary>
        public virtual bool AS400
        {
            set
            {
                switch (value)
                {
                    case true:
                        OS390Enabled = false;
                        IFunctionBody.Platform(DbPlatformName.AS400);
                        break;
                }
                AS400Enabled = value;
            }
            get
            {
                return AS400Enabled;
            }
        }
 
        /// <summary>
        /// sets/gets whether this stored procedure is being cataloged in a IDS database
        /// </summary>
        public virtual bool IDS
        {
            // Setting true clears the other three flags but does not call IFunctionBody.Platform,
            // so the static statement platform keeps its last value.
            set
            {
                switch (value)
                {
                    case true:
                        OS390Enabled = false;
                        LuwEnabled = false;
                        AS400Enabled = false;
                        break;
                }
                IdsEnabled = value;
            }
            get
            {
                return IdsEnabled;
            }
        }

        /// <summary>
        /// Stored procedure name (displayed on catalog).
        /// </summary>
        public string SPName
        {
            get
            {
                return _spName;
            }
            // Whatever is assigned is stored after FormatSqlName, so the getter returns the
            // formatted form rather than the raw input.
            set
            {
                _spName = IdentifierFormatter.FormatSqlName(value);
            }
        }

        /// <summary>
        /// Specific name (full qualifier) for this stored procedure (displayed on catalog).
        /// </summary>
        public string SpecificName
        {
            get
            {
                return SpecificNameText;
            }
            set
            {
                SpecificNameText = IdentifierFormatter.FormatSqlName(value);
            }
        }

        /// <summary>
        /// Comment text for this stored procedure (displayed on catalog).
        /// </summary>
        public string Comment
        {
            get
            {
                return CommentText;
            }
            set
            {
                CommentText = value;
            }
        }

        /// <summary>
        /// File Name for the output file.
        /// </summary>
        public string OutPutFileName
        {
            get
            {
                return OutputPath;
            }
            // Surrounding whitespace is trimmed from the path; null is stored as null.
            set
            {
                if (value != null)
                    OutputPath = value.Trim();
                else
                    OutputPath = value;
            }
        }

        /// <summary>
        /// Number of columns returned by a procedure/udf; the base implementation returns 0.
        /// </summary>
        public virtual int NumColumns
        {
            // The assigned value is discarded, and the getter returns 0 in this base class.
            set
            {
            }
            get
            {

                return 0;
            }
        }

        /// <summary>
        /// Schema name of the target stored procedure database (where to execute the catalog).
        /// </summary>
        public string SchemaName
        {
            get
            {
                return SchemaText;
            }
            set
            {
                SchemaText = IdentifierFormatter.FormatSqlName(value);
            }
        }

        /// <summary>
        /// Starts as SqlCodeHeading and is not validated; the value is written as ERROR_TYPE and
        /// passed to the code generator.
        /// </summary>
        public string ErrorsType
        {
            get
            {
                return _sErrorsType;
            }
            set
            {
                _sErrorsType = value;
            }
        }

        /// <summary>
        /// Defaults to true in Initialize; GenerateFullCode asks for grant statements only while it
        /// is set.
        /// </summary>
        public bool GenerateGrantPermissionStmnt
        {
            get
            {
                return GrantPermissionEnabled;
            }
            set
            {
                GrantPermissionEnabled = value;
            }
        }

        /// <summary>
        /// Defaults to true in Initialize; GenerateFullCode asks for the drop script only while it
        /// is set.
        /// </summary>
        public bool GenerateDropStmnt
        {
            get
            {
                return DropStatementEnabled;
            }
            set
            {
                DropStatementEnabled = value;
            }
        }

        /// <summary>
        /// This path and the three fragment paths below are written into FRAGMENTED_CODE_OPTIONS
        /// and passed unchanged to CodeGenManager.Configure.
        /// </summary>
        public string VariableDeclFragFile
        {
            get
            {
                return _sVariableDeclFragFile;
            }
            set
            {
                _sVariableDeclFragFile = value;
            }
        }

        public string ExceptionHandlerFile
        {
            get
            {
                return _sExceptionHandlerFile;
            }
            set
            {
                _sExceptionHandlerFile = value;
            }
        }

        public string HeaderFragFile
        {
            get
            {
                return _sHeaderFragFile;
            }
            set
            {
                _sHeaderFragFile = value;
            }
        }

        public string PreReturnFragFile
        {
            get
            {
                return _sPreReturnFragFile;
            }
            set
            {
                _sPreReturnFragFile = value;
            }
        }

        /// <summary>
        /// The script header and trailer are passed to CodeGenManager.Configure; they are not
        /// written into the XML.
        /// </summary>
        public string DDLSCriptHeader
        {
            get
            {
                return _sDDLSCriptHeader;
            }
            set
            {
                _sDDLSCriptHeader = value;
            }
        }

        public string DDLSCriptTrailer
        {
            get
            {
                return _sDDLSCriptTrailer;
            }
            set
            {
                _sDDLSCriptTrailer = value;
            }
        }

        /// <summary>
        /// Decreases the procedure counter by one.
        /// </summary>
        public virtual void ExitNesting()
        {
            // Example: after "PROCEDURE3" is issued, calling this lets the next
            // getUniqueDefaultName return "PROCEDURE3" again.
            g_iProcCounter--;
        }
        /// <summary>
        /// When the procedure name is not provided by the user, it is valuable to 
        /// assign a unique default name.
        /// </summary>
        /// <returns></returns>
        public virtual string getUniqueDefaultName()
        {
            string defaultType = "";

            if (AS400)
                defaultType = ProcedureShortLabel;
            else
                defaultType = ProcedureLabel;

            // The counter is pre-incremented, so numbering starts at 1.
            return (defaultType + (++g_iProcCounter)).ToUpper();
        }

        /// <summary>
        /// Sets the label flag of every SQL statement depending on whether a label is given.
        /// </summary>
        /// <param name="label">The label</param>
        /// <param name="s">The sql statement</param>
        protected virtual void ApplyStatementFlag(string label, IFunctionBody s)
        {
            IEnumerator keyList;
            string key;

            // Every statement gets the same flag: false when the label is null, empty or only
            // whitespace, true otherwise. The s argument is reassigned on each pass.
            keyList = SqlStatements.Keys.GetEnumerator();
            while (keyList.MoveNext())
            {
                key = (string)keyList.Current;
                s = (IFunctionBody)SqlStatements[key];

                if (label == null || label.Trim().Length == 0)
                {
                    s.IsChanged(false);
                }
                else
                {
                    s.IsChanged(true);
                }
            }
        }

        /// <summary>
        /// Only the reference lists held by parameters are updated; the entry in Parameters itself
        /// is not removed here.
        /// </summary>
        public void RemoveParameter(string name)
        {
            UpdateExternalLists(name, null);
        }

        /// <summary>
        /// Walks every parameter and, where its References() contains the name, removes that key.
        /// If newName is given, it then adds newName mapped to the same parameter, so a rename from
        /// "A" to "B" swaps the key in place. Parameters with null or empty reference lists are
        /// skipped.
        /// </summary>
        private void UpdateExternalLists(string name, string newName)
        {
            if (Parameters.Count != 0)
            {
                IEnumerator keyList;

                keyList = Parameters.Keys.GetEnumerator();

                while (keyList.MoveNext())
                {
                    string key;
                    ParameterObject2 p;
                    key = (string)keyList.Current;
                    p = (ParameterObject2)Parameters[key];

                    if (((Db2SqlFormatter)p).References() == null)
                        continue;
                    if (((Db2SqlFormatter)p).References().Count == 0)
                        continue;
                    if (((Db2SqlFormatter)p).References().Contains(name))
                    {
                        ((Db2SqlFormatter)p).References().Remove(name);
                        if (newName != null)
                        {
                            ((Db2SqlFormatter)p).References().Add(newName, p);
                        }
                    }
                }
            }
        }

        public int DBVersionNumber
        {
            get
            {
                // Goes through the virtual MetaDataparser property, so a subclass that overrides
                // the parser also supplies the version.
                return MetaDataparser.DBVersionNumber;
            }
        }

        public virtual Enum OutPutTypeXML 
        {
            get
            {
                // A plain procedure reports no UDF output type; subclasses can override this.
                return UDFOutPutType.NONE;
            }
        }
        public virtual string OutPutType
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public int MaxGeneralNameLength
        {
            get
            {
                // Both length limits return the same static MaxNameLength of 128.
                return MaxNameLength;
            }
        }
        public int MaxProcNameLength
        {
            get
            {
                return MaxNameLength;
            }
        }

        /// <summary>
        /// Replaces the references to the given parameter in the SQL statements with the new name.
        /// </summary>
        public void RenameParameterReferences(ParameterObject2 parameter, string newName)
        {
            if (((Db2SqlFormatter)parameter).References() == null)
                return;
            if (((Db2SqlFormatter)parameter).References().Count == 0)
                return;
            if (SqlStatements.Count != 0)
            {
                string sChangedName = ((Db2SqlFormatter)parameter).ParameterName();
                IEnumerator keyList = ((Db2SqlFormatter)parameter).References().Keys.GetEnumerator();
                string key;
                while (keyList.MoveNext())
                {
                    key = (string)keyList.Current;
                    IFunctionBody s = (IFunctionBody)SqlStatements[key];
                    s.Text(s.Text().Replace(":" + sChangedName, ":" + newName));
                    s.Text();
                }
            }

        }

        public void RenameParameter(string oldName, string newName)
        {
            UpdateExternalLists(oldName, newName);
        }

        public string ToXmlString()
        {
            // ToXmlString and GetXml both pass true; in WriteProcedureXml this flag only turns on
            // indented formatting.
            return ComposeRawXml(true);
        }

        public string ToXmlWithOptions(bool appendHash)
        {
            return ComposeRawXml(appendHash);
        }
        
        public virtual string GetXml()
        {
            return ComposeRawXml(true);
        }

        /// <summary>
        /// Must run before XML or code generation, because both read the position lists and
        /// NumResultSets it produces.
        /// </summary>
        protected internal void BuildStatementLists()
        {
            IEnumerator keyList;
            string key;

            int pos;

            SortedList sTmp1;
            SortedList sTmp2;

            sTmp1 = new SortedList();
            sTmp2 = new SortedList();
            // Reset before counting, so repeated calls do not accumulate.
            _iNumResultSets = 0;

            keyList = Parameters.Keys.GetEnumerator();
            while (keyList.MoveNext())
            {
                key = (string)keyList.Current;
                ParameterObject2 dParam = (ParameterObject2)Parameters[key];
                // Positions are 1-based on the objects and become 0-based keys. Two items with the
                // same position make SortedList.Add throw, and because the lists are assigned only
                // after their loops finish, the previous lists stay in place when that happens.
                pos = ((Db2SqlFormatter)dParam).Position() - 1;
                sTmp2.Add(pos, dParam);
            }
            ColumnsByPosition = sTmp2;

            keyList = SqlStatements.Keys.GetEnumerator();
            while (keyList.MoveNext())
            {
                key = (string)keyList.Current;
                IFunctionBody sqlObject = (IFunctionBody)SqlStatements[key];
                pos = sqlObject.Position() - 1;
                // Statements are indexed before the text checks, so statements with null or blank
                // text still appear in the XML and in the generator input.
                sTmp1.Add(pos, sqlObject);
                string sql = sqlObject.Text();

                if (sql == null)
                    continue;

                sql = sql.Trim();
                if (sql.Length == 0)
                    continue;

                // The trimmed text is written back into the statement, so this method also
                // normalizes stored SQL.
                sqlObject.Text(sql);
                // Example: "select * from t" with a returning setting counts as one result set, a
                // SELECT whose return setting equals the localized SP_SQL_RETURN_NONE string does
                // not count, and an UPDATE never counts.
                if (sql.ToUpper().StartsWith("SELECT"))
                {
                    if (!sqlObject.ReturnSetting().Equals(CNLS.loadString("SP_SQL_RETURN_NONE")))
                    {
                        _iNumResultSets++;
                    }
                }
            }
            StatementsByPosition = sTmp1;
        }

        private string ComposeRawXml(bool appendHash)
        {
            // The writer targets an in-memory StringBuilder, which can still be read after
            // WriteProcedureXml closes the writer.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xw = new XmlTextWriter(sw);
            WriteProcedureXml(xw, appendHash);
            return sb.ToString();
        }

        private void WriteProcedureXml(System.Xml.XmlTextWriter xw, bool appendHash)
        {
            IEnumerator keyList;
            int key;
            // Rebuilding first makes the COLUMNS and SQL_STATEMENTS sections and RESULT_SETS
            // reflect the current lists.
            BuildStatementLists();
            if (appendHash)
            {
                xw.Formatting = Formatting.Indented;
            }
            WriteProcedureHeader(xw);
            xw.WriteStartElement("COLUMNS");
            // SortedList int keys come out in ascending order, so parameters and statements are
            // written in position order rather than name order.
            keyList = ColumnsByPosition.Keys.GetEnumerator();
            while (keyList.MoveNext())
            {
                key = (int)keyList.Current;
                ParameterObject2 prm = (ParameterObject2)ColumnsByPosition[key];
                ((Db2SqlFormatter)prm).WriteXml(xw);
            }
            xw.WriteEndElement();
            xw.WriteStartElement("SQL_STATEMENTS");

			keyList = StatementsByPosition.Keys.GetEnumerator();
			while (keyList.MoveNext())
			{
				key = (int) keyList.Current;
				IFunctionBody s = (IFunctionBody) StatementsByPosition[key];
				s.WriteXml(xw);
			}

			xw.WriteEndElement();
			// OS/390 designers get this object from the form in Initialize; for other platforms it
			// is written only if it was assigned through OS390SetUpObject.
			if (_oOS390_SetUp_Object != null)
			{
				_oOS390_SetUp_Object.WriteXml(xw, true);
			}
            xw.Close();
        }

		/// <summary>
		/// Writes SP_IDENTIFICATION with the names in model-identifier format, then SOURCE,
		/// RESULT_SETS, PARM_COUNT, fixed LANGUAGE and PARM_STYLE values, and SP_CODE_OPTIONS.
		/// RESULT_SETS relies on BuildStatementLists having run already.
		/// </summary>
		protected virtual void WriteProcedureHeader(System.Xml.XmlTextWriter xw)
		{
			xw.WriteStartElement("SP_IDENTIFICATION");

			xw.WriteElementString("PROCNAME", IdentifierFormatter.FormatModelIdentifier(SPName));
			xw.WriteElementString("PROCSCHEMA", IdentifierFormatter.FormatModelIdentifier(SchemaName));
			xw.WriteElementString("COMMENT", Comment);
			xw.WriteElementString("SPECIFICNAME", IdentifierFormatter.FormatModelIdentifier(SpecificName));
			xw.WriteEndElement();
			xw.WriteElementString("SOURCE", OutPutFileName);
			xw.WriteElementString("RESULT_SETS", NumResultSets.ToString());
			// Counts the Parameters list directly, not the rebuilt position list.
			xw.WriteElementString("PARM_COUNT", XmlConvert.ToString(Parameters.Count));
			xw.WriteElementString("LANGUAGE", "SQL");
			xw.WriteElementString("PARM_STYLE", "GNRLNULL");
			xw.WriteStartElement("SP_CODE_OPTIONS");
			xw.WriteStartElement("FRAGMENTED_CODE_OPTIONS");

			xw.WriteElementString("HEADER_FRAG_FILE", this.HeaderFragFile);
			xw.WriteElementString("VAR_DEL_FRAG_FILE", this.VariableDeclFragFile);
			xw.WriteElementString("EXCEPTION_FRAG_FILE", this.ExceptionHandlerFile);
			xw.WriteElementString("PRE_RETURN_FRAG_FILE", this.PreReturnFragFile);
			xw.WriteElementString("ERROR_TYPE", this.ErrorsType);

			xw.WriteEndElement();

			// When an options widget is attached, its XML goes inside SP_CODE_OPTIONS after the
			// fragment options, before the closing element below.
			if (OptionsWidget != null)
			{
				
				((BRAMETIAWidgetCore)OptionsWidget).WriteXML(xw);

			}

			xw.WriteEndElement();

			
		}
		public int NumResultSets
		{
			get
			{
				return _iNumResultSets;
			}
		}

		/// <summary>
		/// Virtual factories, so subclasses can return their own parameter types when parameters
		/// are loaded from XML or created from a label.
		/// </summary>
		public virtual ParameterObject2 CreateParameter(XmlNode xn)
		{
			return new ParameterObject2(xn);
		}

		public virtual ParameterObject2 CreateParameter(string label, string s)
		{
			return new ParameterObject2(label, s);
		}

		public virtual IFunctionBody CreateStatement(string name)
		{
			IFunctionBody p;
			p = new IFunctionBody();
			// The AS/400 flag is copied when the statement is created, so later platform changes
			// do not reach statements that already exist.
			p.forAS400 = AS400;
			// A null name leaves the statement's own default name in place; any other name is
			// formatted with FormatSqlName.
			if (name != null)
			{
				p.Name(IdentifierFormatter.FormatSqlName(name));
			}
			return p;
		}

		public virtual IFunctionBody CreateStatement(XmlNode xn)
		{
			IFunctionBody p;
			p = new IFunctionBody(xn);
			p.forAS400 = AS400;
			return p;
		}

		public string GetXmlContent()
		{
			// Despite the name, this returns the generated DDL text from GenerateSpCode, not the
			// XML description.
			return this.GenerateSpCode(false);
		}
		/// <summary>
		/// This method generates the DDL for the stored procedure or UDF, using rules that are 
		/// specific to the target database.
		/// </summary>
		/// <returns></returns>
		public virtual string GenerateSpCode(bool appendHash)
		{
			// Rebuilding first is required because InitializeCodeGen hands the position lists and
			// result-set count to the generator.
			BuildStatementLists();
			return GenerateFullCode();
		}

		internal void InitializeCodeGen()
		{
			// Passes the designer's current state by value at this moment, so changes made after
			// this call need another InitializeCodeGen before they reach the generated code.
			CodeGenManager.Configure(SPName, SpecificName, SchemaName, ColumnsByPosition, StatementsByPosition, Comment,
						ErrorsType, VariableDeclFragFile, ExceptionHandlerFile,
						HeaderFragFile, PreReturnFragFile, NumResultSets,
						OS390SetUpObject,DDLSCriptHeader,DDLSCriptTrailer,AS400);
		}

		/// <summary>
		/// Calls are made in this sequence: configure, separator, header, optional drop, body
		/// fragments, optional grants, footer. The strings these helpers return are not used here;
		/// the result is read from SPGeneratedCode afterwards.
		/// </summary>
		internal string GenerateFullCode()
		{
			InitializeCodeGen();
			CodeGenManager.WriteSeparatorOption();
			CodeGenManager.WriteHeader();
			if (GenerateDropStmnt)
			{
				GenerateMainCode(true);
			}
			ConcatenateFragments();
			if (GenerateGrantPermissionStmnt)
			{
				GenerateVersionSpecificCode(true);
			}
			CodeGenManager.WriteFooter();

			return CodeGenManager.SPGeneratedCode;
		}

		internal string GenerateMainCode(bool generate)
		{
			return CodeGenManager.GetDropScript(generate);
		}

		/// <summary>
		/// On OS/390 grants are always requested. On other platforms they are requested only when
		/// DBVersionNumber is exactly 8; for example, version 9 returns null without calling the
		/// generator.
		/// </summary>
		internal string GenerateVersionSpecificCode(bool generate)
		{
			if (!OS390)
			{
				if (DBVersionNumber != 8)
				{
					return null;
				}
			}
			return CodeGenManager.GetGrantStatements(generate);
		}

		internal string ConcatenateFragments()
		{
			// Starting from null is harmless because C# string concatenation treats null as empty,
			// so the result is never null; if every fragment is null it is "".
			string ret = null;
			ret += CodeGenManager.GetCreateStatement();
			ret += CodeGenManager.GetBeginBlock();
			ret += CodeGenManager.GetVariableDeclarations();
			ret += CodeGenManager.GetCursorDeclarations();
			ret += CodeGenManager.GetErrorHandlerScript();
			ret += CodeGenManager.GetResultSetComments();
			ret += CodeGenManager.GetResultAssignments();
			ret += CodeGenManager.GetEpilogue();
			ret += CodeGenManager.GetWlmRefreshScript();
			ret += CodeGenManager.GetCommentStatements();
			return ret;
		}

		/// <summary>
		/// This method will encapsulate the interaction with the filewriter. 
		/// Client dialogs are shielded from any knowledge of file access, and only
		/// require that the requested strings are returned to client.
		/// </summary>
		/// <param name="s"></param>

		protected string WriteOutputFile(string s)
		{
			MessageEventArgs oEvt;
			string sRetCodeDir;
			try
			{
				sRetCodeDir = IdentifierFormatter.WriteTextFile(OutPutFileName, s);
			}
			catch (Exception e)
			{
				oEvt = new MessageEventArgs(null);
				oEvt.Message((object)(FileIOErrorMessage + "\r\n" + e.Message));
				oEvt.Caption(CNLS.loadString("ERR_BAD_FILE_WRITE"));
				this.RaiseErrorEvent(this, oEvt);
				return null;
			}
			return sRetCodeDir;
		}

		/// <summary>
		/// Gets a message describing a generic file I/O error.
		/// </summary>
		protected virtual string FileIOErrorMessage
		{
			get
			{
				return CNLS.loadString("ERR_SP_CODE_WRITE_FILE");
			}
		}
		/// <summary>
		/// Returns the grid data; the base implementation returns null.
		/// </summary>
		/// <returns>sorted list containing the grid data</returns>
		public virtual System.Collections.SortedList RetrieveGridData()
		{
			return null;
		}

		/// <summary>
		/// This method takes the client generated OnError event and forwards it 
		/// along to the next level up in the toolkit hierarchy.
		/// </summary>
		/// <param name="sender">The widget or class that generates the error.</param>
		/// <param name="evt">A standard error event</param>
		protected virtual ActionResult RaiseErrorEvent(System.Object sender, MessageEventArgs evt)
		{
			// With no subscribers the error is silently dropped; the method returns null in every
			// case.
			if (OnErrorEvent != null)
				OnErrorEvent(sender, evt);
			return null;
		}

		protected virtual ActionResult HandleCodeGenError(Object sender, MessageEventArgs evt)
		{
			RaiseErrorEvent(sender, evt);
			return null;
		}
		/// <summary>
		/// Loads the OS/390 build options from the given procedure document.
		/// </summary>
		/// <param name="doc">XML document</param>
		internal void LoadOs390Options(System.Xml.XmlDocument doc)
		{
            XmlNode OS390GUISetUpXML = doc.SelectSingleNode("SP/SP_CODE_OPTIONS/OS390OPTIONS");
            if (OS390GUISetUpXML == null) return;

                _oOS390_SetUp_Object.BindOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "BIND_OPTIONS"));
                _oOS390_SetUp_Object.BuildOwner(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "BUILD_OWNER"));
                _oOS390_SetUp_Object.CollectionId(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "COLLECTION_ID"));
                _oOS390_SetUp_Object.CompileOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "COMPILE_OPTIONS"));
                _oOS390_SetUp_Object.ExternalName(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "EXTERNAL_NAME"));
                _oOS390_SetUp_Object.Security(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "EXTERNAL_SECURITY"));
                _oOS390_SetUp_Object.LinkOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "LINK_OPTIONS"));
                _oOS390_SetUp_Object.PrecompileOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "PRECOMPILE_OPTIONS"));
                _oOS390_SetUp_Object.PrelinkOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "PRELINK_OPTIONS"));
                _oOS390_SetUp_Object.RunOptions(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "RUNTIMEOPTIONS"));
                _oOS390_SetUp_Object.BuildUtility(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "SELECTED_BUILT_UTILITY"));
                // bool.Parse accepts only "true" or "false" in any letter case; any other flag
                // value throws FormatException and stops the load, leaving WLM_ENVIRONMENT unset.
                _oOS390_SetUp_Object.StayResident(bool.Parse(IdentifierFormatter.FlagNodeValue( OS390GUISetUpXML, "STAY_RESIDENT")));
                _oOS390_SetUp_Object.WlmEnvironment(IdentifierFormatter.NodeValue( OS390GUISetUpXML, "WLM_ENVIRONMENT"));      

		}
	}
}
