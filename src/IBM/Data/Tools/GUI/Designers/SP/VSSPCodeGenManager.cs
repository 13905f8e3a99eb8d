/*
 * Builds the text of a DB2 SQL stored procedure script from a parameter list, a cursor list,
 * remarks, an error-handling choice, optional Os390SetUp options and optional imported text files.
 * Configure must run first: it clears the error-code fragments, generates them for the chosen
 * handler, binds cursors to the parameters, builds the CREATE signature and reads the files. The
 * caller then calls the Get and Write methods in script order. Each of them routes its output
 * through Append, which returns the fragment and also adds it to the shared GeneratedCode buffer,
 * so SPGeneratedCode holds the whole script in call order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.db2vcmui.nongui;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.GUI.Designers.SP
{
    /// <summary>
    /// Gives the class a fixed COM identifier through GuidAttribute.
    /// </summary>
    [GuidAttribute("937AF596-06D1-4aaf-9F84-08686CCE281A")]
    public class VSSPCodeGenManager
    {
        /// <summary>
        /// Starts with an empty buffer and no error-handling fragments, the same state resetState
        /// restores; names, lists, file names and texts stay null until Configure or SetFileNames
        /// sets them.
        /// </summary>
        public VSSPCodeGenManager()
        {
            GeneratedCode = "";
            ParameterComments = null;
            _numberResultSets = 0;
            _stErrCodeLogic = null;
            _stErrCodeDeclares = null;
            _stParameterList = null;
            _stApplicationLogic = null;
        }
        /// <summary>
        /// Creates the parameter object for an error-code OUT parameter. The error-handler builders
        /// cast the result to both ColumnEntry and Db2SqlFormatter, so the factory must return an
        /// object of both kinds. While ObjectFactory is null, setSqlCodeDeclarations and
        /// setDbCodeDeclarations return at once and add no error-code parameters or declarations.
        /// </summary>
        public delegate ParameterObject2 ObjectFactoryDelegate( string paramName, string sqlType );
        public ObjectFactoryDelegate ObjectFactory;
        public string StatementSeparator
        {
            get
            {
                // If DesignerSettingsLoader.GetStatementTerminator gives no separator, "@" is used. Every statement
                // break in the script goes through this property.
                string parm;
                if (DesignerSettingsLoader.GetStatementTerminator(out parm))
                    return parm;
                else
                    return "@";
            }
        }
        /// <summary>
        /// Reconfigures and also loads the header and footer files, by forwarding with setFileNames
        /// true.
        /// </summary>
        public virtual void Configure( 
            string procedureName, 
            string specificName,
            string schemaName,
            SortedList parameterList,
            SortedList cursorsList,
            string remarks,
            string errorHandling,
            string bodyFileName,
            string epilogueFileName,
            string parameterFileName,
            string commentFileName,
            int numberResultSets,
            Os390SetUp options,
            string headerFileName,
            string footerFileName,
            bool useSpecificName )
        {
          Configure( 
            procedureName, 
            specificName,
            schemaName,
            parameterList,
            cursorsList,
            remarks,
            errorHandling,
            bodyFileName,
            epilogueFileName,
            parameterFileName,
            commentFileName,
            numberResultSets,
            options,
            headerFileName,
            footerFileName,
            true, 
            useSpecificName );
        }
        /// <summary>
        /// Reconfigures without touching header or footer: it forwards nulls with setFileNames
        /// false. HeaderFileName, HeaderText, FooterFileName and FooterText therefore keep whatever
        /// an earlier call set, because resetState does not clear them.
        /// </summary>
        public virtual void Configure( 
            string procedureName, 
            string specificName,
            string schemaName,
            SortedList parameterList,
            SortedList cursorsList,
            string remarks,
            string errorHandling,
            string bodyFileName,
            string epilogueFileName,
            string parameterFileName,
            string commentFileName,
            int numberResultSets,
            Os390SetUp options,
            bool useSpecificName )
        {
          Configure( 
            procedureName, 
            specificName,
            schemaName,
            parameterList,
            cursorsList,
            remarks,
            errorHandling,
            bodyFileName,
            epilogueFileName,
            parameterFileName,
            commentFileName,
            numberResultSets,
            options,
            (string)null, 
            (string)null, 
            false,
            useSpecificName );
        }
        /// <summary>
        /// The steps run in a fixed order. resetState clears the error-code fragments, codeGen
        /// fills them for the chosen handler, and only then does headerCREATE_PROC read
        /// _stParameterList, so the SQLSTATE_OUT or SQLCODE_OUT parameters end up in the signature.
        /// The choice StoredProcedureDesigner.SqlExceptionHeading, and any value codeGen does not
        /// match, leave the fragments null.
        /// </summary>
        private void Configure( 
            string procedureName, 
            string specificName,
            string schemaName,
            SortedList parameterList,
            SortedList cursorsList,
            string remarks,
            string errorHandling,
            string bodyFileName,
            string epilogueFileName,
            string parameterFileName,
            string commentFileName,
            int numberResultSets,
            Os390SetUp options,
            string headerFileName,
            string footerFileName,
            bool setFileNames,
            bool useSpecificName )
        {
            resetState();
            ProcedureOptions   = options;
            Parameters         = parameterList;
            Cursors            = cursorsList;
            _numberResultSets  = numberResultSets;
            SchemaName         = schemaName;
            ProcedureName      = procedureName;
            SpecificName       = specificName;
            UseSpecificName    = useSpecificName;
            if ( !errorHandling.Equals( StoredProcedureDesigner.SqlExceptionHeading ) )
            {
                codeGen( errorHandling );
            }
            // The SortedList int indexer looks up by key, not by position, so cursorsList and
            // parameterList must be keyed by 0 through Count-1. Each cursor is unbound first, and
            // only cursors with non-blank text are bound again to the current parameters and
            // procedure name.
            for ( int i = 0; i < cursorsList.Count; i++ )
            {
                IFunctionBody cursor = (IFunctionBody)cursorsList[i];
                cursor.Unbind();
                string cursorText = cursor.Text();
                if ( cursorText != null && cursorText.Trim() != "" )
                {
                    cursor.BindParameters( Parameters, ProcedureName );
                    cursor.IsChanged();
                }
            }
            // Built once here; later changes to Parameters do not reach GetCreateStatement until
            // Configure runs again.
            ProcedureSignature = headerCREATE_PROC();
            Remarks            = remarks;
            ParameterFileName  = parameterFileName;
            CommentFileName    = commentFileName;
            EpilogueFileName   = epilogueFileName;
            BodyFileName       = bodyFileName;
            // Each file is read once per Configure and the Get methods write the cached text; a
            // null text makes them skip that file.
            BodyText           = IdentifierFormatter.ReadTextFile( bodyFileName );
            EpilogueText       = IdentifierFormatter.ReadTextFile( epilogueFileName );
            ParameterText      = IdentifierFormatter.ReadTextFile( parameterFileName );
            CommentText        = IdentifierFormatter.ReadTextFile( commentFileName );
            if ( !setFileNames ) { return; }
            SetFileNames( headerFileName, footerFileName );
        }
        /// <summary>
        /// Clears only the buffer and the per-run error-code fragments; names, lists and file texts
        /// are overwritten by Configure instead.
        /// </summary>
        private void resetState()
        {
            GeneratedCode = "";
            ParameterComments = null;
            _numberResultSets = 0;
            _stErrCodeLogic = null;
            _stErrCodeDeclares = null;
            _stParameterList = null;
            _stApplicationLogic = null;
        }
        /// <summary>
        /// Stores both names and reads their contents, which WriteHeader and WriteFooter later
        /// write.
        /// </summary>
        public void SetFileNames( string headerFileName, string footerFileName )
        {
            HeaderFileName = headerFileName;
            FooterFileName = footerFileName;
            HeaderText = IdentifierFormatter.ReadTextFile( headerFileName );
            FooterText = IdentifierFormatter.ReadTextFile( footerFileName );
        }
        /// <summary>
        /// Adds an SQLSTATE_OUT OUT parameter of the SQL state type with length 5 and default
        /// '00000'. It then records four fragments: its signature line ending in a comma for the
        /// parameter list, a DECLARE SQLSTATE local for GetVariableDeclarations, an exit handler
        /// copying SQLSTATE into the parameter, and a SET line for GetResultAssignments. The
        /// handler fragment is replaced, while the other three are appended to.
        /// </summary>
        private void setSqlCodeDeclarations()
        {
            if (ObjectFactory == null) {return;}
            ParameterObject2 sqlIf = ObjectFactory(codeErrorSqlCode, null);
            ((ColumnEntry)sqlIf).SetDataTypeDescriptor( ActionResult.SqlStateType );
            ((ColumnEntry)sqlIf).SetLength( 5 );
            ((ColumnEntry)sqlIf).SetDefaultValue( "'00000'" );
            ((Db2SqlFormatter)sqlIf).ParameterMode( "OUT" );
            _stParameterList = _stParameterList + "\r\n\t\t" + ((Db2SqlFormatter)sqlIf).SignatureDeclaration() + ",";
            _stErrCodeDeclares = _stErrCodeDeclares + "\r\nDECLARE SQLSTATE " + ((Db2SqlFormatter)sqlIf).DataTypeText(true, true) + ";";
            _stErrCodeLogic = "\r\nDECLARE EXIT HANDLER FOR SQLEXCEPTION\r\n\t\tSET " + codeErrorSqlCode + " = SQLSTATE;";
            _stApplicationLogic = _stApplicationLogic + "\r\nSET " + codeErrorSqlCode + " = SQLSTATE;";
        }
        /// <summary>
        /// Same pattern as setSqlCodeDeclarations, for SQLCODE_OUT and SQLCODE, without a length or
        /// default value.
        /// </summary>
        private void setDbCodeDeclarations()
        {
            if (ObjectFactory == null) {return;}
            ParameterObject2 dbSqlCodeIf = ObjectFactory( codeErrorDBCode, null );
            ((ColumnEntry)dbSqlCodeIf).SetDataTypeDescriptor( ActionResult.SqlCodeType );
            ((Db2SqlFormatter)dbSqlCodeIf).ParameterMode( "OUT" );
            _stParameterList = _stParameterList + "\r\n\t\t" + ((Db2SqlFormatter)dbSqlCodeIf).SignatureDeclaration() + ",";
            _stErrCodeDeclares = _stErrCodeDeclares + "\r\nDECLARE SQLCODE " + ((Db2SqlFormatter)dbSqlCodeIf).DataTypeText( true, true ) + ";";
            _stErrCodeLogic = "\r\nDECLARE EXIT HANDLER FOR SQLEXCEPTION\r\n\tSET " + codeErrorDBCode + " = SQLCODE;";
            _stApplicationLogic = _stApplicationLogic + "\r\nSET " + codeErrorDBCode + " = SQLCODE;";
        }
        /// <summary>
        /// Used for the combined choice. Both declaration sets are added, so the signature gets
        /// both OUT parameters. The single-value handler left by setDbCodeDeclarations is then
        /// replaced by one that selects SQLSTATE and SQLCODE together from SYSIBM.SYSDUMMY1 into
        /// the two parameters.
        /// </summary>
        private void setDbCodeDefaultHandler()
        {
            setSqlCodeDeclarations();
            setDbCodeDeclarations();
            _stErrCodeLogic       = 
                " DECLARE EXIT HANDLER FOR SQLEXCEPTION\r\n" + 
                "\tSELECT SQLSTATE, SQLCODE INTO " + codeErrorSqlCode + ", " + codeErrorDBCode + "\r\n" + 
                "\t\tFROM SYSIBM.SYSDUMMY1;";
        }
        /// <summary>
        /// SqlStateErrorMessage gives both codes, SqlStateHeading only SQLSTATE, and SqlCodeHeading
        /// only SQLCODE; any other value adds nothing.
        /// </summary>
        private void codeGen( string aHandlerType )
        {
            if ( aHandlerType.Equals( StoredProcedureDesigner.SqlStateErrorMessage ) )
            {
                setDbCodeDefaultHandler();
            }
            else if ( aHandlerType.Equals( StoredProcedureDesigner.SqlStateHeading ) )
            {
                setSqlCodeDeclarations();
            }
            else if ( aHandlerType.Equals( StoredProcedureDesigner.SqlCodeHeading ) )
            {
                setDbCodeDeclarations();
            }
        }

        /// <summary>
        /// Fallback remark text, loaded from localized resources, that GetCommentHeader uses when
        /// Remarks is blank.
        /// </summary>
        protected virtual string DefaultCodeGenHeaderComment {
            get { return CNLS.loadString( "CODE_GEN_DEFAULT_SPPROC_COMMENT" ); }
        }
        /// <summary>
        /// Returns the formatted schema with a trailing dot, or null for a blank schema. String
        /// concatenation turns that null into nothing, so names come out unqualified.
        /// </summary>
        protected virtual string SchemaTokenName {
            get {
                if (null != SchemaName  &&
                      SchemaName.Trim().Length > 0 ) {
                    return IdentifierFormatter.FormatSchemaName( SchemaName ) + ".";
                }
                else {
                    return null;
                }
            }
        }
        /// <summary>
        /// Hook for subclasses that declare signature parameters differently; the error-code lines
        /// in _stParameterList do not pass through it.
        /// </summary>
        protected virtual string FormatObject( ParameterObject2 parm ) {
            return ((Db2SqlFormatter)parm).SignatureDeclaration();
        }
        /// <summary>
        /// Each parameter becomes a CRLF, two tabs, its declaration and a comma. The error-code
        /// lines, which also end in commas, are added after them, and the last character is
        /// dropped. Example: two parameters and no error handling give two lines, and the comma
        /// after the second is removed; with no parameters and no error codes the list is empty,
        /// giving the CodeGenCreateTokenID keyword, the schema token, the name and empty
        /// parentheses. Non-blank parameter comments are gathered into ParameterComments as name,
        /// colon, comment and a blank line.
        /// </summary>
        private string headerCREATE_PROC()
        {
            string parmLIST, spGenCode;
            parmLIST = "";
            SortedList listPrms = Parameters;
            string procName = ProcedureName;
            spGenCode = "";
            for ( int i = 0; i < listPrms.Count; i++ )
            {
                ParameterObject2 tmpParam = (ParameterObject2)listPrms[i];
                parmLIST = parmLIST + "\r\n\t\t" + FormatObject( tmpParam );
                parmLIST = parmLIST + ",";
                if ( ((Db2SqlFormatter)tmpParam).ParameterComment() != null &&
                    ((Db2SqlFormatter)tmpParam).ParameterComment().Trim() != "" )
                {
                    ParameterComments = ParameterComments + ((Db2SqlFormatter)tmpParam).ParameterName() + ": \r\n" +
                        ((Db2SqlFormatter)tmpParam).ParameterComment() + "\r\n\r\n";
                }
            }
            parmLIST += _stParameterList;
            if ( parmLIST.Length > 1 )
            {
                parmLIST = parmLIST.Substring( 0, parmLIST.Length - 1 );
            }
            spGenCode = spGenCode + CodeGenCreateTokenID + " " + SchemaTokenName +
                IdentifierFormatter.FormatSqlName( procName ) + "(" + parmLIST + ")";
            return spGenCode;
        }
        /// <summary>
        /// Object keyword used in CREATE, COMMENT ON, GRANT and DROP; subclasses can override it to
        /// emit a different keyword.
        /// </summary>
        protected virtual string CodeGenCreateTokenID {
            get {
                return "PROCEDURE"; }
        }
        /// <summary>
        /// Localized text written after -- above the GRANT line.
        /// </summary>
        protected virtual string GrantPermComment
        {
            get
            {
                return CNLS.loadString( "CODE_CMNT_SP_GRNT_ACCESS" );
            }
        }
        /// <summary>
        /// Applies only when Os390SetUp options are set: it writes a separator and a script-option
        /// comment naming the WLM environment. Otherwise it returns null and writes nothing.
        /// </summary>
        public virtual string GetWlmRefreshScript()
        {
            if ( ProcedureOptions == null ) { return null; }
            return Append( StatementSeparator + "\r\n-- <ScriptOptions WLMRefresh=\"" + ProcedureOptions.WlmEnvironment() + "\" />" );
        }
        /// <summary>
        /// Returns null and writes nothing when Remarks is blank. Otherwise it writes a separator
        /// and a COMMENT ON statement whose quotes are doubled by EscapeLiteral. With Os390SetUp
        /// options, or with UseSpecificName true, the procedure name is used; otherwise
        /// SpecificToken yields SPECIFIC and SpecificName is used. The name is formatted with
        /// FormatSqlName in the first branch and with FormatSchemaName in the other two.
        /// </summary>
        public virtual string GetCommentStatements()
        {
            string res = null;
            if ( Remarks == null || Remarks.Trim().Length == 0 ) { return res; }
            string remarks = EscapeLiteral( Remarks );
            res += Append( StatementSeparator );
            if ( ProcedureOptions != null )
            {
                res += Append( "COMMENT ON " + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( ProcedureName ) + " IS '" + remarks + "'" );
            }
            else if ( UseSpecificName )
            {
                res += Append( "COMMENT ON " + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSchemaName( ProcedureName ) + " IS '" + remarks + "'" );
            }
            else
            {
                res += Append( "COMMENT ON " + SpecificToken + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSchemaName( SpecificName ) + " IS '" + remarks + "'" );
            }
            return res;
        }
        /// <summary>
        /// Returns the space-padded SPECIFIC keyword only when UseSpecificName is false. The
        /// callers reach their SPECIFIC branch only in that case, so the keyword appears there and
        /// nowhere else.
        /// </summary>
        protected virtual string SpecificToken {
            get {
                if (!UseSpecificName) { 
                    return " SPECIFIC "; 
                }
                return null;
            }
        }
        /// <summary>
        /// Chooses the name the same way as GetCommentStatements: the procedure name when
        /// Os390SetUp options are set or UseSpecificName is true, otherwise SPECIFIC plus
        /// SpecificName. Execute permission goes to PUBLIC in both cases.
        /// </summary>
        public virtual string GetGrantStatements( bool withSeparator )
        {
            string res = null;
            if ( withSeparator )
            {
                res += Append( StatementSeparator );
            }
            res += Append( "-- " + GrantPermComment );
            if ( ProcedureOptions != null || UseSpecificName )
            {
                res += Append( "GRANT EXECUTE ON " + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( ProcedureName ) + " TO PUBLIC" );
            }
            else
            {
                res += Append( "GRANT EXECUTE ON " + SpecificToken + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( SpecificName ) + " TO PUBLIC" );
            }
            return res;
        }

        /// <summary>
        /// Localized text written after -- above the DROP statement.
        /// </summary>
        protected virtual string DropStatementComment
        {
            get
            {
                return CNLS.loadString( "CODE_DROP_PROC_COMMENT" );
            }
        }
        /// <summary>
        /// Writes the separator in use as a script-option comment; it returns nothing, so only
        /// GeneratedCode changes.
        /// </summary>
        public virtual void WriteSeparatorOption()
        {
            Append( "-- <ScriptOptions statementSeparator=\"" + StatementSeparator + "\"/>" );
        }
        /// <summary>
        /// With Os390SetUp options the DROP is followed by a separator and COMMIT. The other two
        /// forms differ only in using the procedure name or SPECIFIC with SpecificName.
        /// </summary>
        private string STDropThisProcedure()
        {
            string spGenCode;
            spGenCode = null;
            spGenCode += Append( "-- " + DropStatementComment );
            if ( ProcedureOptions != null )
            {
                spGenCode += Append( "DROP  " + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( ProcedureName ) );
                spGenCode += Append( StatementSeparator );
                spGenCode += Append( "COMMIT" );
            }
            else if ( UseSpecificName )
            {
                spGenCode += Append( "DROP " + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( ProcedureName ) );
            }
            else
            {
                spGenCode += Append( "DROP " + SpecificToken + CodeGenCreateTokenID + " " + 
                    SchemaTokenName + IdentifierFormatter.FormatSqlName( SpecificName ) );
            }
            return spGenCode;
        }
        /// <summary>
        /// With errors false the result is just the drop. With true, the drop is wrapped between
        /// script-option comments that set errors off and back on, each preceded by a separator.
        /// </summary>
        public virtual string GetDropScript( bool errors )
        {
            string spGenCode = null;
            if ( !errors ) 
            {
                return STDropThisProcedure();
            }   
            spGenCode += Append( StatementSeparator );
            spGenCode += Append( "-- <ScriptOptions errors=\"off\"/>" );
            spGenCode += Append( StatementSeparator );
            spGenCode += STDropThisProcedure();
            spGenCode += Append( StatementSeparator );
            spGenCode += Append( "-- <ScriptOptions errors=\"on\"/>" );
            return spGenCode;
        }
        /// <summary>
        /// Precondition: ProcedureOptions is not null, and GetCreateStatement calls this only in
        /// that case. LANGUAGE SQL, COLLID and RUN OPTIONS are always written. RESULT SETS appears
        /// only for a nonzero count, EXTERNAL NAME only when not blank, STAY RESIDENT YES only when
        /// set, and the output has either WLM ENVIRONMENT with its value or NO WLM ENVIRONMENT.
        /// EXTERNAL NAME and RUN OPTIONS sit inside quotes, so they pass through EscapeLiteral.
        /// </summary>
        private string GetOs390Options()
        {
            string res = null;
            if ( _numberResultSets != 0 )
            {
                res += Append( "\tRESULT SETS " + _numberResultSets );
            }
            if ( ProcedureOptions.ExternalName() != null && ProcedureOptions.ExternalName().Trim().Length != 0 )
            {
                res += Append( "\tEXTERNAL NAME '" + EscapeLiteral( ProcedureOptions.ExternalName() ) + "'" );
            }
            res += Append( "\tLANGUAGE SQL" );
            res += Append( "\tCOLLID " + ProcedureOptions.CollectionId() );
            if ( ProcedureOptions.WlmEnvironment() != null && ProcedureOptions.WlmEnvironment().Trim().Length != 0 )
            {
                res += Append( "\tWLM ENVIRONMENT " + ProcedureOptions.WlmEnvironment() );
            }
            else
            {
                res += Append( "\tNO WLM ENVIRONMENT " );
            }
            if ( ProcedureOptions.StayResident() )
            {
                res += Append( "\tSTAY RESIDENT YES" );
            }
            // The SECURITY clause is left out when the value is blank or equals Os390SetUp.DefaultSecurity.
            if ( ProcedureOptions.Security() != null && 
                ProcedureOptions.Security().Trim().Length != 0 &&
                !ProcedureOptions.Security().Equals( Os390SetUp.DefaultSecurity ) )
            {
                res += Append( "\tSECURITY " + ProcedureOptions.Security() );
            }
            res += Append( "\tRUN OPTIONS '" + EscapeLiteral( ProcedureOptions.RunOptions() ) + "'" );
            return res;
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside an SQL string literal, so it's
        /// becomes it''s; null stays null.
        /// </summary>
        private static string EscapeLiteral( string value )
        {
            if ( value == null ) { return null; }
            return value.Replace( "'", "''" );
        }
        /// <summary>
        /// Localized text for the comment line above CREATE.
        /// </summary>
        protected virtual string CreateProcHeaderComment {
            get {
                return CNLS.loadString( "DB2_WIZ_CREATE_SP_CMNT" ); }
        }
        /// <summary>
        /// Writes a separator, a comment and CREATE with the signature built by Configure, then the
        /// options. Without Os390SetUp options it adds the SPECIFIC clause and, for a nonzero
        /// count, either RESULT SETS plus LANGUAGE SQL when UseSpecificName is true, or DYNAMIC
        /// RESULT SETS otherwise. GetLeadingText and the comment header follow in that order.
        /// </summary>
        public virtual string GetCreateStatement()
        {
            string res = null;
            res += Append( StatementSeparator );
            res += Append( "-- " + CreateProcHeaderComment );
            res += Append( "CREATE " + ProcedureSignature );
            if ( ProcedureOptions != null )
            {
                res += GetOs390Options();
            }
            else
            {
                res += GetSpecificClause();
                if ( _numberResultSets != 0 )
                {
                    if ( UseSpecificName )
                    {
                        res += Append( "\tRESULT SETS " + _numberResultSets );
                        res += Append( "\tLANGUAGE SQL" );
                    }
                    else
                    {
                        res += Append( "\tDYNAMIC RESULT SETS " + _numberResultSets );
                    }
                }
            }
            res += GetLeadingText();
            res += GetCommentHeader();
            return res;
        }
        /// <summary>
        /// Hook that returns nothing here. An override's return value is added to the CREATE text,
        /// but it reaches GeneratedCode only if the override writes it through Append.
        /// </summary>
        public virtual string GetLeadingText()
        {
            return null;
        }
        /// <summary>
        /// Returns null when UseSpecificName is true or no specific name is set. Otherwise it
        /// returns a tab-indented SPECIFIC line with the schema-qualified name and also writes it
        /// to the buffer.
        /// </summary>
        public string GetSpecificClause()
        {
            if ( UseSpecificName ) { return null; }
            if ( SpecificName == null || SpecificName.Length == 0 ) { return null; }
            string varToUse = IdentifierFormatter.FormatSqlName( SpecificName );
            return Append( "\tSPECIFIC " + SchemaTokenName + varToUse );
        }
        /// <summary>
        /// Frames the remarks, or the default text when they are blank, between breaker lines.
        /// Parameter comments follow under their own heading, wrapped one tab deeper, and the
        /// imported parameter file comes after the closing breaker.
        /// </summary>
        public virtual string GetCommentHeader()
        {
            string res = null;
            string remarks = Remarks;
            if ( remarks == null || remarks.Trim().Length == 0 )
            {
                remarks = DefaultCodeGenHeaderComment;
            }
            res += Append( "--" + CNLS.loadString( "CODE_GEN_BREAKER_LINE" ) );
            res += Append( WrapComment( remarks, 0 ) );
            if ( ParameterComments != null )
            {
                res += Append( "--" + CNLS.loadString( "CODE_GEN_PARAM_COMMENT_HDR" ) + "\r\n" );
                res += Append( WrapComment( ParameterComments, 1 ) );
            }
            res += Append( "--" + CNLS.loadString( "CODE_GEN_BREAKER_LINE" ) + "\r\n" );
            if ( ParameterText != null )
            {
                res += WriteImportedFile( ParameterText, ParameterFileName );
            }
            return res;
        }
        /// <summary>
        /// The P1 label must match the END P1 that GetEpilogue writes. The inner CRLF plus the one
        /// from Append leaves a blank line.
        /// </summary>
        public virtual string GetBeginBlock()
        {
            return Append( "P1: BEGIN\r\n" );
        }
        /// <summary>
        /// Imported epilogue text comes before the closing END P1.
        /// </summary>
        public virtual string GetEpilogue()
        {
            string res = null;
            if ( EpilogueText != null )
            {
                res += WriteImportedFile( EpilogueText, EpilogueFileName );
            }
            res += Append( "END P1" );
            return res;
        }
        /// <summary>
        /// Declarations come in a set order. First comes a _TMP local of the same type for each
        /// parameter whose mode is exactly OUT, then each cursor's variable declaration, then the
        /// SQLSTATE or SQLCODE locals from the error-handling choice. A parameter named X gets a
        /// local named X_TMP, and GetResultAssignments later copies it back. The imported body file
        /// follows, then an empty line.
        /// </summary>
        public virtual string GetVariableDeclarations()
        {
            string res = null;
            string cursorText = null;
            string declarations = null;
            int i;
            for ( i = 0; i < Cursors.Count; i++ )
            {
                IFunctionBody cursor = (IFunctionBody)Cursors[i];
                if ( cursor.VariableDeclaration() != null )
                {
                    cursorText = cursorText + cursor.VariableDeclaration() + "\r\n";
                }
            }
            for ( i = 0; i < Parameters.Count; i++ )
            {
                ParameterObject2 tmpParam = (ParameterObject2)Parameters[i];
                if ( ((Db2SqlFormatter)tmpParam).ParameterMode().Equals( "OUT" ) )
                {
                    declarations = declarations + "DECLARE\t" + IdentifierFormatter.FormatModelIdentifier( ((Db2SqlFormatter)tmpParam).ParameterName() ) +
                        "_TMP\t" + ((Db2SqlFormatter)tmpParam).DataTypeText( true, true ) + ";\r\n";
                }
            }
            declarations = declarations + cursorText + _stErrCodeDeclares;
            res += Append( "-- " + CNLS.loadString( "CODE_GEN_VARIABLE_DECLARATIONS" ) );
            res += Append( declarations );
            if ( BodyText != null )
            {
                res += WriteImportedFile( BodyText, BodyFileName );
            }
            res += Append( "\r\n" );
            return res;
        }
        /// <summary>
        /// Precedes the text with a comment naming the source file; both are written to the buffer
        /// and returned.
        /// </summary>
        protected string WriteImportedFile( string text, string fileName )
        {
            string res = null;
            res += Append( "-- " + CNLS.loadString( "CODEGEN_IMPORTED_FILE_NAME" ) + " " + fileName );
            res += Append( text );
            return res;
        }
        /// <summary>
        /// First writes the error-code SET lines from the handler choice, then one SET per OUT
        /// parameter that copies its _TMP local back into it. With no parameters it returns after
        /// the SET lines. If parameters exist but none is OUT, assignments stays null and Append
        /// writes only an empty line.
        /// </summary>
        public string GetResultAssignments()
        {
            string res = null;
            res += Append( "--" );
            if ( _stApplicationLogic != null )
            {
                res += Append( _stApplicationLogic );
            }
            if ( Parameters == null || Parameters.Count == 0 ) { return res; }
            string assignments = null;
            for ( int i = 0; i < Parameters.Count; i++ )
            {
                ParameterObject2 tmpParam = (ParameterObject2)Parameters[i];
                if ( ((Db2SqlFormatter)tmpParam).ParameterMode().Equals( "OUT" ) )
                {
                    assignments = assignments + "SET " + IdentifierFormatter.FormatModelIdentifier( ((Db2SqlFormatter)tmpParam).ParameterName() )
                        + " =  " + IdentifierFormatter.FormatModelIdentifier( ((Db2SqlFormatter)tmpParam).ParameterName() )
                        + "_TMP;\r\n";
                }
            }
            res += Append( assignments );
            return res;
        }
        /// <summary>
        /// Returns null and writes nothing when no cursor has a declaration; otherwise it writes a
        /// heading and each declaration on its own line.
        /// </summary>
        public string GetCursorDeclarations()
        {
            string res = null;
            SortedList listCur = Cursors;
            string cursorText = null;
            for ( int i = 0; i < listCur.Count; i++ )
            {
                IFunctionBody aCur = (IFunctionBody)listCur[i];
                if ( aCur.CursorDeclaration() != null )
                {
                    cursorText = cursorText + aCur.CursorDeclaration() + "\r\n";
                }
            }
            if ( cursorText == null ) { return res; }
            res += Append( "\r\n-- " + CNLS.loadString( "CODE_GEN_DECLARE_CURSORS" ) );
            res += Append( cursorText );
            return res;
        }
        /// <summary>
        /// Returns null when Configure left no handler fragment; otherwise it writes a heading and
        /// the DECLARE EXIT HANDLER text.
        /// </summary>
        public string GetErrorHandlerScript()
        {
            if ( _stErrCodeLogic == null ) { return null; }
            string spGenCode = null;
            spGenCode += Append( "\r\n-- " + CNLS.loadString( "CODE_GEN_ERROR_HANDLER_CMNT" ) );
            spGenCode += Append( _stErrCodeLogic );
            return spGenCode;
        }
        /// <summary>
        /// Writes nothing when no header text is loaded; it returns nothing, so only GeneratedCode
        /// changes.
        /// </summary>
        public virtual void WriteHeader()
        {
            if ( HeaderText == null ) { return; }
            Append( StatementSeparator );
            WriteImportedFile( HeaderText, HeaderFileName );
        }
        /// <summary>
        /// Always writes a separator, ending the statement before it. A loaded footer file gets its
        /// own separator after it.
        /// </summary>
        public virtual void WriteFooter()
        {
            Append( StatementSeparator );
            if ( FooterText == null ) { return; }
            WriteImportedFile( FooterText, FooterFileName );
            Append( StatementSeparator );
        }
        /// <summary>
        /// Writes the imported comment file first, then a -- line, then each cursor's executable
        /// statement followed by a blank line.
        /// </summary>
        public virtual string GetResultSetComments()
        {
            string comments = null;
            string res = null;
            if ( CommentText != null )
            {
                res += WriteImportedFile( CommentText, CommentFileName );
            }
            res += Append( "--" );
            for ( int i = 0; i < Cursors.Count; i++ )
            {
                IFunctionBody aCur = (IFunctionBody)Cursors[i];
                if ( aCur.ExecutableStatement() != null )
                {
                    comments = comments + aCur.ExecutableStatement() + "\r\n\r\n";
                }
            }
            if ( comments != null )
            {
                res += Append( comments );
            }
            return res;
        }
        /// <summary>
        /// Writes each cursor's open statement to the buffer only, and writes nothing when no
        /// cursor has one.
        /// </summary>
        public void WriteCursorText()
        {
            string cursorText = null;
            for ( int i = 0; i < Cursors.Count; i++ )
            {
                IFunctionBody aCur = (IFunctionBody)Cursors[i];
                if ( aCur.OpenCursorStatement() != null )
                {
                    cursorText = cursorText + aCur.OpenCursorStatement() + "\r\n";
                }
            }
            if ( cursorText == null ) { return; }
            Append( cursorText );
        }
        /// <summary>
        /// Exposes the buffer that Append fills. Setting it, for example to an empty string,
        /// replaces the text that later Append calls add to.
        /// </summary>
        public string SPGeneratedCode
        {
          get {
            return GeneratedCode; 
          }
          set {
            GeneratedCode = value;
          }
        }
        /// <summary>
        /// Blank text yields only the comment prefix and indent, with no line break. Trimmed text
        /// of 80 characters or fewer keeps its line breaks, each followed by a new -- prefix, but
        /// only the first line gets the indent. Longer text is split at each CRLF into lst, keyed
        /// 0, 1, 2 and so on, and each piece goes through WrapLine, which ends every output line
        /// with a CRLF.
        /// </summary>
        protected string WrapComment( string text, int nestLevel )
        {
            string res = null;
            if ( text == null ) { return "-- " + GetIndent( nestLevel ); }
            string sqlstr = text.Trim();
            if ( sqlstr == "" ) { return "-- " + GetIndent( nestLevel ); }
            if ( sqlstr.Length <= 80 )
            {
                sqlstr = sqlstr.Replace( "\r\n", "\r\n-- " );
                return "-- " + GetIndent( nestLevel ) + sqlstr;
            }
            int currLine = 0;
            int currLoc = 0;
            SortedList lst = new SortedList();
            int tmpInt = sqlstr.IndexOf( "\r\n" );
            while ( tmpInt != -1 )
            {
                lst.Add( currLine++, sqlstr.Substring( currLoc, tmpInt - currLoc ) );
                // currLoc moves only one past the CR, so each later piece starts with the LF,
                // which the Replace below turns into a leading space.
                currLoc = tmpInt + 1;
                tmpInt = sqlstr.IndexOf( "\r\n", currLoc );
            }
            lst.Add( currLine++, sqlstr.Substring( currLoc, sqlstr.Length - currLoc ) );
            for ( currLine = 0; currLine < lst.Count; currLine++ )
            {
                string line = (string)lst[currLine];
                line = line.Replace( "\n", " " );
                res += WrapLine( line, nestLevel );
            }
            return res;
        }
        /// <summary>
        /// Cuts a line into chunks of at most 80 characters, breaking at the last space inside each
        /// window. Example: a 100-character line with a space at index 75 gives a first chunk of 0
        /// to 75; itPos becomes 76 and lineEnd 156, which ends the loop, and 76 to 99 is the last
        /// line. Lines of 80 characters or fewer skip the loop and come out whole. Each chunk is
        /// trimmed at the end and prefixed with -- and the indent.
        /// </summary>
        private string WrapLine( string text, int nestLevel )
        {
            string wrapedStringComment = "";
            // TrimEnd with an empty array removes trailing white space.
            string line = text.TrimEnd( new char[0] );
            int itLen = line.Length;
            int lineEnd = 80;
            int itPos = 0;
            string subStr;
            while ( lineEnd < itLen )
            {
                int currPos = lineEnd - 1;
                // If the window has no space, the line is cut at the end of the window.
                while ( currPos > itPos && line[currPos] != ' ' )
                {
                    currPos--;
                }
                if ( currPos == itPos ) { currPos = lineEnd - 1; }
                subStr = line.Substring( itPos, currPos - itPos + 1 ).TrimEnd( new char[0] );
                wrapedStringComment = wrapedStringComment + "-- " + GetIndent( nestLevel ) + subStr + "\r\n";
                itPos += currPos - itPos + 1;
                lineEnd = itPos + 80;
            }
            // Recovers the start of the unwritten tail, because lineEnd is always itPos plus 80 at
            // this point.
            itPos = lineEnd - 80;
            subStr = line.Substring( itPos, itLen - itPos ).TrimEnd( new char[0] );
            wrapedStringComment = wrapedStringComment + "-- " + GetIndent( nestLevel ) + subStr + "\r\n";
            return wrapedStringComment;
        }
        /// <summary>
        /// Returns one tab per nesting level; a level of zero or below gives an empty string.
        /// </summary>
        protected string GetIndent( int _nestLevel )
        {
            string outString = ""; 
            for ( int i = 0; i < _nestLevel; i++ )
            {
                outString = outString + "\t";
            }
            return outString; 
        }
        /// <summary>
        /// Central write path: each fragment gets a CRLF and is added to GeneratedCode, and the
        /// same text is returned so callers can build their own strings. Callers concatenate the
        /// returned text instead of passing it back through Append, so each fragment lands in the
        /// buffer once. A null input writes just a line break. An override changes where every
        /// generated line goes.
        /// </summary>
        protected virtual string Append( string TRAPString )
        {
            string res = TRAPString;
            res += "\r\n";
            GeneratedCode += res;
            return res;
        }
        /// <summary>
        /// Fixes the names of the error-code OUT parameters used in the signature, the handler and
        /// the SET lines.
        /// </summary>
        static VSSPCodeGenManager()
        {
            codeErrorSqlCode = "SQLSTATE_OUT";
            codeErrorDBCode = "SQLCODE_OUT";
        }
        #region Members
        private static string codeErrorSqlCode;
        private static string codeErrorDBCode;
        /// <summary>
        /// Whole script so far, in the order the write methods were called.
        /// </summary>
        protected string GeneratedCode;
        /// <summary>
        /// CREATE signature from headerCREATE_PROC, rebuilt by each Configure.
        /// </summary>
        protected string ProcedureSignature;
        protected string SpecificName;
        protected string Remarks;
        protected string BodyText;
        protected string EpilogueText;
        protected string ParameterText;
        protected string CommentText;
        protected string HeaderText;
        protected string FooterText;
        protected string ParameterFileName;
        protected string CommentFileName;
        protected string HeaderFileName;
        protected string FooterFileName;
        protected string EpilogueFileName;
        protected string BodyFileName;
        /// <summary>
        /// Collected parameter comments; it stays null when no parameter has one, and
        /// GetCommentHeader checks for that.
        /// </summary>
        protected string ParameterComments;
        /// <summary>
        /// Result-set count; zero leaves out every RESULT SETS clause.
        /// </summary>
        private int _numberResultSets;
        protected string SchemaName;
        protected string ProcedureName;
        /// <summary>
        /// True names the procedure by ProcedureName in COMMENT, GRANT and DROP and leaves out
        /// SPECIFIC. False uses the SPECIFIC form with SpecificName.
        /// </summary>
        protected bool UseSpecificName;
        /// <summary>
        /// Error handler text; the builders replace it rather than append to it.
        /// </summary>
        private string _stErrCodeLogic;
        private string _stErrCodeDeclares;
        /// <summary>
        /// Error-code parameter lines, each ending in a comma, added after the user parameters in
        /// the signature.
        /// </summary>
        private string _stParameterList;
        private string _stApplicationLogic;
        /// <summary>
        /// A non-null value selects the Os390SetUp output in CREATE, COMMENT, GRANT, DROP and the
        /// WLM refresh.
        /// </summary>
        protected Os390SetUp ProcedureOptions;
        /// <summary>
        /// Must be keyed by 0 through Count-1, since the loops read entries with the int key
        /// indexer.
        /// </summary>
        protected SortedList Parameters;
        protected SortedList Cursors;
        #endregion Members
    }
}
