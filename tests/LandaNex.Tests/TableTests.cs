/*
 * Tests whole-table script generation on the tables folder provider: GetCreateDDL and GetComments
 * for a table built in memory, and GetAlterDDL and GetComments for a table read from the catalog
 * and then edited. Each test first drops its tables, then runs the generated script. It reads the
 * table back through Read and checks the stored columns, comments and keys. A read table compared
 * with its own clone must give no alter script, and a column reorder must be refused with an
 * exception rather than scripted.
 */
using System.Collections;

using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class TableTests
	{
		/// <summary>
		/// Length is set after construction; DATE is given 0 here, yet the catalog reads it back as
		/// 4, as asserted later.
		/// </summary>
		private static ColumnObject Column(string name, string type, int length, bool nullable)
		{
			ColumnObject column = new ColumnObject(name, type, nullable);
			column.Length = length;
			return column;
		}

		/// <summary>
		/// Calls Refresh rather than RefreshIndexes, so the snapshot carries the comment, columns
		/// and keys the assertions read.
		/// </summary>
		private static TableObject2 Read(string name)
		{
			TableObject2 table = new TableObject2();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = name;
			table.Refresh();
			return table;
		}

		[Fact]
		public void ANewTableIsMadeWithItsColumnsKeysAndComments()
		{
			Designers.Run("DROP TABLE IF EXISTS TBT1");
			TableObject2 table = new TableObject2();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = "TBT1";
			table.Comment = "Orders";
			ColumnObject id = Column("ID", "INTEGER", 4, false);
			ColumnObject amount = Column("AMOUNT", "DECIMAL", 7, true);
			amount.Scale = 2;
			amount.DefaultValue = "0";
			amount.Comment = "In euro";
			// ListOfColumns is keyed by position; the key below lists the same ID column object at
			// its own position 0.
			table.ListOfColumns.Add(0, id);
			table.ListOfColumns.Add(1, amount);
			PrimaryKeyObject key = new PrimaryKeyObject();
			key.Name = "TBT1_PK";
			key.ListOfColumns.Add(0, id);
			key.SetActionFlag(SchemaObject2.ACTION_FLAG.ACTION_ADD.ToString());
			table.listOfKeys.Add(0, key);

			VSTable ddl = Designers.Connection().VsConnInst.TablesFolderProvider;
			// Expected text: Length 7 and Scale 2 give DECIMAL(7,2), a nullable column gets no NOT
			// NULL, and the string default "0" becomes DEFAULT 0. The key becomes a named table
			// constraint, and the script has no trailing semicolon.
			string create = ddl.GetCreateDDL(table);
			Assert.Equal("CREATE TABLE DB2INST1.TBT1 (\n  ID INTEGER NOT NULL,\n  AMOUNT DECIMAL(7,2) DEFAULT 0,\n  CONSTRAINT TBT1_PK PRIMARY KEY (ID)\n)", create);
			string comments = ddl.GetComments(table);
			Assert.Equal("COMMENT ON TABLE DB2INST1.TBT1 IS 'Orders';\nCOMMENT ON COLUMN DB2INST1.TBT1.AMOUNT IS 'In euro'", comments);
			// Joined with ";\n" because neither generated text ends with a separator.
			Designers.Run(create + ";\n" + comments);

			TableObject2 made = Read("TBT1");
			Assert.Equal("Orders", made.Comment);
			Assert.Equal(2, made.ListOfColumns.Count);
			ColumnObject madeAmount = (ColumnObject)made.ListOfColumns[1];
			// TypeText rebuilds the type text from the read type, length and scale, so this checks
			// that the catalog kept precision 7 and scale 2.
			Assert.Equal("DECIMAL(7,2)", IBM.Data.Tools.DataType.Common.VSColumnTypes.TypeText(madeAmount.GetDataType(), madeAmount.Length, madeAmount.Scale));
			Assert.Equal("0", madeAmount.DefaultValue);
			Assert.Equal("In euro", madeAmount.Comment);
			Assert.Equal("TBT1_PK", ((PrimaryKeyObject)made.listOfKeys[0]).Name);
			// An empty alter script for a read table against its clone shows that reading and
			// generation agree.
			Assert.Equal("", ddl.GetAlterDDL(made, (TableObject2)made.Clone()));
		}

		[Fact]
		public void AnExistingTableIsAlteredColumnByColumnAndNotReordered()
		{
			Designers.Run("DROP TABLE IF EXISTS TBT2");
			Designers.Run("DROP TABLE IF EXISTS TBT3");
			Designers.Run("CREATE TABLE TBT2 (ID INTEGER NOT NULL, NAME VARCHAR(10), CODE CHAR(1))");
			TableObject2 original = Read("TBT2");
			// The edited copy starts as a clone of the read table, so unchanged columns compare
			// equal.
			TableObject2 table = (TableObject2)original.Clone();
			table.Name = "TBT3";
			// Removing position 2 (CODE) frees that slot for CREATED, added below.
			table.ListOfColumns.RemoveAt(2);
			ColumnObject name = (ColumnObject)table.ListOfColumns[1];
			name.Name = "FULLNAME";
			name.Length = 40;
			name.SetNullable(false);
			ColumnObject added = Column("CREATED", "DATE", 0, true);
			added.Comment = "Day made";
			table.ListOfColumns.Add(2, added);

			VSTable ddl = Designers.Connection().VsConnInst.TablesFolderProvider;
			// Expected order: the table rename comes first, so every later statement uses TBT3.
			// Then come the drop, the renamed column's rename, type change and nullability, and
			// the add, ending with a REORG through SYSPROC.ADMIN_CMD. Column comments are not in
			// this script.
			string alter = ddl.GetAlterDDL(original, table);
			Assert.Equal("RENAME TABLE DB2INST1.TBT2 TO TBT3;\n" +
				"ALTER TABLE DB2INST1.TBT3 DROP COLUMN CODE;\n" +
				"ALTER TABLE DB2INST1.TBT3 RENAME COLUMN NAME TO FULLNAME;\n" +
				"ALTER TABLE DB2INST1.TBT3 ALTER COLUMN FULLNAME SET DATA TYPE VARCHAR(40);\n" +
				"ALTER TABLE DB2INST1.TBT3 ALTER COLUMN FULLNAME SET NOT NULL;\n" +
				"ALTER TABLE DB2INST1.TBT3 ADD COLUMN CREATED DATE;\n" +
				"CALL SYSPROC.ADMIN_CMD('REORG TABLE DB2INST1.TBT3')", alter);
			// Only the new column's comment is emitted, under the new table name.
			string comments = ddl.GetComments(original, table);
			Assert.Equal("COMMENT ON COLUMN DB2INST1.TBT3.CREATED IS 'Day made'", comments);
			Designers.Run(alter + ";\n" + comments);
			TableObject2 altered = Read("TBT3");
			ArrayList names = new ArrayList();
			foreach (ColumnObject column in altered.ListOfColumns.Values)
				names.Add(column.Name + " " + column.GetDataType() + " " + column.Length + (column.IsNullable() ? "" : " NOT NULL"));
			// The read-back lists columns in table order, with CREATED last; DATE reads back with
			// length 4.
			Assert.Equal(new object[] { "ID INTEGER 4 NOT NULL", "FULLNAME VARCHAR 40 NOT NULL", "CREATED DATE 4" }, names.ToArray());

			// DB2 adds a column after the others and can't move one: the table would have to be
			// made again, which the generator says rather than do.
			TableObject2 reordered = (TableObject2)altered.Clone();
			// Swapping positions 0 and 1 keeps the column set but changes the order.
			object first = reordered.ListOfColumns[0];
			reordered.ListOfColumns[0] = reordered.ListOfColumns[1];
			reordered.ListOfColumns[1] = first;
			// The reorder is refused with VSCreateDDLException, whose message names the table,
			// instead of being scripted.
			VSCreateDDLException refused = Assert.Throws<VSCreateDDLException>(() => ddl.GetAlterDDL(altered, reordered));
			Assert.Contains("DB2INST1.TBT3", refused.Message);
			// The same bool[7] argument is used in both calls, so only the tables differ: the
			// reordered clone counts as modified and a plain clone does not.
			Assert.True(reordered.IsModified(altered, new bool[7]));
			Assert.False(((TableObject2)altered.Clone()).IsModified(altered, new bool[7]));
		}
	}
}
