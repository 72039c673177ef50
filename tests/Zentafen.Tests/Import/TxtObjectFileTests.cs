/*
 * Runs the object-file import path against a model database. A class gets a new decimal attribute,
 * a text file becomes a DataTable, its columns are mapped to attributes, and each row is validated
 * to give one error string per row. The attribute is written and committed through an
 * initialization session that is closed before the user session opens.
 */
using System;
using System.IO;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Tests.NHibernate;
using Zentafen.Translations;
using Xunit;

namespace Zentafen.Tests.Import
{
    /// <summary>
    /// The object-file side of the import wizard: a tab-separated text file read as
    /// TxtImportFile reads it, its columns mapped to the attributes of a class of a site database,
    /// each row checked, read through the two calls TableIO.FileToDataTable makes around its TableSource.
    /// </summary>
    [Collection("postgres")]
    public class TxtObjectFileTests : IClassFixture<ModelDatabase>
    {
        private readonly ModelDatabase _db;

        public TxtObjectFileTests(ModelDatabase db)
        {
            _db = db;
        }

        private static string WriteTemp(string text)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void TextObjectFileRowsAreCheckedAgainstTheClassAttributes()
        {
            // A decimal attribute on the find class, made as the meta model editor makes one.
            var init = DbSession.OpenIdfFileForDbInitialization(_db.Idf);
            IAttributeDef depth;
            using (var tx = init.DbFacade.BeginTransaction())
            {
                // The attribute is created first and given its Decimal type afterwards, all inside
                // the transaction that is committed below.
                depth = init.DbFacade.MetaDAO.CreateAttributeDef("Depth", "Depth", null);
                depth.ZentafenDataType = ZentafenDataType.Decimal;
                // Connecting the attribute to the find class's object definition is what lets the
                // validation find it by its meta id.
                init.DbFacade.Get<IClassDef>(_db.Find.MetaId).ObjectDef.ConnectAttributeDef(depth, true);
                tx.Commit();
            }
            init.Close();

            var file = WriteTemp("ZentafenId\tName\tMaterial\tDepth\n12\tF12\tFlint\t0.25\n13\tF13\tBone\tdeep\n");
            var session = _db.Open();
            try
            {
                Assert.True(session.ZentafenLogin("bo", "bopass"));
                var find = session.DbFacade.Get<IClassDef>(_db.Find.MetaId);
                // The file is read into an ITable first, then converted to a DataTable named
                // objects.
                var table = TableIO.ConvertITableToDataTable(TableIO.TxtToITable(file), "objects");
                var mapping = new ObjectFileMapping { IdField = "ZentafenId" };
                // Mappings are keyed by attribute meta id, each pointing to a pair of column
                // names. IdField names the column that holds the object id.
                mapping.ClassAttributeFieldMappings.Add(_db.Material.MetaId, Tuple.Create("Material", "Material"));
                mapping.ClassAttributeFieldMappings.Add(depth.MetaId, Tuple.Create("Depth", "Depth"));

                // The id column comes back as an int, not text, so numeric columns are typed on
                // reading.
                Assert.Equal(12, table.Rows[0]["ZentafenId"]);
                var errors = table.Rows.Cast<System.Data.DataRow>().Select(row =>
                {
                    // Only the row, the mapping and the class are passed; the other arguments are
                    // null.
                    ImportUtils.ValidateAttributes(null, row, mapping, find, null, out var error);
                    return error;
                }).ToList();
                // The first row fits both mapped attributes, so its error is empty rather than
                // null.
                Assert.Equal("", errors[0]);
                // Depth deep is not a decimal. The message is built from the data type and the
                // offending value and ends with a newline.
                Assert.Equal(string.Format(Strings.IncorrectDataType_0_ForValue_1_, ZentafenDataType.Decimal, "deep") + "\n", errors[1]);
            }
            finally
            {
                session.Close();
                File.Delete(file);
            }
        }

        [Fact]
        public void TextObjectFileWithANonNumericIdIsRefused()
        {
            var file = WriteTemp("ZentafenId\tName\n12\tF12\nx\tF13\n");
            try
            {
                // A non-numeric value in the ZentafenId column refuses the whole file at
                // construction, with a translated message naming the file.
                var ex = Assert.Throws<IOException>(() => new TxtImportFile(null, file));
                Assert.Equal(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(file)), ex.Message);
            }
            finally { File.Delete(file); }
        }
    }
}
