/*
 * Base view model that holds the plugin and offers three hooks. AddActions and AttachDelegates run
 * once from the constructor, and TryDetachDelegates runs when the object is disposed with
 * disposing true.
 */
using TalvaZo.Common.Interfaces;
using TalvaZo.Common.ViewModels;
using TalvaZo.Plugin.Interfaces;

namespace TalvaZo.Plugin.ViewModels
{
    internal abstract class SimHubViewModel : NavigableViewModel
    {
        public SimHubViewModel(IModifySimHub plugin, IDialogService dialogService, string displayName = null) : base(dialogService, displayName)
        {
            this.Plugin = plugin;
            // These virtual calls reach derived overrides before the derived constructors' bodies
            // run, so overrides can rely only on Plugin and on field initializers.
            this.AddActions();
            this.AttachDelegates();
        }

        protected IModifySimHub Plugin { get; }
        protected virtual void AddActions()
        {
        }

        protected virtual void AttachDelegates()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This runs only on explicit disposal and not from a finalizer, so managed plugin
                // references are still valid here.
                this.TryDetachDelegates();
            }
            base.Dispose(disposing);
        }

        protected virtual void TryDetachDelegates()
        {
        }
    }
}
