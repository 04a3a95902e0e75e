// Stand-in for GhostscriptSharp's wrapper, which no registry serves: instead of loading the
// Ghostscript library it runs the gs program (Debian's ghostscript package) with the same settings.
using System.Diagnostics;
using System.Runtime.InteropServices;
using GhostscriptSharp.Settings;

namespace GhostscriptSharp
{
    public static class GhostscriptWrapper
    {
        /// <summary>
        /// Renders every page of inputPath at the page size of the settings, whatever the PDF's own
        /// size; outputPath is a gs pattern such as "pdf%03d.jpg". Throws ExternalException with
        /// what gs printed when it fails.
        /// </summary>
        public static void GenerateOutput(string inputPath, string outputPath, GhostscriptSettings settings)
        {
            var arguments = string.Format(
                "-dBATCH -dNOPAUSE -dSAFER -sDEVICE={0} -r{1}x{2} -sPAPERSIZE={3} -dFIXEDMEDIA -dPDFFitPage \"-sOutputFile={4}\" \"{5}\"",
                settings.Device, settings.Resolution.Width, settings.Resolution.Height, settings.Size.Native, outputPath, inputPath);
            var startInfo = new ProcessStartInfo("gs", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };

            using (var process = Process.Start(startInfo))
            {
                var errors = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new ExternalException(output + errors.Result, process.ExitCode);
                }
            }
        }
    }
}
