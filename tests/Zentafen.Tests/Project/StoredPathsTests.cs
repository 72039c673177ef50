/*
 * Builds a project with one missing database file, one existing map and one missing map. It then
 * checks that ValidateStoredPaths reports only the two missing paths, in order, each pointing back
 * to the content it came from.
 */
using Xunit;
using Zentafen.Project;

namespace Zentafen.Tests.Project
{
    /// <summary>
    /// The path checks 011 runs on a project it opens (ZentafenProject.Load, then
    /// ValidateStoredPaths).
    /// </summary>
    public class StoredPathsTests
    {
        [Fact]
        public void Validate_ReportsMissingIdfAndMissingMap_NotAnExistingMap()
        {
            string dir = Directory.CreateTempSubdirectory("zentafen-paths-").FullName;
            try
            {
                string file = Path.Combine(dir, "Site1.ipf");
                File.WriteAllText(file,
                    "<IntrasisProject xmlns=\"http://www.zalmerex.se/Intrasis\">" +
                    "<CreationDate>2021-03-04T05:06:07</CreationDate><GISViewContents /></IntrasisProject>");
                // The file holds no database view, so the views are set in memory after loading.
                var project = ZentafenProject.Load(file, true);
                string missingIdf = Path.Combine(dir, "old place", "Site1.idf");
                string map = Path.Combine(dir, "Found.qgs");
                // Only this map file exists; the idf and Lost.qgs never do.
                File.WriteAllText(map, "<qgis />");
                // Built in memory: a loaded view's scene content reads WPF types.
                project.DatabaseViewContent = new DatabaseViewContent { IdfFileName = missingIdf };
                project.GISViewContents.Add(new GisViewContent(1) { MapFileName = map });
                project.GISViewContents.Add(new GisViewContent(2) { MapFileName = Path.Combine(dir, "Lost.qgs") });

                // The database entry comes first, then the views in list order. The existing map
                // at index 0 is left out, so the lost map is missing[1] and refers to view index
                // 1.
                var missing = project.ValidateStoredPaths();

                Assert.Equal(2, missing.Count);
                Assert.Equal(missingIdf, missing[0].Path);
                Assert.True(missing[0].IdfMissing);
                Assert.Same(project.DatabaseViewContent, missing[0].DatabaseViewContent);
                Assert.Equal(Path.Combine(dir, "Lost.qgs"), missing[1].Path);
                Assert.Same(project.GISViewContents[1], missing[1].GisViewContent);
                Assert.False(missing[1].IdfMissing);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
