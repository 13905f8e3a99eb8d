using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Property;
using IBM.Data.Tools.Provider.Common;
using Xunit;

namespace LandaNex.Tests
{
	public class CheckConstraintsTests
	{
		private static TableObject2 Table(string name)
		{
			TableObject2 table = new TableObject2();
			table.Parent = Designers.Connection();
			table.Schema = "DB2INST1";
			table.Name = name;
			table.RefreshConstraints();
			return table;
		}

		[Fact]
		public void ACheckConstraintIsAddedAsDb2WritesItAndDroppedAndAddedAgainWhenChanged()
		{
			Designers.Run("DROP TABLE IF EXISTS CKT1");
			Designers.Run("CREATE TABLE CKT1 (ID INTEGER, QTY INTEGER)");
			VSTable provider = Designers.Connection().VsConnInst.TablesFolderProvider;

			// A new constraint, as the view's Add makes it from its prototype; its name typed in
			// lower case is taken as DB2 reads it.
			TableObject2 table = Table("CKT1");
			Assert.Empty(table.listOfCheckConstraints);
			TableObject2 original = (TableObject2)table.Clone();
			CheckConstraintProperties properties = (CheckConstraintProperties)new ConstraintDefinition().PropertyClass();
			properties.Name = "ck_qty";
			properties.Expression = "QTY > 0";
			table.listOfCheckConstraints.Add(1, properties.ContainedObject);
			string ddl = provider.GetCheckConstraintsDDL(original, table);
			Assert.Equal("ALTER TABLE DB2INST1.CKT1 ADD CONSTRAINT CK_QTY CHECK (QTY > 0)", ddl);
			Designers.Run(ddl);
			Assert.Throws<System.Exception>(() => Designers.Run("INSERT INTO CKT1 VALUES (1, -1)"));

			// The catalog gives it back (SYSCAT.CHECKS): nothing to do while it stays as it is.
			TableObject2 deployed = Table("CKT1");
			Assert.Single(deployed.listOfCheckConstraints);
			ConstraintDefinition constraint = (ConstraintDefinition)deployed.listOfCheckConstraints[1];
			Assert.Equal("CK_QTY", constraint.Name);
			TableObject2 edited = (TableObject2)deployed.Clone();
			Assert.Equal("", provider.GetCheckConstraintsDDL(deployed, edited));

			// Renamed and changed: DB2 can't alter it, so it is dropped by its old name and added.
			ConstraintDefinition changed = (ConstraintDefinition)edited.listOfCheckConstraints[1];
			changed.Name = "CK_QTY2";
			changed.Expression = "QTY >= 0";
			ddl = provider.GetCheckConstraintsDDL(deployed, edited);
			Assert.Equal("ALTER TABLE DB2INST1.CKT1 DROP CONSTRAINT CK_QTY;\n"
				+ "ALTER TABLE DB2INST1.CKT1 ADD CONSTRAINT CK_QTY2 CHECK (QTY >= 0)", ddl);
			Designers.Run(ddl);

			// Removed in the view (flagged DROP, or no more in the list): dropped.
			deployed = Table("CKT1");
			edited = (TableObject2)deployed.Clone();
			edited.listOfCheckConstraints.Clear();
			Assert.Equal("ALTER TABLE DB2INST1.CKT1 DROP CONSTRAINT CK_QTY2", provider.GetCheckConstraintsDDL(deployed, edited));
			edited = (TableObject2)deployed.Clone();
			((ConstraintDefinition)edited.listOfCheckConstraints[1]).ActionFlag(SchemaObject2.ACTION_FLAG.DROP.ToString());
			ddl = provider.GetCheckConstraintsDDL(deployed, edited);
			Assert.Equal("ALTER TABLE DB2INST1.CKT1 DROP CONSTRAINT CK_QTY2", ddl);
			Designers.Run(ddl);
			Assert.Empty(Table("CKT1").listOfCheckConstraints);
			Designers.Run("DROP TABLE CKT1");
		}
	}
}
