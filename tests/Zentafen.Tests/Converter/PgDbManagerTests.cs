using System.Data;
using Npgsql;
using Xunit;
using Zentafen.Converter.Lib;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.Converter
{
    /// <summary>
    /// The PostgreSQL half of a conversion: old rows, handed over as a reader the way the SQL
    /// Server side reads them, written into a new site database.
    /// </summary>
    [Collection("postgres")]
    public class PgDbManagerTests
    {
        private readonly PostgresFixture _server;

        public PgDbManagerTests(PostgresFixture server)
        {
            _server = server;
        }

        private static DataTableReader Rows(string columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var c in columns.Split(','))
                table.Columns.Add(c.Split(':')[0], c.Split(':')[1] == "int" ? typeof(int) : c.Split(':')[1] == "short" ? typeof(short) : typeof(string));
            foreach (var r in rows)
                table.Rows.Add(r);
            return table.CreateDataReader();
        }

        private static ColumnSchema Col(TableSchema ts, string name, string type, bool onlyInNewSchema = false)
        {
            var col = new ColumnSchema(ts, onlyInNewSchema, name, type);
            ts.Columns.Add(col);
            return col;
        }

        [Fact]
        public void WritesOldRowsRenamedRetypedAndSkipped_AndSplitsMultipleAttributes()
        {
            string name = "zt_conv_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var dbMgr = new PgDbManager(_server.ConnectionString);
            try
            {
                dbMgr.CreateDatabase(name, null, true);
                dbMgr.AddCounters(new SortedList<string, int> { { "attribute_attributeid_seq", 100 }, { "attributevalue_attributevalueid_seq", 1 } });
                dbMgr.CreateTables();

                // Object as the converter reshapes it: Id becomes PublicId, SubClassid is renamed,
                // IsRegistered is dropped, Origin only exists in the new table.
                var obj = new TableSchema("Object") { Columns = new List<ColumnSchema>() };
                Col(obj, "ObjectId", "int");
                Col(obj, "ClassId", "int");
                Col(obj, "SubClassid", "int").NewColumnName = "SubClassId";
                Col(obj, "Id", "int").NewColumnName = "PublicId";
                Col(obj, "IsRegistered", "smallint").ToBeRemoved = true;
                Col(obj, "Origin", "int", true).ColumnValueSource = ColumnValueSource.LockupTable;
                var skip = new TableRowSkipInfo("Object", 0, new HashSet<int> { 2, 3 });
                skip.LogDeleteIds.Add(3, "Object 3 {left} out");
                var logged = new List<string>();
                int written = dbMgr.WriteTableWithValueCallback(obj,
                    Rows("ObjectId:int,ClassId:int,SubClassid:int,Id:int,IsRegistered:short",
                        new object[] { 1, 10, DBNull.Value, 7, (short)-1 }, new object[] { 2, 10, 11, 8, (short)0 }, new object[] { 3, 10, 11, 9, (short)0 }),
                    (ts, reader, col) => (int)reader["ObjectId"] * 100,
                    (type, format, args) => logged.Add(string.Format(format, args)),
                    new SortedList<string, TableRowSkipInfo> { { "Object", skip } });

                // GeoObjectDef: a char column filled with a number, a boolean from a flag.
                var god = new TableSchema("GeoObjectDef") { Columns = new List<ColumnSchema>() };
                Col(god, "MetaId", "int");
                Col(god, "Code", "char").ColumnValueSource = ColumnValueSource.LockupTable;
                Col(god, "IsVisible", "boolean", true).ColumnValueSource = ColumnValueSource.LockupTable;
                dbMgr.WriteTableWithValueCallback(god, Rows("MetaId:int,Code:string", new object[] { 38, "5" }),
                    (ts, reader, col) => col.ColumnName == "Code" ? 3 : 0, null, null);

                dbMgr.BuildMultipleAttributes(Rows("AttributeId:int,ObjectId:int,MetaId:int,Label:string,Unit:string,Value:string",
                    new object[] { 5, 1, 40, "Find", null, "a" }, new object[] { 5, 1, 40, "Find", null, "b" }), out int attributes, out int values);

                Assert.Equal(1, written);
                Assert.Equal(new[] { "Object 3 {left} out" }, logged);
                using var c = _server.Open(name);
                Assert.Equal("1 10  7 100", new NpgsqlCommand("SELECT concat_ws(' ', \"ObjectId\", \"ClassId\", coalesce(\"SubClassId\"::text, ''), \"PublicId\", \"Origin\") FROM \"Object\"", c).ExecuteScalar());
                Assert.Equal("3 False", new NpgsqlCommand("SELECT \"Code\" || ' ' || initcap(\"IsVisible\"::text) FROM \"GeoObjectDef\"", c).ExecuteScalar());
                Assert.Equal((2, 2), (attributes, values));
                Assert.Equal("5:a 100:b", new NpgsqlCommand("SELECT string_agg(a.\"AttributeId\" || ':' || v.\"Value\", ' ' ORDER BY v.\"Value\") FROM \"Attribute\" a JOIN \"AttributeValue\" v USING (\"AttributeId\") WHERE a.\"ObjectId\" = 1", c).ExecuteScalar());
            }
            finally
            {
                dbMgr.Close();
                SiteDatabase.Drop(_server, name);
            }
        }

        [Fact]
        public void ReservedWords_AreThoseOfPostgreSql_WhateverTheCase()
        {
            Assert.True(PgReservedWords.IsWordReserved("select"));
            Assert.True(PgReservedWords.IsWordReserved("Join"));
            Assert.False(PgReservedWords.IsWordReserved("Name"));
        }
    
        [Fact]
        public void CleanupFailedConversion_DropsTheHalfMadeDatabaseAndItsSiteFolder()
        {
            var dir = Directory.CreateTempSubdirectory("zt_conv").FullName;
            var converter = new Zentafen.Converter.Lib.Converter(
                new IsfFile { Database = "zt_conv_" + Guid.NewGuid().ToString("N")[..8] }, dir, _server.Builder);
            using (var c = _server.Open())
                new NpgsqlCommand($"CREATE DATABASE \"{converter.DatabaseName}\"", c).ExecuteNonQuery();
            Assert.True(Directory.Exists(Path.Combine(dir, converter.DatabaseName)));

            converter.CleanupFailedConversion();

            Assert.False(Directory.Exists(Path.Combine(dir, converter.DatabaseName)));
            using (var c = _server.Open())
            {
                var cmd = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @n", c);
                cmd.Parameters.AddWithValue("n", converter.DatabaseName);
                Assert.Equal(0L, (long)cmd.ExecuteScalar());
            }
        }
    }
}
