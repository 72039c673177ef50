/*
 * Adds helpers to IConnectService: one loads an author by id, and the other checks an application
 * data folder id and falls back to the AppData folder.
 */
using Zentafen.Core.Db;
using NHibernate;
using static Zentafen.Core.Db.RelatedBosKeys;

namespace Zentafen.Core.Db
{
    public static class IConnectServiceExtensions
    {

     
        public static author GetAuthor(this IConnectService connectService, int authorId)
        {
            author? result = null;
            connectService.ExecuteWithSession(session =>
            {
                result = session.Get<author>(authorId);
                // Returning null only satisfies the Func signature; the loaded entity leaves
                // through the captured result variable.
                return null;
            });
            return result!;
        }

        public static int? ValidateAndFixAppDataFolder(this IConnectService connectService, int? fId)
        {
            string sql = @"SELECT Count(*) From aafilelibrary WHERE FolderId = :fId AND TypeBit = 5";
            int? result = connectService.ExecuteQuery<int?>(sql, new { fId });
            // When no folder with TypeBit 5 matches fId, the AppData folder is looked up,
            // applications pointing at fId are repointed to it, and its id is returned; the result
            // is null if that folder is absent.
            if (result == 0)
            {
                sql = $"SELECT FolderId From aafilelibrary WHERE Filename = 'AppData' AND TypeBit = 5";
                var appDataId = connectService.ExecuteQuery<int?>(sql);
                if (appDataId != null)
                {
                    sql = "UPDATE applications SET AppDataFolderId = :appDataId WHERE AppDataFolderId = :fId";
                    _ = connectService.ExecuteQuery<int?>(sql, new { appDataId, fId });

                    return appDataId;
                }
                return null;
            }
            else
                return fId;
        }

      
    }
}
