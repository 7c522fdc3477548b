using System;
using System.Windows.Input;

using TalvaZo.Common.Interfaces;

namespace TalvaZo.Common.ViewModels
{
    /// <summary>
    /// Content that its view closes through CloseCommand; whoever shows it handles RequestClose.
    /// </summary>
    public abstract class ClosableViewModel : InteractiveViewModel
    {
        private ICommand _closeCommand;

        protected ClosableViewModel(IDialogService dialogService, string displayName)
            : base(dialogService, displayName)
        {
        }

        public event EventHandler RequestClose;

        public ICommand CloseCommand => _closeCommand ??
            (_closeCommand = new RelayCommand(x => RequestClose?.Invoke(this, EventArgs.Empty)));
    }
}
