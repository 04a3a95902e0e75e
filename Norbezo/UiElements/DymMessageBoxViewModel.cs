/*
 * Backs the message box window with its texts, which buttons show, and the commands that end it.
 * The window's static Show builds this view model with the window, the texts and a
 * MessageBoxButton choice, then sets it as the window's DataContext before ShowDialog. The
 * constructor fills the texts first, then collapses the buttons the choice does not use. The
 * details area is hidden when no details text was given. Each command writes a MessageBoxResult
 * into the window's Result and closes the window, which ends ShowDialog, so Show returns that
 * result.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Norbezo.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Norbezo.UiElements
{
    public class DymMessageBoxViewModel : BaseViewModel
    {
        #region Private fields

        private string _title;
        private string _message;
        private string _innerMessageDetails;
        /// <summary>
        /// The visibility fields start at default(Visibility), which is Visible, so a button stays
        /// shown unless SetButtonVisibility collapses it.
        /// </summary>
        private Visibility _yesNoVisibility;
        private Visibility _cancelVisibility;
        private Visibility _okVisibility;
        private Visibility _closeVisibility;
        private Visibility _showDetails;
        private ICommand _yesCommand;
        private ICommand _noCommand;
        private ICommand _cancelCommand;
        private ICommand _okCommand;
        private ICommand _closeCommand;

        /// <summary>
        /// Set last in the constructor, but only the command bodies read it, and they run after
        /// construction.
        /// </summary>
        private readonly DymMessageBox _view;

        private ImageSource _messageImageSource;

        #endregion

        #region Public Properties

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public string InnerMessageDetails
        {
            get { return _innerMessageDetails; }
            set
            {
                if (_innerMessageDetails != value)
                {
                    _innerMessageDetails = value;
                    OnPropertyChanged("InnerMessageDetails");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises the change notification on every set, even
        /// when the value is the same.
        /// </summary>
        public ImageSource MessageImageSource
        {
            get
            {
                return _messageImageSource;
            }
            set
            {
                _messageImageSource = value;
                OnPropertyChanged("MessageImageSource");
            }
        }

        public Visibility YesNoVisibility
        {
            get
            {
                return _yesNoVisibility;
            }
            set
            {
                if (_yesNoVisibility != value)
                {
                    _yesNoVisibility = value;
                    OnPropertyChanged("YesNoVisibility");

                }
            }
        }

        public Visibility CancelVisibility
        {
            get
            {
                return _cancelVisibility;
            }
            set
            {
                if (_cancelVisibility != value)
                {
                    _cancelVisibility = value;
                    OnPropertyChanged("CancelVisibility");

                }
            }
        }

        public Visibility OkVisibility
        {
            get
            {
                return _okVisibility;
            }
            set
            {
                if (_okVisibility != value)
                {
                    _okVisibility = value;
                    OnPropertyChanged("OkVisibility");

                }
            }
        }

        public Visibility CloseVisibility
        {
            get
            {
                return _closeVisibility;
            }
            set
            {
                if (_closeVisibility != value)
                {
                    _closeVisibility = value;
                    OnPropertyChanged("CloseVisibility");

                }
            }
        }

        public Visibility ShowDetails
        {
            get
            {
                return _showDetails;
            }
            set
            {
                if (_showDetails != value)
                {
                    _showDetails = value;
                    OnPropertyChanged("ShowDetails");

                }
            }
        }

        /// <summary>
        /// Each command is created on first read and then reused, so bindings that read the
        /// property more than once get the same instance.
        /// </summary>
        public ICommand YesCommand => _yesCommand ?? (_yesCommand = new DelegateCommand(() =>
        {
            _view.Result = MessageBoxResult.Yes;
            _view.Close();
        }));

        public ICommand NoCommand => _noCommand ?? (_noCommand = new DelegateCommand(() =>
        {
            _view.Result = MessageBoxResult.No;
            _view.Close();
        }));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(() =>
        {
            _view.Result = MessageBoxResult.Cancel;
            _view.Close();
        }));

        public ICommand OkCommand => _okCommand ?? (_okCommand = new DelegateCommand(() =>
        {
            _view.Result = MessageBoxResult.OK;
            _view.Close();
        }));

        /// <summary>
        /// Reports Cancel, the same result as CancelCommand, so a caller cannot tell the close
        /// button from the cancel button.
        /// </summary>
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() =>
        {
            _view.Result = MessageBoxResult.Cancel;
            _view.Close();
        }));

        #endregion

        public DymMessageBoxViewModel(DymMessageBox view, string title, string message, string innerMessage, MessageBoxButton buttonOption)
        {
            Title = title;
            Message = message;
            InnerMessageDetails = innerMessage;
            SetButtonVisibility(buttonOption);

            _view = view;
        }

        /// <summary>
        /// Hides the buttons that the choice does not use; only the setters for those buttons run.
        /// For example, OKCancel collapses Yes/No and Cancel and leaves OK and Close shown, so
        /// pressing Close returns Cancel. Any value not matched by a case leaves only the Close
        /// button.
        /// </summary>
        private void SetButtonVisibility(MessageBoxButton buttonOption)
        {
            switch (buttonOption)
            {
                case MessageBoxButton.YesNoCancel:
                    OkVisibility = CloseVisibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNo:
                    OkVisibility = CancelVisibility = CloseVisibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.OK:
                    YesNoVisibility = CancelVisibility = CloseVisibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.OKCancel:
                    YesNoVisibility = CancelVisibility = Visibility.Collapsed;
                    break;
                default:
                    OkVisibility = CancelVisibility = YesNoVisibility = Visibility.Collapsed;
                    break;
            }

            // Both null and empty text hide the details. The Show overloads that take no details
            // pass string.Empty, so their boxes never show this area.
            ShowDetails = string.IsNullOrEmpty(InnerMessageDetails) ? Visibility.Collapsed : Visibility.Visible;

        }
    }
}
