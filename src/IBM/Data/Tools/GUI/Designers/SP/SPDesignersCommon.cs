/*
 * Designs an SQL user-defined function: it holds the return kind (scalar or table), its returned
 * columns and its statement body, and it turns them into XML and SQL script text. CreateStatement
 * stores the body in Parameters2. getIBMObjectsFromModel and RaiseErrorEvent read that body, so
 * one of the CreateStatement overloads must run before either is called. ApplyStatementFlag sets
 * the body's changed flag, and getIBMObjectsFromModel rebuilds its cached column list only while
 * that flag is set. GenerateSpCode and WriteProcedureHeader both read the returned columns in
 * position order through GetUdfReturnedColumns.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcmui.eventargs;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.GUI.Designers.CmdConsoleDesign;
#region SP Codegen Designers
namespace IBM.Data.Tools.GUI.Designers.SP
{
    [Guid("E6725B84-D23B-47d4-8183-0DE088F3ECD6")]
    public class UdfDesigner : StoredProcedureDesigner
    {
        #region class static attributes
        public static string DefaultNamePrefix = "FUNC";
        public static string As400NamePrefix = "FUNC_";
        /// <summary>
        /// Static, so every UdfDesigner instance shares this counter; getUniqueDefaultName raises
        /// it and ExitNesting lowers it.
        /// </summary>
        private static int m_selected = 0;
        #endregion

        #region class data structures
        private SortedList m_UDFReturnedColumsList;
        /// <summary>
        /// Cache that getIBMObjectsFromModel returns while the body reports no change; it is
        /// cleared and refilled in place, so callers holding the list see it update.
        /// </summary>
        private SortedList m_UDFReturnedColumsListCopy;
        private int m_intNumColumns;
        public FunctionBody Parameters2;
        #endregion

        #region class attributes
        /// <summary>
        /// Starts as SCALAR, so the NumColumns assignment in InitUDF is clamped to 1 even before
        /// OutPutType is set.
        /// </summary>
        private Enum m_iOutPutType = UDFOutPutType.SCALAR;
        #endregion class attributes

        #region class constructors

        public UdfDesigner(string SrcFileName, string ConnectionName, string objSchemaName)
            : base(SrcFileName, ConnectionName, objSchemaName)
        {
            InitUDF();
        }

        public UdfDesigner(string SrcFileName, string ConnectionName, string objSchemaName, string OutPutFileName)
            : base(SrcFileName, ConnectionName, objSchemaName, OutPutFileName)
        {
            InitUDF();
        }

        public UdfDesigner(string SrcFileName, string ConnectionName, string objSchemaName,
            string OutPutFileName, string FileMapXmlDoc)
            : base(SrcFileName, ConnectionName, objSchemaName, OutPutFileName, FileMapXmlDoc)
        {
            InitUDF();
        }

        #endregion class constructors

        public override void ExitNesting()
        {
            // Undoes one getUniqueDefaultName increment, so the next generated name reuses that
            // number.
            m_selected--;
        }

        private void InitUDF()
        {
            this.NumColumns = 1;
            #region Set Default Variables
            OutPutType = CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE");
            #endregion

            m_UDFReturnedColumsList = new SortedList();
            m_UDFReturnedColumsListCopy = new SortedList();
        }

        public override ParameterObject2 CreateParameter(string objName, string objSchemaName)
        {
            return new ColumnDefinition(objName, objSchemaName);
        }

        public override ParameterObject2 CreateParameter(XmlNode udfNode)
        {
            return new ColumnDefinition(udfNode);
        }

        public override IFunctionBody CreateStatement(string objSchemaName)
        {
            FunctionBody body = new FunctionBody();
            if (objSchemaName != null)
            {
                ((IFunctionBody)body).Name(objSchemaName);
            }

            // Keeping the body in Parameters2 is what lets getIBMObjectsFromModel and
            // RaiseErrorEvent reach it later.
            Parameters2 = body;
            ((IFunctionBody)body).forAS400 = AS400;
            ((IFunctionBody)body).forOS390 = OS390;
            return body;
        }

        public override IFunctionBody CreateStatement(XmlNode udf_node)
        {
            // The platform flags are copied at the moment the body is created; changing AS400 or
            // OS390 afterwards does not update this body.
            Parameters2 = new FunctionBody(udf_node);
            ((IFunctionBody)Parameters2).forAS400 = AS400;
            ((IFunctionBody)Parameters2).forOS390 = OS390;
            return Parameters2;
        }

        #region UDF Returned Columns Properties
        public override SortedList UDFReturnedColumsList
        {
            get
            {
                return m_UDFReturnedColumsList;
            }
            set
            {
                m_UDFReturnedColumsList = value;
            }
        }
        #endregion

        #region Number of Columns in the scalar or table types.
        public override int NumColumns
        {
            get
            {
                return m_intNumColumns;
            }
            set
            {
                // For a scalar function, any requested count becomes 1; for example, setting 5
                // stores 1 unless the type is TABLE.
                if (OutPutTypeXML.Equals(UDFOutPutType.SCALAR))
                {
                    value = 1;
                }

                m_intNumColumns = value;
            }
        }
        #endregion

        #region Output Type property
        public override Enum OutPutTypeXML
        {
            get
            {
                return m_iOutPutType;
            }
        }

        public override string OutPutType
        {
            get
            {
                if (m_iOutPutType.Equals(UDFOutPutType.SCALAR))
                {
                    return CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE");
                }

                return CNLS.loadString("WIS_UDF_OUT_TABLE_TYPE");
            }

            set
            {
                // Compares against the localized scalar text, so value must not be null; any other
                // string, including unknown text, selects TABLE.
                if (value.Equals(CNLS.loadString("WIS_UDF_OUT_SCALAR_TYPE")))
                {
                    m_iOutPutType = UDFOutPutType.SCALAR;
                    return;
                }

                m_iOutPutType = UDFOutPutType.TABLE;
            }
        }
        #endregion

        protected override ActionResult RaiseErrorEvent(object sender, MessageEventArgs evnt)
        {
            // A scalar function whose body kind is NO_MODIFICATION gets a copy of
            // ActionResult.Unknown and the event is not forwarded; every other case goes to the
            // base handler and returns null.
            if (OutPutTypeXML.Equals(UDFOutPutType.SCALAR) &&
                ((IFunctionBody)Parameters2).Kind().Equals(IFunctionBody.ParameterKind.NO_MODIFICATION))
            {
                return ActionResult.Copy(ActionResult.Unknown);
            }

            base.RaiseErrorEvent(sender, evnt);
            return null;
        }

        public override SortedList getIBMObjectsFromModel()
        {
            SortedList result;
            bool b = false;
            IFunctionBody body;

            // Unchanged body: return the previously built list without asking the body again.
            if (!((IFunctionBody)Parameters2).IsChanged())
            {
                return m_UDFReturnedColumsListCopy;
            }

            result = null;
            m_UDFReturnedColumsListCopy.Clear();
            body = Parameters2;
            // b comes back from the body; when it is false, each column built below is marked
            // incomplete.
            result = body.ReturnedColumns(OutPutTypeXML.Equals(UDFOutPutType.SCALAR), (ConnectionPlatform)MetaDataParserInstance, ref b, OS390, AS400);
            // The changed flag is reset before the result is checked, so a null result still
            // leaves the cache empty until the body changes again.
            body.IsChanged(false);

            if (result == null)
            {
                return m_UDFReturnedColumsListCopy;
            }

            // result is read by integer key, so its keys must be 0 to Count-1; each entry is
            // itself a list holding the name at 0, the type descriptor at 1 and, when present,
            // length at 2 and scale at 3.
            for (int item_num = 0; item_num < result.Count; item_num++)
            {
                #region Collect the returned data items
                SortedList obj = (SortedList)result[item_num];
                ParameterObject2 colObj = CreateParameter((string)obj[0], null);
                ((ColumnEntry)colObj).dataTypeDescriptor = obj[1] as ActionResult;
                if (obj.Count > 2)
                {
                    colObj.Length = (int)obj[2];
                    colObj.Scale = (int)obj[3];
                    // Precision copies Length only for types that have a scale, and is 0 for all
                    // others.
                    colObj.Precision = VSColumnTypes.HasScale(colObj.DataType) ? colObj.Length : 0;
                }
                #endregion

                if (!b)
                {
                    colObj.Incomplete(true);
                }

                ((Db2SqlFormatter)colObj).Position(item_num + 1);
                m_UDFReturnedColumsListCopy.Add(item_num, colObj);
            }

            return m_UDFReturnedColumsListCopy;
        }

        #region Get Default SP Name
        /// <summary>
        /// Get the Default Object Name
        /// </summary>
        /// <returns></returns>
        public override string getUniqueDefaultName()
        {
            string retValue;
            string prefix;

            // Increment before use, so the first name is FUNC1, or FUNC_1 when AS400 is set.
            m_selected++;
            prefix = DefaultNamePrefix;
            if (AS400)
            {
                prefix = As400NamePrefix;
            }

            retValue = string.Concat(prefix, m_selected);
            return retValue.ToUpper();
        }
        #endregion

        #region XMLWrite
        /// <summary>
        /// Persist the content of the UDF
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteProcedureHeader(XmlTextWriter writer)
        {
            writer.WriteElementString("FUNCSCHEMA", IdentifierFormatter.FormatModelIdentifier(SchemaName));
            writer.WriteElementString("FUNCNAME", IdentifierFormatter.FormatModelIdentifier(SPName));
            // RESULT_COLS comes from NumColumns, which is always 1 for a scalar function.
            writer.WriteElementString("RESULT_COLS", NumColumns.ToString());
            writer.WriteElementString("COMMENT", Comment);
            writer.WriteElementString("SPECIFICNAME", IdentifierFormatter.FormatModelIdentifier(SpecificName));
            writer.WriteElementString("DEFINER", "DB2ADMIN");
            writer.WriteElementString("ORIGIN", "DB2ADMIN");
            writer.WriteElementString("TYPE", OutPutTypeXML.ToString());

            #region Persist the return columns to its own XMLTag
            // The return columns are nested here, between TYPE and FENCED, so readers of this XML
            // find them at that point in the sequence.
            ReturnedColumnsListPersist(writer);
            #endregion

            writer.WriteElementString("FENCED", "");
            writer.WriteElementString("NULLCALL", "");
            writer.WriteElementString("CONTAINS_SQL", "R");
            writer.WriteElementString("LANGUAGE", "SQL");
            writer.WriteElementString("PARM_STYLE", "");
            writer.WriteElementString("SOURCE", OutPutFileName);
            writer.WriteElementString("PARM_COUNT", XmlConvert.ToString(Parameters.Count));
            writer.WriteElementString("HEADER_FRAG_FILE", HeaderFragFile);
            writer.WriteElementString("VAR_DEL_FRAG_FILE", VariableDeclFragFile);
            writer.WriteElementString("EXCEPTION_FRAG_FILE", ExceptionHandlerFile);
            writer.WriteElementString("PRE_RETURN_FRAG_FILE", PreReturnFragFile);
            writer.WriteElementString("SQL_DDL_SCRIPT_HEADER", DDLSCriptHeader);
            writer.WriteElementString("SQL_DDL_SCRIPT_TRAILER", DDLSCriptTrailer);

            // Check for grant and drop flags
            writer.WriteElementString("GENERATE_GRANT", XmlConvert.ToString(GenerateGrantPermissionStmnt));
            writer.WriteElementString("GENERATE_DROP", XmlConvert.ToString(GenerateDropStmnt));
        }

        public override SortedList GetUdfReturnedColumns()
        {
            SortedList sortedList = new SortedList();
            // Each key in UDFReturnedColumsList must be a string, or the foreach cast throws.
            foreach (string key in UDFReturnedColumsList.Keys)
            {
                ParameterObject2 retCol = (ParameterObject2)UDFReturnedColumsList[key];
                // Re-keys each column by its position minus one; two columns with the same
                // position make SortedList.Add throw ArgumentException.
                sortedList.Add(((Db2SqlFormatter)retCol).Position() - 1, retCol);
            }

            return sortedList;
        }

        /// <summary>
        /// Write the returned columns, in position order, to the XML writer
        /// </summary>
        /// <param name="writer"></param>
        private void ReturnedColumnsListPersist(XmlTextWriter writer)
        {
            SortedList sortedList;
            ParameterObject2 retCol;

            writer.WriteStartElement("RETURN_DATATYPES");
            sortedList = GetUdfReturnedColumns();
            // Indexing by item_num assumes positions run from 1 without gaps, so the keys are
            // exactly 0 to Count-1.
            for (int item_num = 0; item_num < sortedList.Count; item_num++)
            {
                retCol = (ParameterObject2)sortedList[item_num];
                ((Db2SqlFormatter)retCol).WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion

        public override string GenerateSpCode(bool writeToFile)
        {
            string strFunctionBody;
            UdfCodeGenerator StgUDFGen;

            // Builds the column and statement lists that Configure reads, so it must run first.
            BuildStatementLists();
            StgUDFGen = new UdfCodeGenerator();
            // Lets the generator create ColumnDefinition objects through this designer's
            // CreateParameter.
            StgUDFGen.ObjectFactory += new VSSPCodeGenManager.ObjectFactoryDelegate(CreateParameter);
            StgUDFGen.Configure(SPName, SpecificName,
                SchemaName, ColumnsByPosition, StatementsByPosition,
                Comment, ErrorsType, VariableDeclFragFile, ExceptionHandlerFile,
                HeaderFragFile, PreReturnFragFile, NumResultSets, OS390SetUpObject,
                DDLSCriptHeader, DDLSCriptTrailer, AS400);
            // The generator calls below append text in order, so their order is the order of the
            // generated script.
            StgUDFGen.WriteSeparatorOption();
            ((VSSPCodeGenManager)StgUDFGen).WriteHeader();

            if (GenerateDropStmnt)
            {
                #region Drop the object generated before in this script/session
                StgUDFGen.GetDropScript(true);
                #endregion
            }

            // On AS400 one call writes the create statement together with the returned columns; on
            // other platforms the create statement and the RETURNS clause are written separately.
            if (AS400)
            {
                StgUDFGen.WriteCreateStatement(GetUdfReturnedColumns(), m_iOutPutType);
            }
            else
            {
                StgUDFGen.GetCreateStatement();
                StgUDFGen.WriteReturnsClause(GetUdfReturnedColumns(), m_iOutPutType);
            }

            StgUDFGen.GetSpecificClause();
            StgUDFGen.GetCommentHeader();
            StgUDFGen.GetBeginBlock();
            StgUDFGen.GetVariableDeclarations();
            StgUDFGen.GetResultSetComments();
            StgUDFGen.GetEpilogue();
            StgUDFGen.GetCommentStatements();

            // Grant statements are emitted only when GenerateGrantPermissionStmnt is set and the
            // target is OS390 or DBVersionNumber is 8.
            if ((OS390 || DBVersionNumber == 8) && GenerateGrantPermissionStmnt)
            {
                StgUDFGen.GetGrantStatements(true);
            }

            ((VSSPCodeGenManager)StgUDFGen).WriteFooter();
            strFunctionBody = StgUDFGen.SPGeneratedCode;

            // Without writeToFile the script text is returned; otherwise the result of
            // WriteOutputFile is returned.
            if (!writeToFile)
            {
                return strFunctionBody;
            }

            return WriteOutputFile(strFunctionBody);
        }

        protected override string FileIOErrorMessage
        {
            get
            {
                return CNLS.loadString("ERR_UDF_CODE_WRITE_FILE");
            }
        }

        public override bool OS390
        {
            get
            {
                return OS390Enabled;
            }
            set
            {
                OS390Enabled = value;
                // Setting OS390 on clears AS400, so those two flags are never on together; setting
                // it off leaves the other flags and the body platform as they are.
                if (value)
                {
                    AS400Enabled = false;
                    FunctionBody.Platform(DbPlatformName.ZOS);
                }
            }
        }

        public override bool LUW
        {
            get
            {
                return LuwEnabled;
            }
            set
            {
                LuwEnabled = value;
                // Unlike OS390 and AS400, turning LUW on leaves the other platform flags
                // unchanged.
                if (value)
                {
                    FunctionBody.Platform(DbPlatformName.LUW);
                }
            }
        }

        public override bool AS400
        {
            get
            {
                return AS400Enabled;
            }
            set
            {
                AS400Enabled = value;
                if (value)
                {
                    OS390Enabled = false;
                    FunctionBody.Platform(DbPlatformName.ISERIES);
                }
            }
        }

        public override bool IDS
        {
            get
            {
                return IdsEnabled;
            }
            set
            {
                IdsEnabled = value;
                // Turning IDS on clears the AS400, OS390 and LUW flags but, unlike the other
                // setters, does not call FunctionBody.Platform.
                if (value)
                {
                    AS400Enabled = false;
                    OS390Enabled = false;
                    LuwEnabled = false;
                }
            }
        }

        protected override void ApplyStatementFlag(string strSPCode, IFunctionBody IBMObject)
        {
            // A null body is ignored and keeps whatever changed state it had.
            if (IBMObject == null)
            {
                return;
            }

            // Empty or whitespace-only code marks the body unchanged; any other text marks it
            // changed, so the next getIBMObjectsFromModel call rebuilds the column list.
            if (strSPCode == null || strSPCode.Trim().Length == 0)
            {
                IBMObject.IsChanged(false);
                return;
            }

            IBMObject.IsChanged(true);
        }
    }
}
#endregion
