/*
 * Pairs a table name with its database manager; Schema is assigned separately.
 */
namespace Zentafen.Converter.Lib
{
	public class PgTable
	{
		PgDbManager _db;
		public string Name;
		public string Schema;

		public PgTable(PgDbManager db, string name)
		{
			this._db = db;
			this.Name = name;
		}

	}
}
