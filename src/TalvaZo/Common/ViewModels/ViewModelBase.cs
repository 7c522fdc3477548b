using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TalvaZo.Common.ViewModels
{
    /// <summary>
    /// DisplayName names the view model on screen, and the settings pages also store and export
    /// their settings under it.
    /// </summary>
    public abstract class ViewModelBase : DisposableObject, INotifyPropertyChanged
    {
        protected ViewModelBase(string displayName)
        {
            DisplayName = displayName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName { get; }

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
