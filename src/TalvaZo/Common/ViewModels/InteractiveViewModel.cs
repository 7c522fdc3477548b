using TalvaZo.Common.Interfaces;

namespace TalvaZo.Common.ViewModels
{
    /// <summary>
    /// A view model that asks the user through dialogs.
    /// </summary>
    public abstract class InteractiveViewModel : ViewModelBase
    {
        protected InteractiveViewModel(IDialogService dialogService, string displayName)
            : base(displayName)
        {
            DialogService = dialogService;
        }

        protected IDialogService DialogService { get; }
    }
}
