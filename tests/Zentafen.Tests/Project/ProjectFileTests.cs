using System.Runtime.Serialization;
using Xunit;
using Zentafen.Project;
using Zentafen.Project.Tables;

namespace Zentafen.Tests.Project
{
    /// <summary>
    /// A project saved as an .ipf and opened again through ZentafenProject's own serializer.
    /// </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void SaveAs_ThenLoad_GivesTheProjectBack()
        {
            string dir = Directory.CreateTempSubdirectory("zentafen-ipf-").FullName;
            try
            {
                // A project file as SaveAs writes it (the public constructor reads the options,
                // which hold WPF colours).
                string first = Path.Combine(dir, "Site1.ipf");
                File.WriteAllText(first,
                    "<IntrasisProject xmlns=\"http://www.zalmerex.se/Intrasis\">" +
                    "<CreationDate>2021-03-04T05:06:07</CreationDate><DataFolder>D:\\Data</DataFolder>" +
                    "<GISViewContents /></IntrasisProject>");
                var project = ZentafenProject.Load(first, true);

                string second = Path.Combine(dir, "Site2.ipf");
                Assert.True(project.SaveAs(null, second));
                var loaded = ZentafenProject.Load(second, true);

                Assert.Equal("Site2", loaded.Name);
                Assert.Equal(second, loaded.IpfFilePath);
                Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), loaded.CreationDate);
                Assert.Equal(@"D:\Data", loaded.DataFolder);
                Assert.False(loaded.IsNew);
                Assert.False(loaded.IsModified);
                Assert.Empty(loaded.GISViewContents);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void StoredTableField_CancelledEditKeepsItsNameAndVisibility()
        {
            // A table's field as the project file stores it (DataContractSerializer), read back.
            var serializer = new DataContractSerializer(typeof(TableField));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, new TableField("Depth", true, TableFieldDataType.Double, "Depth (m)", 10));
            stream.Position = 0;
            var field = (TableField)serializer.ReadObject(stream);

            // As the table properties dialog does when its field dialog is cancelled.
            Assert.False(field.IsDirty);
            field.Reset(true);
            Assert.Equal(("Depth", true), (field.Name, field.IsVisible));
        }

        [Fact]
        public void Load_MissingFile_GivesNull()
        {
            Assert.Null(ZentafenProject.Load(Path.Combine(Path.GetTempPath(), "no-such-project.ipf")));
        }
    }
}
