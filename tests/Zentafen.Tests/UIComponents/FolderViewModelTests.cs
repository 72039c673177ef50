/*
 * Checks the selection rules of the backup dialog's folder tree on a small temp tree. Unticking a
 * folder unticks everything below it. Ticking a folder ticks its ancestors and leaves their other
 * children as they were.
 */
using System.IO;
using Zentafen.UIComponents.Dialogs;
using Xunit;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// The backup dialog's folder tree decides which site folders go into the backup zip.
    /// </summary>
    public sealed class FolderViewModelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates the class once per test, so each test gets its own temp folder, deleted in
        /// Dispose.
        /// </summary>
        private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory("zentafen-folders-");

        public void Dispose() => _root.Delete(true);

        private FolderViewModel Tree()
        {
            Directory.CreateDirectory(Path.Combine(_root.FullName, "Documents", "A"));
            Directory.CreateDirectory(Path.Combine(_root.FullName, "Documents", "B", "C"));
            return new FolderViewModel(new DirectoryInfo(Path.Combine(_root.FullName, "Documents")), null);
        }

        private static FolderViewModel Child(FolderViewModel folder, string name) => folder.Children.Single(c => c.Name == name);

        [Fact]
        public void DeselectingAFolderDeselectsItsSubtree()
        {
            var documents = Tree();
            // A new tree starts fully ticked.
            Assert.True(Child(Child(documents, "B"), "C").IsSelected);

            documents.IsSelected = false;

            Assert.False(Child(documents, "A").IsSelected);
            Assert.False(Child(Child(documents, "B"), "C").IsSelected);
        }

        [Fact]
        public void SelectingAFolderSelectsItsParentsButNotTheirOtherChildren()
        {
            var documents = Tree();
            documents.IsSelected = false;

            // Ticking C reticks B and Documents but not A.
            Child(Child(documents, "B"), "C").IsSelected = true;

            Assert.True(documents.IsSelected);
            Assert.True(Child(documents, "B").IsSelected);
            Assert.False(Child(documents, "A").IsSelected);
        }
    }
}
