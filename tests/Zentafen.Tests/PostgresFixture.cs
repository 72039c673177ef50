using Npgsql;
using Xunit;

namespace Zentafen.Tests
{
    /// <summary>
    /// The PostgreSQL server the database tests use: ZENTAFEN_TEST_PG holds its connection
    /// string (a superuser on this machine, for example
    /// "Host=localhost;Port=5432;Username=postgres;Password=postgres").
    /// </summary>
    public class PostgresFixture
    {
        public string ConnectionString { get; } = Environment.GetEnvironmentVariable("ZENTAFEN_TEST_PG")
            ?? "Host=localhost;Port=5432;Username=postgres;Password=postgres";

        public NpgsqlConnectionStringBuilder Builder => new NpgsqlConnectionStringBuilder(ConnectionString);

        public NpgsqlConnection Open(string database = "postgres")
        {
            var b = Builder;
            b.Database = database;
            var c = new NpgsqlConnection(b.ConnectionString);
            c.Open();
            return c;
        }
    }

    [CollectionDefinition("postgres")]
    public class PostgresCollection : ICollectionFixture<PostgresFixture> { }
}
