/*
 * Reads an old-format project file through the aliased ZentafenProject.Load and checks what it
 * gives back. The first test writes a small XML file to a temporary folder, loads it and checks
 * the name, flags and views. The second writes a file with another root element and expects null.
 * Each test deletes what it wrote in finally.
 */
using Xunit;
using OldProject = Zentafen.ProjectConversion.Project.ZentafenProject;

namespace Zentafen.Tests.Project
{
    /// <summary>
    /// An old-format project file (XmlSerializer, the model 027 keeps) read the way
    /// Converter.LoadAndConvert reads it before converting.
    /// </summary>
    public class OldProjectTests
    {
        [Fact]
        public void Load_OldFormatFile_GivesDatabaseAndViews_NameFromFileName()
        {
            string dir = Directory.CreateTempSubdirectory("zentafen-oldipf-").FullName;
            try
            {
                string file = Path.Combine(dir, "Site1.ipf");
                // The element names and namespace must match what Load deserializes; the XML holds
                // no name, so Site1 must come from the file name.
                File.WriteAllText(file,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<IntrasisProject xmlns=\"http://www.heritage.example/Intrasis\">" +
                    "<CreationDate>2011-05-04T10:00:00</CreationDate><DataFolder>C:\\Data</DataFolder>" +
                    "<DatabaseViewContent><Name>Db</Name><IdfFileName>C:\\Sites\\S1.idf</IdfFileName></DatabaseViewContent>" +
                    "<GISViewContents><GISViewContent><Name>Plan</Name><MapFileName>C:\\Sites\\Plan.mxd</MapFileName>" +
                    "<Tables /><Layers /></GISViewContent></GISViewContents>" +
                    "</IntrasisProject>");

                var p = OldProject.Load(file);

                Assert.NotNull(p);
                Assert.Equal("Site1", p.Name);
                // A project read from disk is neither new nor modified.
                Assert.False(p.IsNew);
                Assert.False(p.IsModified);
                Assert.Equal(@"C:\Sites\S1.idf", p.DatabaseViewContent!.IdfFileName);
                var view = Assert.Single(p.GISViewContents);
                Assert.Equal("Plan", view.Name);
                // Each GIS view points back to the project that loaded it.
                Assert.Same(p, view.ZentafenProject);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Load_NotAProjectFile_GivesNull()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "<Other />");
                // A root element other than the project one gives null rather than an exception.
                Assert.Null(OldProject.Load(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
