/*
 * Checks, against a live connection, how the tables folder provider's GetIndexesDDL turns the
 * difference between two table snapshots into index statements. Each snapshot is a fresh
 * TableObject2 whose indexes are read from the catalog. One snapshot is cloned as the "before"
 * side and the other is edited; the script is compared word for word and then run, so the next
 * read shows the result. The steps build on each other: the index created first is the one later
 * read back, recommented, redefined and dropped.
 */
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class TableIndexTests
	{
		/// <summary>
		/// Parent, Schema and Name are all set before RefreshIndexes is called, giving it the
		/// connection and the table to read; only indexes are loaded.
		/// </summary>
		private static TableObject2 Table(string name)
		{
			TableObject2 table = new TableObject2();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = name;
			table.RefreshIndexes();
			return table;
		}

		/// <summary>
		/// Linear scan for an exact, case-sensitive name match; returns null when none matches, so
		/// a caller's member access then throws. Every entry is cast to DbIndex, so a list holding
		/// another IIndex type would throw InvalidCastException here.
		/// </summary>
		private static DbIndex Index(TableWithColumns table, string name)
		{
			foreach (IIndex index in table.ListOfIndexes)
			{
				if (((DbIndex)index).Name == name)
					return (DbIndex)index;
			}
			return null;
		}

		[Fact]
		public void AnIndexIsMadeAsDb2WritesItAndDroppedAndMadeAgainWhenItChanges()
		{
			Designers.Run("DROP TABLE IF EXISTS IXT1");
			Designers.Run("CREATE TABLE IXT1 (ID INTEGER NOT NULL PRIMARY KEY, NAME VARCHAR(20), CITY VARCHAR(20))");
			VSTable provider = Designers.Connection().VsConnInst.TablesFolderProvider;

			// The primary key's index is DB2's own: it is read, and left alone.
			TableObject2 table = Table("IXT1");
			Assert.Single(table.ListOfIndexes);
			Assert.True(((DbIndex)table.ListOfIndexes[0]).SystemGenerated);
			// Cloned before the new index is added, so the pair passed to GetIndexesDDL differs
			// only by that index.
			TableObject2 original = (TableObject2)table.Clone();
			DbIndex index = new DbIndex();
			index.Schema = "DB2INST1";
			index.Name = "IXT1_NAME";
			index.IsUnique = true;
			index.Cluster = true;
			index.PctFree = 20;
			index.Comment = "by name";
			// Columns and Orders are keyed by column position; NAME gets an explicit descending
			// order and CITY none, which the expected script renders as ASC.
			index.Columns.Add(0, "NAME");
			index.Orders.Add(0, DbIndex.Descending);
			index.Columns.Add(1, "CITY");
			index.SetActionFlag(SchemaObject2.ACTION_FLAG.add.ToString());
			table.ListOfIndexes.Add(index);
			string ddl = provider.GetIndexesDDL(original, table);
			Assert.Equal("CREATE UNIQUE INDEX DB2INST1.IXT1_NAME ON DB2INST1.IXT1 (NAME DESC, CITY ASC)\n"
				+ "CLUSTER PCTFREE 20 ALLOW REVERSE SCANS;\n"
				+ "COMMENT ON INDEX DB2INST1.IXT1_NAME IS 'by name'", ddl);
			Designers.Run(ddl);

			// The catalog gives the index back as it was made: nothing to do.
			TableObject2 deployed = Table("IXT1");
			Assert.True(index.SameDefinition(Index(deployed, "IXT1_NAME")));
			Assert.Equal("by name", Index(deployed, "IXT1_NAME").Comment);
			// A clone compared with its own source yields an empty string, not null.
			Assert.Equal("", provider.GetIndexesDDL(deployed, (TableObject2)deployed.Clone()));

			// A changed comment alone is commented; a changed definition drops and makes the index.
			TableObject2 changed = (TableObject2)deployed.Clone();
			Index(changed, "IXT1_NAME").Comment = "";
			Assert.Equal("COMMENT ON INDEX DB2INST1.IXT1_NAME IS ''", provider.GetIndexesDDL(deployed, changed));
			Index(changed, "IXT1_NAME").IsUnique = false;
			Index(changed, "IXT1_NAME").Cluster = false;
			// With uniqueness and clustering changed, the index is dropped and made again without
			// UNIQUE or CLUSTER; the cleared comment is not emitted as its own statement.
			ddl = provider.GetIndexesDDL(deployed, changed);
			Assert.Equal("DROP INDEX DB2INST1.IXT1_NAME;\n"
				+ "CREATE INDEX DB2INST1.IXT1_NAME ON DB2INST1.IXT1 (NAME DESC, CITY ASC)\n"
				+ "PCTFREE 20 ALLOW REVERSE SCANS", ddl);
			Designers.Run(ddl);
			// A fresh read after the script ran shows the catalog now holds a non-unique index.
			Assert.False(Index(Table("IXT1"), "IXT1_NAME").IsUnique);

			// An index the list no longer has is dropped.
			changed.ListOfIndexes.Remove(Index(changed, "IXT1_NAME"));
			// changed is still compared with deployed, read before the drop and recreate, so this
			// only checks generation; nothing is run.
			Assert.Equal("DROP INDEX DB2INST1.IXT1_NAME", provider.GetIndexesDDL(deployed, changed));
		}
	}
}
