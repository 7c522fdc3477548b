/*
 * Backs the membership workspace. It exposes perk and status images, publishes the current
 * MembershipStatus to the plugin under ld_MembershipStatus, and offers commands that connect or
 * disconnect through the shared membership status provider. Which command is enabled depends on
 * MembershipStatus, plus a flag that blocks a second connect while one is still awaiting.
 */
using TalvaZo.Common;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace TalvaZo.Plugin.ViewModels
{
    internal class MembershipViewModel : LovelyViewModel
    {
        private ICommand _connectToDiscordCommand;

        private ICommand _disconnectFromDiscordCommand;

        private bool _isConnectingToDiscord;

        /// <summary>
        /// Each pack URI is built from the executing assembly's name, so the images resolve to
        /// resources of this assembly; they are created once per instance.
        /// </summary>
        public BitmapImage GreenDot { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/GreenDot.png"));

        public BitmapImage PerkIdle { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Membership/membership-perk-idle.png"));

        public BitmapImage PerkMfm { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Membership/membership-perk-mfm.png"));

        public BitmapImage PerkPlatform { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Membership/membership-perk-platform.png"));

        public BitmapImage PerkTheme { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Membership/membership-perk-theme.png"));

        public MembershipViewModel(IModifySimHub plugin, IDialogService dialogService, IProvideMembershipStatus membershipStatusProvider)
            : base(plugin, dialogService, membershipStatusProvider, Properties.Resources.MembershipViewModel_DisplayName)
        {
        }

        public ICommand ConnectToDiscordCommand
        {
            get
            {
                if (_connectToDiscordCommand == null)
                {
                    // Created on first read and reused afterwards, with CanConnectToDiscord as its
                    // enable check.
                    _connectToDiscordCommand = new AsyncCommand(async x => await ConnectToDiscord(), CanConnectToDiscord);
                }
                return _connectToDiscordCommand;
            }
        }

        public ICommand DisconnectFromDiscordCommand
        {
            get
            {
                if (_disconnectFromDiscordCommand == null)
                {
                    _disconnectFromDiscordCommand = new RelayCommand(x => DisconnectFromDiscord(), CanDisconnectFromDiscord);
                }
                return _disconnectFromDiscordCommand;
            }
        }

        protected override void AttachDelegates()
        {
            // The lambda reads MembershipStatus each time it is invoked, not once at attach time.
            Plugin.AttachDelegate("ld_MembershipStatus", () => MembershipStatus);
            base.AttachDelegates();
        }

        protected override void TryDetachDelegates()
        {
            // Null-conditional, so detaching does nothing when Plugin is null.
            Plugin?.DetachDelegate("ld_MembershipStatus");
            base.TryDetachDelegates();
        }

        /// <summary>
        /// Connect is offered only for NotConnected or StaleDiscord, exactly the statuses where
        /// disconnect is not; while a connect is in flight, neither command is enabled for those
        /// statuses.
        /// </summary>
        private bool CanConnectToDiscord(object obj) =>
            (MembershipStatus == MembershipStatus.NotConnected || MembershipStatus == MembershipStatus.StaleDiscord) &&
            !_isConnectingToDiscord;

        private bool CanDisconnectFromDiscord(object obj) =>
            MembershipStatus != MembershipStatus.NotConnected && MembershipStatus != MembershipStatus.StaleDiscord;

        private async Task ConnectToDiscord()
        {
            // Set before awaiting so CanConnectToDiscord turns false and a second click cannot
            // start another request.
            _isConnectingToDiscord = true;

            try
            {
                // The returned status is not used here; a failure from the provider is shown in a
                // dialog rather than thrown out of the command.
                await MembershipStatusProvider.GetMembershipStatusAsync();
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error");
            }

            // Reached after both success and a caught exception, so the flag is cleared either
            // way.
            _isConnectingToDiscord = false;
        }

        private void DisconnectFromDiscord()
        {
            try
            {
                // Errors from the reset are shown as a dialog instead of escaping the command.
                MembershipStatusProvider.ResetMembershipStatus();
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error");
            }
        }
    }
}
