/*
 * Checks an index over an XML column from end to end. GetIndexesDDL scripts a new DbXMLIndex, the
 * script is run, and a fresh read through RefreshXMLIndexes returns a DbXMLIndex in the
 * ListOfIndexes that relational indexes use. The values read back differ in form from those set:
 * the namespace is folded into the pattern as a declare clause and the type is upper-cased. Even
 * so, a clone of the read table compares with no script. Clearing the list then yields a single
 * DROP.
 */
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class XMLIndexTests
	{
		/// <summary>
		/// Relational and XML indexes are both loaded into the one snapshot, so the emptiness
		/// checks see either kind.
		/// </summary>
		private static TableObject2 Table(string name)
		{
			TableObject2 table = new TableObject2();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = name;
			table.RefreshIndexes();
			table.RefreshXMLIndexes();
			return table;
		}

		[Fact]
		public void AnXMLIndexIsMadeAsDb2WritesItReadBackAndDropped()
		{
			Designers.Run("DROP TABLE IF EXISTS XIT1");
			Designers.Run("CREATE TABLE XIT1 (ID INTEGER, DOC XML)");
			VSTable provider = Designers.Connection().VsConnInst.TablesFolderProvider;

			TableObject2 table = Table("XIT1");
			Assert.Empty(table.ListOfIndexes);
			TableObject2 original = (TableObject2)table.Clone();
			DbXMLIndex index = new DbXMLIndex();
			index.Schema = "DB2INST1";
			index.Name = "XIT1_CITY";
			index.Column = "DOC";
			index.XMLPattern = "/customerinfo/addr/city";
			index.Namespace = "http://posample.org";
			index.DataType = "varchar(40)";
			index.Comment = "by city";
			index.SetActionFlag(SchemaObject2.ACTION_FLAG.INT_ADD.ToString());
			table.ListOfIndexes.Add(index);
			// The namespace becomes a declare default element namespace prefix inside the quoted
			// pattern, the type is upper-cased after AS SQL, and the comment follows after ";\n".
			string ddl = provider.GetIndexesDDL(original, table);
			Assert.Equal("CREATE INDEX DB2INST1.XIT1_CITY ON DB2INST1.XIT1 (DOC)\n"
				+ "GENERATE KEY USING XMLPATTERN 'declare default element namespace \"http://posample.org\"; /customerinfo/addr/city'\n"
				+ "AS SQL VARCHAR(40);\n"
				+ "COMMENT ON INDEX DB2INST1.XIT1_CITY IS 'by city'", ddl);
			Designers.Run(ddl);
			Designers.Run("INSERT INTO XIT1 VALUES (1, '<customerinfo xmlns=\"http://posample.org\"><addr><city>Toronto</city></addr></customerinfo>')");

			// The catalog gives it back as an index over XML data, not as a relational one.
			TableObject2 deployed = Table("XIT1");
			// Assert.Single fails unless exactly one index was read, and Assert.IsType fails if it
			// came back as any other index type.
			DbXMLIndex read = Assert.IsType<DbXMLIndex>(Assert.Single(deployed.ListOfIndexes));
			Assert.Equal("XIT1_CITY", read.Name);
			Assert.Equal("DOC", read.Column);
			Assert.Equal("declare default element namespace \"http://posample.org\"; /customerinfo/addr/city", read.XMLPattern);
			Assert.Equal("VARCHAR(40)", read.DataType);
			Assert.Equal("by city", read.Comment);
			TableObject2 edited = (TableObject2)deployed.Clone();
			// The merged pattern and upper-cased type read back compare equal in the clone, so no
			// script results.
			Assert.Equal("", provider.GetIndexesDDL(deployed, edited));

			// Removed from the list: dropped.
			edited.ListOfIndexes.Clear();
			// After Clear the only statement is the drop, with no comment statement.
			ddl = provider.GetIndexesDDL(deployed, edited);
			Assert.Equal("DROP INDEX DB2INST1.XIT1_CITY", ddl);
			Designers.Run(ddl);
			Assert.Empty(Table("XIT1").ListOfIndexes);
			// The table is dropped here as well as at the start of each run.
			Designers.Run("DROP TABLE XIT1");
		}
	}
}
