/*
 * Base view model that forwards membership flags from an IProvideMembershipStatus provider. It
 * subscribes to MembershipStatusChanged in the constructor. On each change it raises
 * property-changed notifications for all six forwarded properties so bindings read them again, and
 * Dispose unsubscribes.
 */
using System;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.ViewModels
{
    internal abstract class LovelyViewModel : SimHubViewModel
    {
        /// <summary>
        /// The base constructor runs AddActions and AttachDelegates before this body runs, so
        /// overrides of those hooks see MembershipStatusProvider as null.
        /// </summary>
        public LovelyViewModel(IModifySimHub plugin, IDialogService dialogService, IProvideMembershipStatus membershipStatusProvider, string displayName = null) : base(plugin, dialogService, displayName)
        {
            this.MembershipStatusProvider = membershipStatusProvider;
            // The provider's event keeps a reference to this view model until Dispose removes the
            // handler.
            this.MembershipStatusProvider.MembershipStatusChanged += this.OnMembershipStatusChanged;
        }

        public bool IsGold => this.MembershipStatusProvider.IsGold;
        public bool IsMember => this.MembershipStatusProvider.IsMember;
        public bool IsPartner => this.MembershipStatusProvider.IsPartner;
        public bool IsPro => this.MembershipStatusProvider.IsPro;
        public bool IsStarter => this.MembershipStatusProvider.IsStarter;
        public MembershipStatus MembershipStatus => this.MembershipStatusProvider.MembershipStatus;
        protected IProvideMembershipStatus MembershipStatusProvider { get; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.MembershipStatusProvider != null)
            {
                this.MembershipStatusProvider.MembershipStatusChanged -= this.OnMembershipStatusChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Overrides should call this base method, or bindings to the six membership properties
        /// will stop refreshing.
        /// </summary>
        protected virtual void OnMembershipStatusChanged(object sender, System.EventArgs e)
        {
            this.NotifyPropertyChanged(nameof(this.IsGold));
            this.NotifyPropertyChanged(nameof(this.IsMember));
            this.NotifyPropertyChanged(nameof(this.IsPartner));
            this.NotifyPropertyChanged(nameof(this.IsPro));
            this.NotifyPropertyChanged(nameof(this.IsStarter));
            this.NotifyPropertyChanged(nameof(this.MembershipStatus));
        }
    }
}
