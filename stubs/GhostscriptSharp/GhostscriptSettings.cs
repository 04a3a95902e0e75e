// Stand-in for GhostscriptSharp's settings, which no registry serves: the members and values that
// Norbezo's PDFs sets, read by GhostscriptWrapper to build the gs command line.
using System.Drawing;

namespace GhostscriptSharp.Settings
{
    public enum GhostscriptDevices
    {
        jpeg
    }

    public enum GhostscriptPageSizes
    {
        a4
    }

    public class GhostscriptPages
    {
        public bool AllPages { get; set; }
    }

    public class GhostscriptPageSize
    {
        public GhostscriptPageSizes Native { get; set; }
    }

    public class GhostscriptSettings
    {
        public GhostscriptDevices Device { get; set; }
        public GhostscriptPages Page { get; set; }
        public GhostscriptPageSize Size { get; set; }
        public Size Resolution { get; set; }
    }
}
