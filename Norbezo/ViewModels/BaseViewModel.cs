using Prism.Mvvm;

namespace Norbezo.ViewModels
{
    /// <summary>
    /// Base of the view models; property changes are raised through OnPropertyChanged.
    /// </summary>
    public abstract class BaseViewModel : BindableBase
    {
    }
}
