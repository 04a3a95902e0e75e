namespace Manager.Core.Helpers
{
    /// <summary>
    /// Event names recorded as usage statistics; the fields are mutable static strings, not
    /// constants.
    /// </summary>
    public static class StatisticsName
    {
        public static string AppUninstalled = "AppUninstalled";

        public static string WebSiteRequested = "WebSiteRequested";

        public static string AppInstalled = "AppInstalled";

        public static string AppUpdated = "AppUpdated";

        public static string WindowOpened = "WindowOpened";

        public static string ManagerStarted = "ManagerStarted";

        public static string ManagerExited = "ManagerExited";

        public static string AppStarted = "AppStarted";
    }
}
