/*
 * Renders each page of a PDF into JPEG files named pdf001.jpg, pdf002.jpg and so on, after
 * creating the folder or clearing earlier pdf-prefixed files from it; Ghostscript does the
 * rendering at A4 size and 156 by 156 resolution.
 */
using GhostscriptSharp;
using GhostscriptSharp.Settings;
using System;
using System.IO;
using System.Linq;

namespace Norbezo.Utils
{
    public static class PDFs
    { 
        public static void GenerateImageFromPdf( string pdfFile, string folderpath)
        {
            if (!Directory.Exists(folderpath))
            {
                Directory.CreateDirectory(folderpath);
            }
            else
            {
                // Old pdf* files are removed even when pdfFile turns out to be missing below, so a
                // missing input leaves the folder with no images.
                foreach (var file in Directory.GetFiles(folderpath).Where(f => Path.GetFileName(f)?.StartsWith("pdf") == true))
                {
                    File.Delete(file);
                }
            }
            var size = new GhostscriptPageSize()
            {
                Native = GhostscriptPageSizes.a4,
            };
            var gvSettings = new GhostscriptSettings
            {
                Device = GhostscriptDevices.jpeg,
                Page = new GhostscriptPages
                {
                    AllPages = true,
                },
                Size = size,
                Resolution = new System.Drawing.Size(156, 156)
            };
            if (!File.Exists(pdfFile))
                return;
            // The folder and file pattern are joined by plain concatenation, so folderpath must
            // end with a separator for the images to land inside it.
            GhostscriptWrapper.GenerateOutput(pdfFile, folderpath + "pdf%03d.jpg", gvSettings);
        }
    }
}
