using System.IO;
using Norbezo.Utils;
using Xunit;

namespace Tests
{
    public class PathCheckTests
    {
        [Fact]
        public void EachSetKnowsItsExtensionsInAnyCaseAndAsBareExtension()
        {
            Assert.True(PathCheck.IsPdf(@"C:\docs\report.PDF"));
            Assert.True(PathCheck.IsPdf(".PDF"));
            Assert.True(PathCheck.IsDoc("letter.docx"));
            Assert.True(PathCheck.IsImage("/photos/beach.Jpeg"));
            Assert.True(PathCheck.IsExcel("sheet.XLSX"));
            Assert.True(PathCheck.IsVideo("clip.mov"));
            Assert.True(PathCheck.IsNote("todo.txt"));
            Assert.True(PathCheck.IsObj("model.obj"));
            Assert.True(PathCheck.IsWeb(""));
            Assert.True(PathCheck.IsThreeD(""));

            Assert.False(PathCheck.IsPdf("report.docx"));
            Assert.False(PathCheck.IsImage("beach.jpg.txt"));
            Assert.False(PathCheck.IsWeb("page.pdf"));
        }

        [Fact]
        public void IsFolderIsTrueForAFolderOnly()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var file = Path.Combine(folder, "note.txt");
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, "note");
            try
            {
                Assert.True(PathCheck.IsFolder(folder));
                Assert.False(PathCheck.IsFolder(file));
                Assert.False(PathCheck.IsFolder("/"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
