namespace Manager.Core.ViewModels
{
    public class ManagerViewModel
    {
        /// <summary>
        /// Result of the last connection check, set by LogsManager before each upload cycle.
        /// </summary>
        public static bool Connected { get; set; }
    }
}
