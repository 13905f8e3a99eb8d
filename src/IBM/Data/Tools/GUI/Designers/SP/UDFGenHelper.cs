/*
 * Generates the DB2 SQL script text for a user-defined function: create header, RETURNS clause,
 * body, epilogue, GRANT and DROP statements. ParsedSqlObject builds a DB2SQLParserAnalyzer from
 * one of three kinds of connection input. UdfCodeGenerator overrides the hooks of
 * VSSPCodeGenManager. Every emitted line goes through Append, which adds CRLF, adds the line to
 * GeneratedCode and returns it, so each Get method both records and returns its text.
 * bContainsCreateSchema is set by the create-statement methods and cleared by GetEpilogue, so the
 * order of calls decides which "--" comment lines are kept.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections;
using IBM.Data.Tools.GUI.Designers.SP;
using IBM.Data.Tools.db2vcxml;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.db2vcmui.nongui.utilities;
using IBM.Data.Tools.Utilities.Common;


namespace IBM.Data.Tools.GUI.Designers.SP
{
/// <summary>
/// Each constructor builds the analyzer from a different input: a user name, the serialized XML of
/// a connection node, or a connection name.
/// </summary>
[System.Runtime.InteropServices.GuidAttribute("ECDB7E21-8334-4286-A4C3-0331534C4DB1")]
	public class ParsedSqlObject : IBM.Data.Tools.IBMObjects.ConnectionPlatform
	{
        public ParsedSqlObject (String userName, Db2ObjectDefinition connDescriptor) : base (userName, connDescriptor)
		{
            analyzer = new IBM.Data.Tools.db2vcmui.nongui.DB2SQLParserAnalyzer(userName);
		}

        public ParsedSqlObject (Db2ObjectDefinition connDescriptor) : base (connDescriptor)
		{
            XmlDocument doc = new XmlDocument();
            XmlNode connDesc = null;

            Db2XmlBuilder.locateNodeWithTag(doc, connDescriptor, ref connDesc);

            // If no node is found, the constructor returns without creating an analyzer.
            if (connDesc == null)
                return;


            // Serializes the whole located node, including its own element tag, into a string that
            // is passed to the analyzer.
            String xmlConn;
            StringBuilder builder = new StringBuilder();
            StringWriter stringWriter = new StringWriter(builder);
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            connDesc.WriteTo(xmlWriter);
            xmlConn = builder.ToString();
            xmlWriter.Close();

            analyzer = new IBM.Data.Tools.db2vcmui.nongui.DB2SQLParserAnalyzer(xmlConn);
		}

        /// <summary>
        /// Constructor with just the connection info
        /// </summary>
        /// <param name="connName"></param>
        public ParsedSqlObject(String connName) : base(connName)
        {
            analyzer = new IBM.Data.Tools.db2vcmui.nongui.DB2SQLParserAnalyzer(connName);
        }
		
	}

    /// <summary>
    /// Provide the code generation service for the DB2UDFDesigner
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("09F442F8-DF23-4cb6-B7CE-D6A2AF505416")]
    public class UdfCodeGenerator : VSSPCodeGenManager
    {
        /// <summary>
        /// Set once a CREATE has been written in options or specific-name mode, and cleared in
        /// GetEpilogue; while it is set in that mode, Append drops comment lines.
        /// </summary>
        private bool bContainsCreateSchema;

        public UdfCodeGenerator()
        {
            bContainsCreateSchema = false;
        }

        protected override string DefaultCodeGenHeaderComment
        {
            get
            {
                return CNLS.loadString ("CODE_GEN_DEFAULT_UDF_COMMENT");
            }
        }
        protected override string DropStatementComment
        {
            get
            {
                return CNLS.loadString ("CODE_DROP_UDF_COMMENT");
            }
        }
        protected override string CodeGenCreateTokenID
        {
            get
            {
                return "FUNCTION";
            }
        }
        /// <summary>
        /// Get the create header part of the function
        /// </summary>
        /// <returns>string with the lines of code</returns>
        public override string GetCreateStatement()
        {
            // Starts as null; string += treats null as empty, so the first Append result becomes
            // the whole text.
            string retBlock = null;

            retBlock += Append (StatementSeparator);

            // The header comment is written only in plain mode, before the flag can be set, so
            // Append does not suppress it.
            if (!UseSpecificName && ProcedureOptions == null)
            {
                retBlock += Append ("--" + CreateProcHeaderComment);
            }

            retBlock += Append ("CREATE " + ProcedureSignature);

            if (ProcedureOptions != null || UseSpecificName)
            {
                bContainsCreateSchema = true;
            }

            if (UseSpecificName)
            {
                retBlock += Append ("\tLANGUAGE SQL");
                // With UseSpecificName, the SPECIFIC name is the schema token followed directly by
                // ProcedureName.
                retBlock += Append ("\tSPECIFIC " + SchemaTokenName + ProcedureName);
            }

            return retBlock;
        }

        /// <summary>
        /// creates the header part of the code
        /// </summary>
        /// <param name="parmList">parameter list</param>
        /// <param name="retVarType">return type</param>
        public void WriteCreateStatement (SortedList parmList, System.Enum retVarType)
        {
            Append (StatementSeparator);
            Append ("CREATE " + ProcedureSignature);

            if (ProcedureOptions != null || UseSpecificName)
            {
                bContainsCreateSchema = true;
            }

            WriteReturnsClause (parmList, retVarType);
            Append ("\tLANGUAGE SQL");
            Append ("\tSPECIFIC " + SchemaTokenName + ProcedureName);
        }
        /// <summary>
        /// SortedList's indexer looks entries up by key, so parmList must be keyed by the integers
        /// 0 to Count-1. A table with columns A INTEGER and B DATE gives "\tRETURNS TABLE (", then
        /// "\r\n\t\tA INTEGER, ", then "\r\n\t\tB DATE)". A scalar return with an empty list gives
        /// "\tRETURNS INTEGER".
        /// </summary>
        public void WriteReturnsClause (SortedList parmList, System.Enum retVarType)
        {
            int              parmListCounter;
            int              parmListMax;
            int              parmCount = 0; //Tracks number of columns on the current line.
            bool             newLine;
            string           retBlock = "\tRETURNS ";
            // Only the TABLE output type emits column names, commas and line breaks; for a scalar
            // return, each entry's type is appended with no separator.
            bool             TableDef = retVarType.Equals(StoredProcedureDesigner.UDFOutPutType.TABLE);
            IBM.Data.Tools.IBMObjects.ParameterObject2 inParm;

            if (TableDef)
            {
                retBlock += "TABLE (";
            }
            else if (parmList.Count == 0) 
            {
                retBlock += "INTEGER";
                Append (retBlock);
                return;
            }

            parmCount = 0; 
            parmListMax = (parmList.Count-1);
            newLine = true;

            for (parmListCounter = 0; parmListCounter < parmList.Count; parmListCounter++)
            {
                inParm = ((IBM.Data.Tools.IBMObjects.ParameterObject2) parmList[parmListCounter]);

                if (TableDef)
                {
                    if (newLine)
                    {
                        retBlock += "\r\n\t\t";
                        newLine = false;
                    }

                    retBlock += ((IBM.Data.Tools.db2vcmui.nongui.Db2SqlFormatter) inParm).getVariableName() + " ";
                    parmCount++;
                }

                retBlock += ((IBM.Data.Tools.db2vcmui.nongui.Db2SqlFormatter) inParm).getVariableType(true, false);

                if (parmListCounter != parmListMax && TableDef)
                {
                    retBlock += ", ";

                    // parmCount resets whenever it reaches 1, so each table column starts on its
                    // own indented line.
                    if (parmCount == 1)
                    {
                        parmCount = 0;
                        newLine = true;
                    }
                }
            }

            if (TableDef)
            {
                retBlock += ")";
            }

            Append (retBlock);
        }
        ///<summary> 
        /// creates sql block for methods/functions begin block
        /// </summary>
        public override string GetBeginBlock()
        {
            // In options or specific-name mode, no BEGIN is written and nothing is added to
            // GeneratedCode; GetEpilogue likewise leaves out the matching END.
            if (ProcedureOptions != null || UseSpecificName)
            {
                return null;
            }

            return Append ("F1: BEGIN ATOMIC");
        }

        public override string GetVariableDeclarations()
        {
            string             retCode = null;

            if (BodyText != null)
            {
                // Append adds its own CRLF, so each of these calls emits an empty line around the
                // body.
                retCode += Append ("\r\n");
                retCode += Append (BodyText);
                retCode += Append ("\r\n");
            }

            return retCode;
        }
        // Create the trailer part for the udf
        public override string GetEpilogue()
        {
            string             retCode = null;

            if (EpilogueText != null)
            {
                retCode += Append (EpilogueText);
            }

            // Closes the BEGIN ATOMIC from GetBeginBlock under the same condition, so the two stay
            // paired.
            if (ProcedureOptions == null && !UseSpecificName)
            {
                retCode += Append ("\r\nEND");
            }

            // Clearing the flag here ends comment suppression for later parts such as the GRANT
            // and DROP text.
            bContainsCreateSchema = false;

            return retCode;
        }

        protected override string FormatObject (IBM.Data.Tools.IBMObjects.ParameterObject2 parm)
        {
            return ((IBM.Data.Tools.db2vcmui.nongui.Db2SqlFormatter) parm).getProcedureArgument (false);
        }
        protected override string SpecificToken
        {
            get
            {
                return " SPECIFIC ";
            }
        }
        public override string GetResultSetComments()
        {
            String retStr;
            String retBlock;
            int    counter;
            IFunctionBody element;
            String statement;
            String terminator;

            retStr = null;
            retBlock = null;

            if (CommentText != null)
            {
                retBlock += Append (CommentText);
            }

            retBlock += Append ("--");

            // Each non-null statement becomes one line. A return element holding "x + 1" yields
            // "RETURN x + 1;". A statement that already ends in ";" gets no extra terminator, and
            // a whitespace-only statement gets none either.
            for (counter = 0; counter < Cursors.Count; counter++)
            {
                element = (IFunctionBody) Cursors[counter];

                if (element.GetStatement() == null)
                    continue;

                if (element.IsReturnStatement())
                {
                    retStr += "RETURN ";
                }

                terminator = null;
                statement = element.GetStatement();

                if (element.GetStatement() != null && element.GetStatement().Trim().Length != 0)
                {
                    if (!element.GetStatement().Trim().EndsWith(";"))
                    {
                        terminator = ";";
                    }

                    // In options or specific-name mode, no ";" is added. The trimmed text is
                    // written back to the element, but the line emitted here uses the copy read
                    // before trimming.
                    if (ProcedureOptions != null || UseSpecificName)
                    {
                        terminator = null;
                        element.SetStatement(element.GetStatement().Trim());
                    }
                }

                retStr = String.Concat (retStr, statement, terminator, "\r\n");
            }

            // If no element produced a statement, the body falls back to "RETURN ;".
            if (retStr == null)
            {
                retStr = "RETURN ;";
            }

            retBlock += Append (retStr);
            return retBlock;
        }

        protected override string Append (string genString)
        {
            string retStr;

            // Comment lines are dropped only when all three hold: options or specific-name mode, a
            // CREATE already written, and a line that starts with "--" after trimming. A dropped
            // line returns null and is not added to GeneratedCode.
            if ((ProcedureOptions != null || UseSpecificName) && bContainsCreateSchema && genString.Trim().StartsWith("--"))
            {
                return null;
            }

            retStr = genString;
            retStr += "\r\n";
            GeneratedCode += retStr;
            return retStr;
        }

        public override string GetGrantStatements (bool isClause)
        {
            string retBlock = null;

            if (isClause)
            {
                retBlock += Append (StatementSeparator);
            }

            retBlock += Append ("-- " + GrantPermComment);

            // In options or specific-name mode, the grant uses the plain function name. Otherwise
            // it uses SPECIFIC with SpecificName, the reverse of the drop's test, which checks
            // UseSpecificName alone.
            if (ProcedureOptions != null || UseSpecificName)
            {
                retBlock += Append ("GRANT EXECUTE ON " + CodeGenCreateTokenID + " " + SchemaTokenName + IdentifierFormatter.Qualify(ProcedureName) + " TO PUBLIC");
            }
            else
            {
                retBlock += Append ("GRANT EXECUTE ON " + SpecificToken + CodeGenCreateTokenID + " " + SchemaTokenName + IdentifierFormatter.Qualify(SpecificName) + " TO PUBLIC");
            }

            return retBlock;
        }
        protected override string GrantPermComment
        {
            get
            {
                return CNLS.loadString ("CODE_CMNT_UDF_GRNT_ACCESS");
            }
        }

        protected override string CreateProcHeaderComment
        {
            get
            {
                return CNLS.loadString ("DB2_WIZ_CREATE_UDF_CMNT");
            }
        }
        public override void WriteSeparatorOption()
        {
            // Records the current StatementSeparator in a script-options comment line.
            Append ("-- <ScriptOptions statementSeparator=\"" + StatementSeparator + "\"/>");
        }

        private string buildOtherDropComponentsSQLStatementBlock()
        {
            string retBlock = null;

            retBlock += Append ("-- " + DropStatementComment);

            // With UseSpecificName, the drop is by ProcedureName; otherwise it is DROP SPECIFIC
            // with SpecificName.
            if (UseSpecificName)
            {
                retBlock += Append ("DROP " + CodeGenCreateTokenID + " " + SchemaTokenName + IdentifierFormatter.Qualify(ProcedureName));
            }
            else
            {
                retBlock += Append ("DROP SPECIFIC " + CodeGenCreateTokenID + " " + SchemaTokenName + IdentifierFormatter.Qualify(SpecificName));
            }

            // Only when ProcedureOptions is set does the drop get its own separator and a COMMIT.
            if (ProcedureOptions != null)
            {
                retBlock += Append (StatementSeparator);
                retBlock += Append ("COMMIT");
            }

            return retBlock;
        }
        public override string GetDropScript(bool isClause)
        {
            String retBlock = null;

            // isClause false returns just the comment and DROP. isClause true places the drop
            // between errors="off" and errors="on" option lines, each preceded by a separator.
            // Because those option lines start with "--", Append drops them while the create flag
            // is set in options or specific-name mode.
            if (isClause == false)
            {
                retBlock = buildOtherDropComponentsSQLStatementBlock();
            }
            else
            {
                retBlock += Append (StatementSeparator);
                retBlock += Append ("-- <ScriptOptions errors=\"off\"/>");
                retBlock += Append (StatementSeparator);
                retBlock += buildOtherDropComponentsSQLStatementBlock();
                retBlock += Append (StatementSeparator);
                retBlock += Append ("-- <ScriptOptions errors=\"on\"/>");
            }
            return retBlock;
        }
    }
}
