/*
 * Contract to load or reload definitions, get a meta id from a default, and add an int mapping.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common.Interfaces
{
    public interface ISysDefs
    {
        int GetMetaId(int defaultMetaId);
        bool Load();
        void ReLoad();
        void AddExisting(System.Collections.Generic.SortedList<int, int> slSysDefMapping);
    }
}
