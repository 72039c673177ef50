/*
 * Declares the public DbTagGenerator class, which has no members.
 */
using Zentafen.Core.Db;



namespace Zentafen.Core.Db
{
    public class DbTagGenerator
    {



    }
}
