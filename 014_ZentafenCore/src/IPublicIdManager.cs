/*
 * Reserves, checks and releases public ids by class, id segment or explicit value. CheckIdSegment
 * takes the segment by ref, so a call may change the caller's variable, and it reports failure
 * through errorMessage.
 */
using System;

namespace Zentafen.Db.Common
{
    public interface IPublicIdManager
    {
        int ReserveNextPublicId(IClassDef classDef);
        bool TryReservePublicId(int publicId);
        bool ReservePublicId(int publicId);
        int ReserveNextPublicId(IdSegment segment);
        
        void CleanupOldReservedIds();
        void CleanupMyReservedIds(int userId, DateTime? fromDateTime = null);

        IdSegment GetIdSegment(IClassDef classDef);
        bool CheckIdSegment(int id, ref IdSegment segment, out string errorMessage);

        void ReleasePublicId(int publicId);
    }
}
