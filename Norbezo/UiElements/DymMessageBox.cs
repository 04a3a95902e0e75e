using System.Windows;
using Norbezo.ViewModels;

namespace Norbezo.UiElements
{
    public partial class DymMessageBox
    {
        /// <summary>
        /// Each UI thread keeps its own last-shown box, so boxes opened from separate dispatcher
        /// threads do not overwrite each other's instance.
        /// </summary>
        [System.ThreadStatic]
        private static DymMessageBox _messageBox;

        public DymMessageBox()
        {
            InitializeComponent();

            // The window has no system chrome, so the coloured title strip is the only place the
            // user can drag it from. DragMove needs the left button down.
            Draggable.MouseLeftButtonDown += (sender, args) => DragMove();

            Localization.ResourceManagerService.RegisterManager("MessageBoxResources",
                Norbezo.Resources.MessageBoxResources.ResourceManager, isTemp: true);
        }
        
        public MessageBoxResult Result { get; set; }
        
        public static MessageBoxResult Show(string message)
        {
            return Show(message, string.Empty, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string message, string title)
        {
            return Show(message, title, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string message, string title, string details)
        {
            return Show(message, title, details, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string message, string title, MessageBoxButton buttonOption)
        {
            return Show(message, title, string.Empty, buttonOption);
        }

        /// <summary>
        /// Blocks until the dialog closes; a fresh window is built on every call because a closed
        /// WPF window cannot be shown again.
        /// </summary>
        public static MessageBoxResult Show(string message, string title, string details, MessageBoxButton buttonOption)
        {
            // A box shown while this one is open replaces _messageBox, so this call keeps its own.
            var messageBox = _messageBox = new DymMessageBox();

            var viewModel = new DymMessageBoxViewModel(messageBox, title, message, details, buttonOption);
            messageBox.DataContext = viewModel;
            messageBox.ShowDialog();

            // Stays at the default None if the window is closed by any route other than a command.
            return messageBox.Result;
        }
    }
}
