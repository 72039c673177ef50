/*
 * Tests SummationData over a DataTable of file values keyed by object id. RunObjectFilter returns
 * how many file objects pass the filter. PerformSummation then groups them and sums their values,
 * and GenerateRowValues reports the rows it makes. A second test writes a SummationData with
 * DataContractSerializer and reads it back, calling UnLoadEntities before writing and LoadEntities
 * after reading, then filters again. A third checks that
 * SummationObjectTable.SetExternalTableFields copies the file row of an object into a MapWinGIS
 * table row. Objects come from DataAccessTests.MakeFind on a session of the DataAccessSite class
 * fixture, and the class runs in the "postgres" collection.
 */
using System.Data;
using System.Runtime.Serialization;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Project.Tables;
using Zentafen.Tests.DataAccess;

namespace Zentafen.Tests.Project
{
    /// <summary>
    /// The summation 011's wizard runs over a table of values read from a file (an IntrasisId
    /// column and a value column): SummationData set as the wizard's steps set it, then the
    /// object filter (step 4) and the summation (step 9).
    /// </summary>
    [Collection("postgres")]
    public class SummationTests : IClassFixture<DataAccessSite>
    {
        /// <summary>
        /// xUnit creates one fixture for the whole class, so every test works on the same database.
        /// Each test therefore makes a find with its own name: "amber", "jet" or "opal".
        /// </summary>
        private readonly DataAccessSite _site;

        public SummationTests(DataAccessSite site)
        {
            _site = site;
        }

        [Fact]
        public void FileDataSummation_SumsTheValuesOfChildAndParentOntoTheParentWithGeoObject()
        {
            var created = DataAccessTests.MakeFind(_site.Open("anna", "secret"), "amber");
            int parentId = created.PublicId;
            // MakeFind gives a parent with exactly one child, and Single fails the test otherwise.
            int childId = created.Children.Single().Child.PublicId;

            var values = new DataTable("Weights");
            values.Columns.Add("IntrasisId", typeof(int));
            values.Columns.Add("Weight", typeof(double));
            values.Rows.Add(parentId, 4.0);
            values.Rows.Add(childId, 3.0);
            values.Rows.Add(999999, 100.0); // no such object: left out
            values.Rows.Add(DBNull.Value, 1.0); // no IntrasisId: left out

            var session = _site.Open();
            var facade = (DbaFacade)session.DbFacade;
            // IdxIntrasisId 0 points at the IntrasisId column. The numerical attribute wraps
            // column 1 under key 1, the key read back below.
            var sum = new SummationData(null)
            {
                FileData = values,
                IdxIntrasisId = 0,
                RelationType = facade.Get<IRelationTypeDef>(20),
                FilterAttribute = new FilterAttribute { Values = new List<string>() },
                AdditionalFilterAttributes = new List<FilterAttribute>(),
                NumericalAttributes = new List<DefViewModel> { new DefViewModel(values.Columns[1], 1) },
                SummationType = SummationType.NearestGeoObject,
                SummationClasses = new List<IClassDef> { facade.Get<IClassDef>(10) },
                SummationSubClasses = new List<ISubClassDef>(),
            };

            // Two objects pass: the parent and child rows. The 999999 row and the null row are not
            // counted.
            Assert.Equal(2, sum.RunObjectFilter(session, null));
            sum.PerformSummation(session);

            // The child is summed onto its parent: one group, two grouped objects, and total 4.0 +
            // 3.0 = 7.0 under key 1 with an empty second key.
            var group = Assert.Single(sum.SummationGroups);
            Assert.Equal(parentId, group.GroupByObject.PublicId);
            Assert.Equal(2, group.GroupedObjects.Count);
            Assert.True(group.SummedAttributes.TryGetValue(1, string.Empty, out double total));
            Assert.Equal(7.0, total);
            // The summation wizard's last step: one row for the group and its geometry type.
            Assert.Equal(1, sum.GenerateRowValues());
        }

        [Fact]
        public void ReopenedSummation_RefreshedFromTheScene_StillFiltersOnItsAdditionalAttribute()
        {
            var session = _site.Open("anna", "secret");
            DataAccessTests.MakeFind(session, "jet");
            var facade = (DbaFacade)session.DbFacade;
            var sum = new SummationData(null)
            {
                Class = facade.Get<IClassDef>(10),
                FilterAttribute = new FilterAttribute { Values = new List<string>() },
                AdditionalFilterAttributes = new List<FilterAttribute>
                {
                    new FilterAttribute { AttributeDef = facade.Get<IAttributeDef>(11), Values = new List<string> { "jet" } },
                },
                SummationGroups = new List<SummationGroup>(),
                ObjectSummations = new List<ObjectSummationData>(),
            };
            // Only the "jet" object matches the additional attribute, although the shared database
            // also holds the other tests' finds.
            Assert.Equal(1, sum.RunObjectFilter(session, null));

            // Saved in the project file and opened again, then refreshed as SceneTable does.
            sum.UnLoadEntities();
            // UnLoadEntities comes before writing, and LoadEntities re-resolves the reopened copy
            // against the session before it is filtered again.
            var serializer = new DataContractSerializer(typeof(SummationData));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, sum);
            stream.Position = 0;
            var reopened = (SummationData)serializer.ReadObject(stream);
            reopened.LoadEntities(session);

            // The same count of 1 shows the additional filter attribute and its value survived the
            // round trip.
            Assert.Equal(1, reopened.RunObjectFilter(session, null));
        }

        [Fact]
        public void SummationTable_CopiesTheFileRowOfTheObjectPastARowWithNoIntrasisId()
        {
            var created = DataAccessTests.MakeFind(_site.Open("anna", "secret"), "opal");
            var values = new DataTable("Weights");
            // The id column is a string here, and the first row's id is empty. The lookup must
            // pass that row, with 1.0, to reach the object's row with 4.0.
            values.Columns.Add("IntrasisId", typeof(string));
            values.Columns.Add("Weight", typeof(double));
            values.Rows.Add("", 1.0);
            values.Rows.Add(created.PublicId.ToString(), 4.0);
            var summationTable = new SummationObjectTable { Source = new GisSource { SummationData = new SummationData(null) { FileData = values } } };

            // The table row of the object as ReloadSource fills it: Weight in field 0.
            var table = new MapWinGIS.Table();
            // One double field named "Weight" at index 0. EditInsertRow sets rowIdx to the new
            // row's index through ref.
            table.EditAddField("Weight", MapWinGIS.FieldType.DOUBLE_FIELD, 2, 10);
            int rowIdx = 0;
            table.EditInsertRow(ref rowIdx);
            // The dictionary maps the file column name "Weight" to table field 0.
            summationTable.SetExternalTableFields(table, rowIdx, new Dictionary<string, int> { ["Weight"] = 0 }, created);

            // The cell holds the object's 4.0, not the 1.0 of the row with an empty id.
            Assert.Equal(4.0, table.get_CellValue(0, rowIdx));
        }
    }
}
