/*
 * Hosts the plugin's top-level page. It builds the shared membership status provider, the
 * telemetry monitor and the header, then creates the workspace view models in a fixed order and
 * tracks which one is selected. Every workspace gets the same plugin and dialog service, and all
 * of them share one membership status provider. The page also owns a single modal content slot
 * exposed through IPresentModalContent. Its Dispose tears down the telemetry monitor, the header
 * and each workspace.
 */
using TalvaZo.Common;
using TalvaZo.Common.Interfaces;
using TalvaZo.Common.ViewModels;
using TalvaZo.Plugin.Api;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Properties;
using TalvaZo.Plugin.Telemetry;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace TalvaZo.Plugin.ViewModels
{
    internal class MainPageViewModel : InteractiveViewModel, IPresentModalContent
    {
        private readonly MembershipStatusProvider _membershipStatusProvider;

        private readonly TelemetryMonitor _telemetryMonitor;

        private ICommand _gotoMembershipCommand;

        private object _modalContent;

        private ViewModelBase _selectedWorkspace;

        public ObservableCollection<ViewModelBase> Workspaces { get; } = new ObservableCollection<ViewModelBase>();

        /// <summary>
        /// New modal content may be shown only while the slot is empty, so a caller must
        /// ClearContent before displaying something else.
        /// </summary>
        bool IPresentModalContent.CanDisplayContent => ModalContent == null;

        public MainPageViewModel(IModifySimHub plugin)
            : base(new DialogService(), null)
        {
            _membershipStatusProvider = new MembershipStatusProvider(plugin);
            _telemetryMonitor = new TelemetryMonitor(plugin);

            Header = new HeaderViewModel(plugin, DialogService);
            // Header is passed as the fourth argument; for MultiFunctionModulesViewModel that
            // parameter is its IRequestImportExportReset, so the header fills that role.
            Workspaces.Add(new DashboardViewModel(plugin, DialogService, _membershipStatusProvider, Header));
            Workspaces.Add(new MultiFunctionModulesViewModel(plugin, DialogService, _membershipStatusProvider, Header));
            // Only this workspace is handed the page itself, which holds the modal content slot.
            Workspaces.Add(new IntegrationsViewModel(plugin, DialogService, _membershipStatusProvider, Header, this));
            Workspaces.Add(new AscherRacingViewModel(plugin, DialogService, _membershipStatusProvider, Header));
            Workspaces.Add(new MembershipViewModel(plugin, DialogService, _membershipStatusProvider));
        }

        public ICommand GotoMembershipCommand
        {
            get
            {
                if (_gotoMembershipCommand == null)
                {
                    _gotoMembershipCommand = new RelayCommand(x => GotoMembership());
                }
                return _gotoMembershipCommand;
            }
        }

        public HeaderViewModel Header { get; }

        public object ModalContent
        {
            get => _modalContent;
            private set
            {
                if (!ReferenceEquals(_modalContent, value))
                {
                    _modalContent = value;

                    NotifyPropertyChanged("ModalContent");
                }
            }
        }

        public ViewModelBase SelectedWorkspace
        {
            // While nothing has been chosen, the first workspace is reported as selected, so the
            // page opens on the first one added above. Explicitly setting that same workspace
            // later still raises a change notification, because the backing field is compared and
            // it is null.
            get => _selectedWorkspace ?? Workspaces.FirstOrDefault();
            set
            {
                if (!ReferenceEquals(_selectedWorkspace, value))
                {
                    _selectedWorkspace = value;

                    NotifyPropertyChanged("SelectedWorkspace");
                }
            }
        }

        void IPresentModalContent.ClearContent()
        {
            ModalContent = null;
        }

        /// <summary>
        /// Null is rejected here; emptying the slot goes through ClearContent instead.
        /// </summary>
        void IPresentModalContent.DisplayContent(object modalContent) =>
            ModalContent = modalContent ?? throw new ArgumentNullException(nameof(modalContent));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _telemetryMonitor?.Dispose();

                Header?.Dispose();

                foreach (var workspace in Workspaces)
                {
                    workspace.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void GotoMembership()
        {
            try
            {
                // Matches the display name MembershipViewModel passes to its base. Single throws
                // when zero or several workspaces match, and the catch turns that into an error
                // dialog.
                SelectedWorkspace = Workspaces.Single(x => x.DisplayName == Resources.MembershipViewModel_DisplayName);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error");
            }
        }
    }
}
