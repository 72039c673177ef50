/*
 * Drives the dialog helpers against a shared site database and against view models built in
 * memory. The constructor adds a relation rule before each test, and the relation check then finds
 * it among the Find class's child rules. The other tests read attribute rows through a DbManager,
 * or set bound string properties on view models and read back the values or command states that
 * follow.
 */
using System.Globalization;
using NetTopologySuite.Geometries;
using Npgsql;
using Xunit;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Db.Common.Data;
using Zentafen.Tests.DataAccess;
using TableFieldTreeItem = Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels.TreeItemViewModel;

namespace Zentafen.Tests.Dialogs
{
    /// <summary>
    /// What the dialogs of 011 rest on: the relation check of the create-object, relate and
    /// new-relation dialogs, the attribute list of the table properties' relation fields, and the
    /// values that some dialog view models read back from what they show.
    /// </summary>
    [Collection("postgres")]
    public class DialogLogicTests : IClassFixture<DataAccessSite>
    {
        private readonly DataAccessSite _site;

        public DialogLogicTests(DataAccessSite site)
        {
            _site = site;
            // A second rule of the same definition: a Staff object may be the parent of a Find.
            using var c = site.Server.Open(site.Name);
            // ON CONFLICT DO NOTHING lets the insert run again for every test without failing on
            // the row already there, since xUnit builds a new instance of the class for each test.
            new NpgsqlCommand(@"INSERT INTO ""RelationRule"" VALUES (21, 3, 10, true, NULL) ON CONFLICT DO NOTHING", c).ExecuteNonQuery();
        }

        [Fact]
        public void ValidateRelation_KeepsAFittingRule_TakesAnotherOfTheSelection_OrRefuses()
        {
            var session = _site.Open("anna", "secret");
            var facade = session.DbFacade;
            IClassDef find = facade.Get<IClassDef>(10), staff = facade.Get<IClassDef>(3);
            // findRule is the Find-to-Find rule. staffRule is the rule with a Staff parent,
            // reached from the child side of Find; Single requires exactly one of each.
            var findRule = find.RelationRulesByParent.Single(r => r.ChildId == 10);
            var staffRule = find.RelationRulesByChild.Single(r => r.ParentId == 3);

            var selection = new RelationSelection(findRule, findRule.RelationDef.ParentText, RelationDirection.Parent);
            var kept = selection;
            // With both objects of class Find the first rule fits, so the call returns true and
            // leaves the ref argument pointing at the same selection.
            Assert.True(UtilFunctions.ValidateRelation(ref kept, session, find, find));
            Assert.Same(selection, kept);

            // Staff and Find do not fit the Find-Find rule; the selection's other option does.
            selection.Rules.Add(new RelationOption(staffRule, RelationDirection.Child));
            var replaced = selection;
            // The first rule does not fit Staff and Find, so the result takes the added option's
            // rule and direction, while its name stays the find rule's parent text.
            Assert.True(UtilFunctions.ValidateRelations(ref replaced, session, staff, find));
            Assert.Same(staffRule, replaced.RelationRule);
            Assert.Equal(findRule.RelationDef.ParentText, replaced.Name);
            Assert.Equal(RelationDirection.Child, replaced.RelationDirection);

            var refused = new RelationSelection(findRule, findRule.RelationDef.ParentText, RelationDirection.Parent);
            // A selection with no other option, whose rule fits no pair of two Staff objects,
            // gives false.
            Assert.False(UtilFunctions.ValidateRelation(ref refused, session, staff, staff));
        }

        [Fact]
        public void ObjectAttributes_ListsEachClassAttributeWithItsDataType()
        {
            // The session is opened only for its connection string. The query runs on a separate
            // DbManager connection, which is closed after the reader is disposed.
            var dbm = new DbManager(_site.Open().ConnectionString);
            var rows = new List<(int ClassId, int AttributeDefId, string Label, ZentafenDataType DataType)>();
            using (var reader = dbm.ExecuteReader(Zentafen.DataAccess.Properties.Resources.Select_ObjectAttributes))
                while (reader.Read())
                    rows.Add((reader.GetInt32(reader.GetOrdinal("ClassId")), reader.GetInt32(reader.GetOrdinal("AttributeDefId")),
                        reader.GetString(reader.GetOrdinal("Label")), Enum.Parse<ZentafenDataType>(reader.GetString(reader.GetOrdinal("DataType")))));
            dbm.Close();

            // Nine attribute rows in all, six of them on class 10, the class the first test reads
            // as Find.
            Assert.Equal(9, rows.Count);
            Assert.Equal(6, rows.Count(r => r.ClassId == 10));
            Assert.Contains((10, 12, "Weight", ZentafenDataType.Decimal), rows);
            Assert.Contains((3, 52, "Group", ZentafenDataType.String), rows);
        }

        [Theory]
        [InlineData("Selection 2", "Selection 3")]
        [InlineData("Table9", "Table10")]
        [InlineData("Finds", "Finds 2")]
        public void IncrementEndNumber_RaisesTheTrailingNumberOrAddsOne(string name, string expected) =>
            Assert.Equal(expected, UtilFunctions.IncrementEndNumber(name));

        [Fact]
        public void SetZValue_UnderACommaCulture_GivesBackTheHeightTheDialogShows()
        {
            var culture = CultureInfo.CurrentCulture;
            // sv-SE writes decimals with a comma, so 12.5 shows as 12,5 and has to be parsed back
            // under the same culture.
            CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
            try
            {
                var zValue = new SetZValueViewModel(new CoordinateZ(1, 2, 12.5));
                // The dialog's box shows the height in the current culture and binds it back.
                zValue.ZValueString = zValue.ZValue.ToString(CultureInfo.CurrentCulture);
                // Getting 12.5 back shows the text was parsed with the current culture; a parse
                // that ignored it would not read 12,5 as 12.5.
                Assert.Equal(12.5, zValue.ZValue);
            }
            finally
            {
                // CurrentCulture belongs to the thread and later tests on it would inherit it, so
                // the old culture is put back even when an assertion fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CreateSquare_LengthClearedAfterAValidOne_DisablesOk()
        {
            var square = new CreateSquareViewModel { SideLengthString = "5" };
            // Clearing the box after a valid length must not leave the earlier 5 in force. The OK
            // command is checked right after the change.
            square.SideLengthString = "";
            Assert.False(square.OkCommand.CanExecute(null));
        }

        [Fact]
        public void FieldNode_CheckedAfterTheFieldWasHiddenElsewhere_ShowsTheFieldAgain()
        {
            var field = new TableField("Depth", true, TableFieldDataType.Double, "Depth", 8);
            var node = new TableFieldTreeItem(field);
            // The field is hidden directly, not through the node, so checking the node has to
            // write IsVisible back to the field instead of relying on what the node held before.
            field.IsVisible = false;
            node.IsChecked = true;
            Assert.True(field.IsVisible);
        }
    }
}
