namespace Manager.Core.Models
{

    /// <summary>
    /// Install state of an application as shown by the manager.
    /// </summary>
    public enum EStatus
    {
        Installed,
        NotInstalled,
        NotAvailable,
        UpdateAvailable,
        Downloading,
        Multi
    }
}
