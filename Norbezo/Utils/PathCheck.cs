/*
 * Classifies a path by its extension, compared in lower case against fixed sets, and classifies
 * drive roots and folders through the file system. Each Is* extension check runs the same steps:
 * take the extension, lower it, then test whether one set contains it. The drive checks share one
 * lookup of the machine's drives, and IsFolder builds on both of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Norbezo.Utils
{
    public static class PathCheck
    {
        private static readonly HashSet<string> PdfExtensions = new HashSet<string>
        {
            ".pdf"
        };

        private static readonly HashSet<string> DocExtensions = new HashSet<string>
        {
            ".docx"
        };

        private static readonly HashSet<string> ImageExtensions = new HashSet<string>
        {
            ".jpg",
            ".png",
            ".gif",
            ".jpeg",
            ".bmp"
        };

        private static readonly HashSet<string> ExcelExtensions = new HashSet<string>
        {
            ".xlsx"
        };

        private static readonly HashSet<string> VideoExtensions = new HashSet<string>
        {
            ".avi",
            ".mp4",
            ".wmv",
            ".divx",
            ".mpeg",
            ".mov",
        };
        private static readonly HashSet<string> ObjExtensions = new HashSet<string>
        {
            ".obj",
        };
        private static readonly HashSet<string> WebExtensions = new HashSet<string>
        {
            ""
        };
        private static readonly HashSet<string> NoteExtensions = new HashSet<string>
        {
            ".txt",
        };
        

        private static readonly HashSet<string> ThreeDExtensions = new HashSet<string>
        {
            ""
        };

        /// <summary>
        /// Returns the extension with its dot, or the input unchanged when it starts with a dot or
        /// has no extension: "Report.PDF" gives ".PDF", ".png" stays ".png", and "notes" stays
        /// "notes". A null path throws at StartsWith.
        /// </summary>
        private static string GetExtensionIfExists(string path)
        {
            if(!path.StartsWith(".") && Path.HasExtension(path))
            path = Path.GetExtension(path);
            return path;
        }

        public static bool IsPdf(string path)
        {
            // Lowering here makes every extension check case-insensitive, since the sets hold only
            // lower-case entries.
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return PdfExtensions.Contains(ext);
        }

        public static bool IsDoc(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return DocExtensions.Contains(ext);
        }

        public static bool IsImage(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return ImageExtensions.Contains(ext);
        }

        public static bool IsExcel(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return ExcelExtensions.Contains(ext);
        }

        public static bool IsVideo(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return VideoExtensions.Contains(ext);
        }
        /// <summary>
        /// WebExtensions holds only the empty string, and any non-empty path without an extension
        /// comes back whole, so only an empty input matches here; IsThreeD works the same way.
        /// </summary>
        public static bool IsWeb(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return WebExtensions.Contains(ext);
        }
        public static bool IsThreeD(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return ThreeDExtensions.Contains(ext);
        }
        public static bool IsNote(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return NoteExtensions.Contains(ext);
        }
        public static bool IsObj(string path)
        {
            var ext = GetExtensionIfExists(path).ToLowerInvariant();
            return ObjExtensions.Contains(ext);
        }

        private static DriveInfo GetDrive(string path)
        {
            // Names are compared exactly, so a root must be given as the drive reports it, such as
            // "C:\"; "C:" gives null.
            return DriveInfo.GetDrives().SingleOrDefault(d => d.Name == path);
        }

        public static bool IsHardDrive(string path)
        {
            var drive = GetDrive(path);
            return drive != null && drive.DriveType == DriveType.Fixed;
        }

        /// <summary>
        /// Any type other than fixed counts here, such as removable, network or optical drives.
        /// </summary>
        public static bool IsOtherDrive(string path)
        {
            var drive = GetDrive(path);
            return drive != null && drive.DriveType != DriveType.Fixed;
        }

        public static bool IsFolder(string path)
        {
            // Drive roots are ruled out first, so "C:\" counts as a drive and not as a folder,
            // even though Directory.Exists holds for it.
            return !IsHardDrive(path) && !IsOtherDrive(path) && Directory.Exists(path);
        }
    }
}
