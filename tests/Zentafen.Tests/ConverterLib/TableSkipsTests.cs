/*
 * Checks that a row-skip filter skips only the ids in its set, and reads the caller's set live, so
 * an id added later is skipped too.
 */
using Zentafen.Converter.Lib;
using Xunit;

namespace Zentafen.Tests.ConverterLib
{
    public class TableSkipsTests
    {
        [Fact]
        public void SkipsOnlyTheListedIdsAndFollowsTheCallersSet()
        {
            var ids = new HashSet<int> { 7 };
            var info = new TableRowSkipInfo("Object", 0, ids);
            Assert.True(info.SkipRow(7));
            Assert.False(info.SkipRow(8));
            ids.Add(8);
            Assert.True(info.SkipRow(8));
        }
    }
}
