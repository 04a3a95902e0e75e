using System;
using System.IO;
using System.Linq;
using Norbezo.Utils;
using Xunit;

namespace Tests
{
    public class PDFsTests
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

        [Fact]
        public void EachPageBecomesAJpegAndEarlierPagesGo()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(_folder + "pdf003.jpg", "left from an earlier render");
            File.WriteAllText(_folder + "notes.txt", "kept");
            try
            {
                PDFs.GenerateImageFromPdf(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TwoPages.pdf"), _folder);

                var names = Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(n => n);
                Assert.Equal(new[] { "notes.txt", "pdf001.jpg", "pdf002.jpg" }, names);
                foreach (var page in new[] { "pdf001.jpg", "pdf002.jpg" })
                {
                    // Every JPEG starts with the SOI marker FF D8 FF.
                    Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(_folder + page).Take(3));
                }
            }
            finally
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void AMissingPdfLeavesTheNewFolderEmpty()
        {
            try
            {
                PDFs.GenerateImageFromPdf(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Missing.pdf"), _folder);

                Assert.Empty(Directory.GetFileSystemEntries(_folder));
            }
            finally
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
