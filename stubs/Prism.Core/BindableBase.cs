// Stand-in for Prism.Core's BindableBase, as no registry serves Prism: only the change
// notification that Norbezo's view models raise.
using System.ComponentModel;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
