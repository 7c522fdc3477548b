using TalvaZo.Common.Interfaces;

namespace TalvaZo.Common.ViewModels
{
    /// <summary>
    /// A page of the settings screen: the header and each workspace tab.
    /// </summary>
    public abstract class NavigableViewModel : InteractiveViewModel
    {
        protected NavigableViewModel(IDialogService dialogService, string displayName)
            : base(dialogService, displayName)
        {
        }
    }
}
