using System.Collections.Concurrent;
using System.Resources;

namespace Norbezo.Localization
{
    /// <summary>
    /// Keeps the registered ResourceManagers by name; a window may register from its own UI
    /// thread, so the store is safe across threads.
    /// </summary>
    public static class ResourceManagerService
    {
        private static readonly ConcurrentDictionary<string, ResourceManager> Managers = new ConcurrentDictionary<string, ResourceManager>();

        /// <summary>
        /// Registering a name again replaces the earlier manager, as each new message box does.
        /// Managers registered with isTemp, by short-lived views, are kept like the others.
        /// </summary>
        public static void RegisterManager(string name, ResourceManager manager, bool isTemp)
        {
            Managers[name] = manager;
        }
    }
}
