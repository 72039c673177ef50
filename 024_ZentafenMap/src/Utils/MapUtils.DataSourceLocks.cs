using System.Collections.Generic;

namespace Zentafen.Map.Utils
{
    public static partial class MapUtils
    {
        private static readonly Dictionary<string, (object lockObject, int users)> _dataSourceLocks = new();

        /// <summary>
        /// The object to lock on while a data source (a file or database) is read; every caller
        /// of one data source gets the same object until all have released it.
        /// </summary>
        public static object GetDataSourceLockObject(this string dataSource)
        {
            lock (_dataSourceLocks)
            {
                var key = dataSource ?? "";
                var entry = _dataSourceLocks.TryGetValue(key, out var e) ? e : (new object(), 0);
                _dataSourceLocks[key] = (entry.Item1, entry.Item2 + 1);
                return entry.Item1;
            }
        }

        public static void ReleaseDataSourceLockObject(this string dataSource)
        {
            lock (_dataSourceLocks)
            {
                var key = dataSource ?? "";
                if (!_dataSourceLocks.TryGetValue(key, out var entry))
                    return;
                if (entry.users <= 1)
                    _dataSourceLocks.Remove(key);
                else
                    _dataSourceLocks[key] = (entry.lockObject, entry.users - 1);
            }
        }
    }
}
