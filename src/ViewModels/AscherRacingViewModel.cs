/*
 * Publishes the twelve positions of a left and a right dial as SimHub plugin properties, and lets
 * the settings view follow edits made to either dial. AttachDelegates registers one getter per
 * position, and TryDetachDelegates removes the same names. The dials belong to the current Entity,
 * so each getter looks them up again on every read instead of keeping the dial it first saw. The
 * handler for dial edits is added in OnEntityChanged and removed in OnEntityChanging and in
 * Dispose. Each subscription is therefore undone before its entity is replaced or the view model
 * is disposed.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Reflection;
using System.Windows.Media.Imaging;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using TalvaZo.Plugin.Properties;
using TalvaZo.Common.Interfaces;

namespace TalvaZo.Plugin.ViewModels
{
    internal class AscherRacingViewModel : SettingsViewModel<AscherRacing>
    {
        /// <summary>
        /// The pack URI is built from the executing assembly's name, so the PNG has to be a
        /// resource compiled into this assembly; the image is created once per instance.
        /// </summary>
        public BitmapImage AscherDials { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/AscherRacing/ascher-mclaren-artura-dials.png"));
        public BitmapImage DialBackground { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/AscherRacing/12-segments.png"));

        public AscherRacingViewModel(IModifySimHub plugin, IDialogService dialogService,
            IProvideMembershipStatus membershipStatusProvider, IRequestImportExportReset importExportResetRequester)
            : base(plugin, dialogService, membershipStatusProvider, importExportResetRequester,
                  Resources.AscherRacingViewModel_DisplayName)
        {
        }

        /// <summary>
        /// Null while Entity is null, which is why every subscribe and unsubscribe step below
        /// checks for null first.
        /// </summary>
        public AscherDial LeftDial => Entity?.LeftDial;

        public AscherDial RightDial => Entity?.RightDial;

        protected override void AttachDelegates()
        {
            // Each lambda reads LeftDial again whenever the plugin evaluates the property, so
            // replacing Entity redirects all twelve getters without reattaching them; Entity needs
            // to be set whenever the plugin reads them.
            Plugin.AttachDelegate("ld_AscherLeftDialPosition1", () => LeftDial.Position1);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition2", () => LeftDial.Position2);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition3", () => LeftDial.Position3);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition4", () => LeftDial.Position4);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition5", () => LeftDial.Position5);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition6", () => LeftDial.Position6);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition7", () => LeftDial.Position7);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition8", () => LeftDial.Position8);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition9", () => LeftDial.Position9);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition10", () => LeftDial.Position10);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition11", () => LeftDial.Position11);
            Plugin.AttachDelegate("ld_AscherLeftDialPosition12", () => LeftDial.Position12);

            // These names have to match those in TryDetachDelegates one for one, or a registration
            // outlives this view model.
            Plugin.AttachDelegate("ld_AscherRightDialPosition1", () => RightDial.Position1);
            Plugin.AttachDelegate("ld_AscherRightDialPosition2", () => RightDial.Position2);
            Plugin.AttachDelegate("ld_AscherRightDialPosition3", () => RightDial.Position3);
            Plugin.AttachDelegate("ld_AscherRightDialPosition4", () => RightDial.Position4);
            Plugin.AttachDelegate("ld_AscherRightDialPosition5", () => RightDial.Position5);
            Plugin.AttachDelegate("ld_AscherRightDialPosition6", () => RightDial.Position6);
            Plugin.AttachDelegate("ld_AscherRightDialPosition7", () => RightDial.Position7);
            Plugin.AttachDelegate("ld_AscherRightDialPosition8", () => RightDial.Position8);
            Plugin.AttachDelegate("ld_AscherRightDialPosition9", () => RightDial.Position9);
            Plugin.AttachDelegate("ld_AscherRightDialPosition10", () => RightDial.Position10);
            Plugin.AttachDelegate("ld_AscherRightDialPosition11", () => RightDial.Position11);
            Plugin.AttachDelegate("ld_AscherRightDialPosition12", () => RightDial.Position12);

            // Runs after this class has registered its own properties, so the base class adds its
            // delegates last.
            base.AttachDelegates();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the explicit-dispose path touches the dial events, because the finalizer path
            // runs no managed clean-up.
            if (disposing)
            {
                if (LeftDial != null)
                {
                    LeftDial.PropertyChanged -= OnDialPropertyChanged;
                }
                if (RightDial != null)
                {
                    RightDial.PropertyChanged -= OnDialPropertyChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnEntityChanged()
        {
            // Subscribes the dials of the entity that was just set, so edits made through them
            // raise this view model's notifications.
            if (LeftDial != null)
            {
                LeftDial.PropertyChanged += OnDialPropertyChanged;
            }
            if (RightDial != null)
            {
                RightDial.PropertyChanged += OnDialPropertyChanged;
            }

            base.OnEntityChanged();
        }

        protected override void OnEntityChanging()
        {
            // Must run while LeftDial and RightDial still return the outgoing dials; unsubscribing
            // after the swap would leave the old dials holding a handler that keeps notifying this
            // view model.
            if (LeftDial != null)
            {
                LeftDial.PropertyChanged -= OnDialPropertyChanged;
            }
            if (RightDial != null)
            {
                RightDial.PropertyChanged -= OnDialPropertyChanged;
            }

            base.OnEntityChanging();
        }

        protected override void TryDetachDelegates()
        {
            // The null-conditional lets detaching run even when no plugin was supplied.
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition1");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition2");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition3");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition4");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition5");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition6");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition7");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition8");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition9");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition10");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition11");
            Plugin?.DetachDelegate("ld_AscherLeftDialPosition12");

            Plugin?.DetachDelegate("ld_AscherRightDialPosition1");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition2");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition3");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition4");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition5");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition6");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition7");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition8");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition9");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition10");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition11");
            Plugin?.DetachDelegate("ld_AscherRightDialPosition12");

            base.TryDetachDelegates();
        }

        private void OnDialPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The check compares references, so an event from a dial that is no longer current
            // matches neither branch and is dropped; the whole dial property is re-announced
            // rather than e.PropertyName, so bindings re-read the dial object.
            if (sender == LeftDial)
            {
                NotifyPropertyChanged(nameof(LeftDial));
            }
            else if (sender == RightDial)
            {
                NotifyPropertyChanged(nameof(RightDial));
            }
        }
    }
}
