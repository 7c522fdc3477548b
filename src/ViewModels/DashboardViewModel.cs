/*
 * Exposes the dashboard settings entity both to data binding and to SimHub. Each bindable property
 * reads and writes one field of the inherited Entity and raises a change notification, which the
 * base class turns into a save of the whole entity. AttachDelegates publishes the same values as
 * plugin properties under an "ld_" prefix, and TryDetachDelegates removes them by the same names.
 * AddActions registers two toggle actions. Three boolean flags are derived from enum settings and
 * kept in step through extra notifications. Three mode getters replace a choice that depends on
 * another plugin with a built-in mode when that plugin is not detected.
 */
using TalvaZo.Common;
using TalvaZo.Common.Extensions;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.Models;
using SimHub.Plugins;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace TalvaZo.Plugin.ViewModels
{
    /// <summary>
    /// Entity is the Dashboard instance that SettingsViewModel loads, saves, imports, exports and
    /// resets. Every property here reads it live, so replacing it there changes what all of them
    /// return.
    /// </summary>
    internal class DashboardViewModel : SettingsViewModel<Dashboard>
    {
        /// <summary>
        /// Created on the first read of OpenFileCommand and then reused, so every binding gets the
        /// same instance.
        /// </summary>
        private ICommand _openFileCommand;
        /// <summary>
        /// Runtime-only flag that the TrueDarkModeStateToggle action flips and that is published as
        /// ld_TrueDarkModeState. It is not part of Entity, so it is not saved, exported or reset,
        /// and it starts false for each new view model.
        /// </summary>
        private bool _trueDarkModeState;

        /// <summary>
        /// The pack URI is built from the executing assembly's name, so Images/Icon.png resolves as
        /// a resource inside this same assembly. The image is created once, when the view model is
        /// constructed.
        /// </summary>
        public BitmapImage LovelyIcon { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Icon.png"));

        /// <summary>
        /// The display name from resources is passed up to SettingsViewModel. With whitespace
        /// removed it becomes the settings key, and unchanged it becomes this page's key in
        /// exported JSON.
        /// </summary>
        public DashboardViewModel(
            Interfaces.IModifySimHub plugin,
            IDialogService dialogService,
            Interfaces.IProvideMembershipStatus membershipStatusProvider,
            Interfaces.IRequestImportExportReset importExportResetRequester)
            : base(plugin, dialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.DashboardViewModel_DisplayName) { }

        /// <summary>
        /// Pattern shared by the plain pass-through properties below. Writing the value already
        /// held does nothing. A different value is stored in Entity, and NotifyPropertyChanged,
        /// called with the property's own name, both informs bindings and saves the entity. No
        /// range check is made, so any int is stored.
        /// </summary>
        public int AlertDelay
        {
            get => Entity.AlertDelay;
            set
            {
                if (Entity.AlertDelay != value)
                {
                    Entity.AlertDelay = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Notifies through OnAlertViewChanged rather than directly, so the derived
        /// AlertViewEnabled flag is refreshed together with this value.
        /// </summary>
        public AlertView AlertView
        {
            get => Entity.AlertView;
            set
            {
                if (Entity.AlertView != value)
                {
                    Entity.AlertView = value;
                    OnAlertViewChanged();
                }
            }
        }

        /// <summary>
        /// Derived, not stored: any value other than None counts as enabled. Enabling selects Mini,
        /// the default.
        /// </summary>
        public bool AlertViewEnabled
        {
            get => AlertView != AlertView.None;
            set
            {
                // Compares against the derived flag, so enabling while a non-None value is already
                // set keeps that value.
                if (AlertViewEnabled != value)
                {
                    // The assignment goes through the AlertView setter, which already raises both
                    // names; the next line raises AlertViewEnabled once more.
                    AlertView = value ? AlertView.Mini : AlertView.None;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Analytics
        {
            get => Entity.Analytics;
            set
            {
                if (Entity.Analytics != value)
                {
                    Entity.Analytics = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public BackgroundMode BackgroundMode
        {
            get => Entity.BackgroundMode;
            set
            {
                if (Entity.BackgroundMode != value)
                {
                    Entity.BackgroundMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool CarLogo
        {
            get => Entity.CarLogo;
            set
            {
                if (Entity.CarLogo != value)
                {
                    Entity.CarLogo = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Like AlertView, this routes through OnClutchModeChanged so that ClutchModeEnabled is
        /// refreshed too.
        /// </summary>
        public ClutchMode ClutchMode
        {
            get => Entity.ClutchMode;
            set
            {
                if (Entity.ClutchMode != value)
                {
                    Entity.ClutchMode = value;
                    OnClutchModeChanged();
                }
            }
        }

        /// <summary>
        /// Same rule as AlertViewEnabled: anything but None is enabled, and enabling selects
        /// WhenEngaged, the default.
        /// </summary>
        public bool ClutchModeEnabled
        {
            get => ClutchMode != ClutchMode.None;
            set
            {
                if (ClutchModeEnabled != value)
                {
                    ClutchMode = value ? ClutchMode.WhenEngaged : ClutchMode.None;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool DamageAlert
        {
            get => Entity.DamageAlert;
            set
            {
                if (Entity.DamageAlert != value)
                {
                    Entity.DamageAlert = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DamageAlertDelay
        {
            get => Entity.DamageAlertDelay;
            set
            {
                if (Entity.DamageAlertDelay != value)
                {
                    Entity.DamageAlertDelay = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Fixed bounds exposed for binding. None of the delay setters in this class check values
        /// against them.
        /// </summary>
        public int DelayMaximum => 10000;

        public int DelayMinimum => 500;

        public bool DeltaReview
        {
            get => Entity.DeltaReview;
            set
            {
                if (Entity.DeltaReview != value)
                {
                    Entity.DeltaReview = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DeltaReviewDelay
        {
            get => Entity.DeltaReviewDelay;
            set
            {
                if (Entity.DeltaReviewDelay != value)
                {
                    Entity.DeltaReviewDelay = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public DriverName DriverName
        {
            get => Entity.DriverName;
            set
            {
                if (Entity.DriverName != value)
                {
                    Entity.DriverName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool DriverNumber
        {
            get => Entity.DriverNumber;
            set
            {
                if (Entity.DriverNumber != value)
                {
                    Entity.DriverNumber = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reading has a side effect: a stored PostItNoteRacing choice is rewritten whenever that
        /// plugin is not detected.
        /// </summary>
        public EstimatedTimeMode EstimatedTimeMode
        {
            get
            {
                if ((Entity.EstimatedTimeMode == EstimatedTimeMode.PostItNoteRacing) && !PostItNoteRacingIsInstalled)
                {
                    // Goes through the setter, so the switch to Advanced is notified and saved. It
                    // stays in effect even if the other plugin is installed later. Because the ld_
                    // delegate calls this getter, the published value falls back too.
                    EstimatedTimeMode = EstimatedTimeMode.Advanced;
                }

                return Entity.EstimatedTimeMode;
            }
            set
            {
                if (Entity.EstimatedTimeMode != value)
                {
                    Entity.EstimatedTimeMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public GapTimeMode GapTimeMode
        {
            get
            {
                // Same fallback as EstimatedTimeMode: a stored PostItNoteRacing becomes Advanced
                // on read when the plugin is absent, and the change is saved.
                if ((Entity.GapTimeMode == GapTimeMode.PostItNoteRacing) && !PostItNoteRacingIsInstalled)
                {
                    GapTimeMode = GapTimeMode.Advanced;
                }

                return Entity.GapTimeMode;
            }
            set
            {
                if (Entity.GapTimeMode != value)
                {
                    Entity.GapTimeMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IgnitionOff
        {
            get => Entity.IgnitionOff;
            set
            {
                if (Entity.IgnitionOff != value)
                {
                    Entity.IgnitionOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Routes through OnLapReviewChanged so that LapReviewEnabled is refreshed with it.
        /// </summary>
        public LapReview LapReview
        {
            get => Entity.LapReview;
            set
            {
                if (Entity.LapReview != value)
                {
                    Entity.LapReview = value;
                    OnLapReviewChanged();
                }
            }
        }

        public int LapReviewDelay
        {
            get => Entity.LapReviewDelay;
            set
            {
                if (Entity.LapReviewDelay != value)
                {
                    Entity.LapReviewDelay = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same rule as AlertViewEnabled: anything but None is enabled, and enabling selects
        /// PracticeAndQualifying, the default.
        /// </summary>
        public bool LapReviewEnabled
        {
            get => LapReview != LapReview.None;
            set
            {
                if (LapReviewEnabled != value)
                {
                    LapReview = value ? LapReview.PracticeAndQualifying : LapReview.None;
                    NotifyPropertyChanged();
                }
            }
        }

        public MapType MapType
        {
            get => Entity.MapType;
            set
            {
                if (Entity.MapType != value)
                {
                    Entity.MapType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public MapType MapTypeMFM
        {
            get => Entity.MapTypeMFM;
            set
            {
                if (Entity.MapTypeMFM != value)
                {
                    Entity.MapTypeMFM = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int MapZoom
        {
            get => Entity.MapZoom;
            set
            {
                if (Entity.MapZoom != value)
                {
                    Entity.MapZoom = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int TextScroll
        {
            get => Entity.TextScroll;
            set
            {
                if (Entity.TextScroll != value)
                {
                    Entity.TextScroll = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool NightMode
        {
            get => Entity.NightMode;
            set
            {
                if (Entity.NightMode != value)
                {
                    Entity.NightMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public ICommand OpenFileCommand
        {
            get
            {
                if (_openFileCommand == null)
                {
                    // The command parameter is ignored; every execution opens the file picker
                    // through OpenFile.
                    _openFileCommand = new RelayCommand(_ => OpenFile());
                }

                return _openFileCommand;
            }
        }

        public bool PitAlert
        {
            get => Entity.PitAlert;
            set
            {
                if (Entity.PitAlert != value)
                {
                    Entity.PitAlert = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool PitLarge
        {
            get => Entity.PitLarge;
            set
            {
                if (Entity.PitLarge != value)
                {
                    Entity.PitLarge = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public PositionMode PositionMode
        {
            get
            {
                // Unlike the two time modes, the fallback here is ByClass rather than Advanced; it
                // is likewise written through the setter and saved.
                if ((Entity.PositionMode == PositionMode.PostItNoteRacing) && !PostItNoteRacingIsInstalled)
                {
                    PositionMode = PositionMode.ByClass;
                }

                return Entity.PositionMode;
            }
            set
            {
                if (Entity.PositionMode != value)
                {
                    Entity.PositionMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Evaluated on every read by asking SimHub's plugin manager for the other plugin's version
        /// property; a null result counts as not installed.
        /// </summary>
        public bool PostItNoteRacingIsInstalled => Plugin.Manager.GetPropertyValue("PostItNoteRacing.Version") != null;

        public bool RedLine
        {
            get => Entity.RedLine;
            set
            {
                if (Entity.RedLine != value)
                {
                    Entity.RedLine = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool RpmLED
        {
            get => Entity.RpmLED;
            set
            {
                if (Entity.RpmLED != value)
                {
                    Entity.RpmLED = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool ShowFlags
        {
            get => Entity.ShowFlags;
            set
            {
                if (Entity.ShowFlags != value)
                {
                    Entity.ShowFlags = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int TiresLapAvg
        {
            get => Entity.TiresLapAvg;
            set
            {
                if (Entity.TiresLapAvg != value)
                {
                    Entity.TiresLapAvg = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Accepts out-of-range values and wraps them, which lets the TrueDarkModeColorToggle
        /// action cycle through the colors with a plain ++.
        /// </summary>
        public TrueDarkModeColor TrueDarkModeColor
        {
            get => Entity.TrueDarkModeColor;
            set
            {
                if (Entity.TrueDarkModeColor != value)
                {
                    // A defined value is stored as is. The comparison on the next branch uses the
                    // enum's underlying numbers.
                    if (Enum.IsDefined(typeof(TrueDarkModeColor), value))
                    {
                        Entity.TrueDarkModeColor = value;
                    }
                    else if (Entity.TrueDarkModeColor < value)
                    {
                        // An undefined value above the current one wraps to the lowest member.
                        // Example: if the highest defined value is 3 and the current value is 3,
                        // the toggle's ++ passes 4. That is undefined and greater than 3, so the
                        // color becomes the lowest defined member.
                        Entity.TrueDarkModeColor = Enum.GetValues(typeof(TrueDarkModeColor)).Cast<TrueDarkModeColor>().Min();
                    }
                    else
                    {
                        // An undefined value below the current one wraps to the highest member, so
                        // a value one below the lowest defined member cycles to the top.
                        Entity.TrueDarkModeColor = Enum.GetValues(typeof(TrueDarkModeColor)).Cast<TrueDarkModeColor>().Max();
                    }

                    // Raised after all three branches, so a wrapped value is saved like any other
                    // change.
                    NotifyPropertyChanged();
                }
            }
        }

        public bool TrueDarkModeEnabled
        {
            get => Entity.TrueDarkModeEnabled;
            set
            {
                if (Entity.TrueDarkModeEnabled != value)
                {
                    Entity.TrueDarkModeEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool TrueDarkModeNative
        {
            get => Entity.TrueDarkModeNative;
            set
            {
                if (Entity.TrueDarkModeNative != value)
                {
                    Entity.TrueDarkModeNative = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public UIMode UIMode
        {
            get => Entity.UIMode;
            set
            {
                if (Entity.UIMode != value)
                {
                    Entity.UIMode = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int UIRadius
        {
            get => Entity.UIRadius;
            set
            {
                if (Entity.UIRadius != value)
                {
                    Entity.UIRadius = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Strings compare by value with !=, so assigning equal text does not save again. Null and
        /// empty text are stored as given.
        /// </summary>
        public string YourColor
        {
            get => Entity.YourColor;
            set
            {
                if (Entity.YourColor != value)
                {
                    Entity.YourColor = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Also written by OpenFile with the path chosen in the dialog.
        /// </summary>
        public string YourLogo
        {
            get => Entity.YourLogo;
            set
            {
                if (Entity.YourLogo != value)
                {
                    Entity.YourLogo = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool YourLogoEnabled
        {
            get => Entity.YourLogoEnabled;
            set
            {
                if (Entity.YourLogoEnabled != value)
                {
                    Entity.YourLogoEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string YourName
        {
            get => Entity.YourName;
            set
            {
                if (Entity.YourName != value)
                {
                    Entity.YourName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string YourNameColor
        {
            get => Entity.YourNameColor;
            set
            {
                if (Entity.YourNameColor != value)
                {
                    Entity.YourNameColor = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool YourNameEnabled
        {
            get => Entity.YourNameEnabled;
            set
            {
                if (Entity.YourNameEnabled != value)
                {
                    Entity.YourNameEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string YourNumber
        {
            get => Entity.YourNumber;
            set
            {
                if (Entity.YourNumber != value)
                {
                    Entity.YourNumber = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool YourNumberEnabled
        {
            get => Entity.YourNumberEnabled;
            set
            {
                if (Entity.YourNumberEnabled != value)
                {
                    Entity.YourNumberEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The color toggle runs TrueDarkModeColor++ through the property setter, so the wrap, the
        /// notification and the save all apply. Base actions are registered after these two.
        /// </summary>
        protected override void AddActions()
        {
            Plugin.AddAction("TrueDarkModeColorToggle", (a, b) => TrueDarkModeColor++);
            // Flips the private field directly, so no notification is raised and nothing is saved;
            // ld_TrueDarkModeState reports the new value on its next read.
            Plugin.AddAction("TrueDarkModeStateToggle", (a, b) => _trueDarkModeState = !_trueDarkModeState);
            base.AddActions();
        }

        /// <summary>
        /// Each delegate closes over this instance and reads the current property, so later setting
        /// changes and entity replacements show up without reattaching. The names here must match
        /// those in TryDetachDelegates.
        /// </summary>
        protected override void AttachDelegates()
        {
            Plugin.AttachDelegate("ld_AlertDelay", () => AlertDelay);
            Plugin.AttachDelegate("ld_AlertView", () => AlertView);
            Plugin.AttachDelegate("ld_AlertViewEnabled", () => AlertViewEnabled);
            Plugin.AttachDelegate("ld_Analytics", () => Analytics);
            Plugin.AttachDelegate("ld_CarLogo", () => CarLogo);
            Plugin.AttachDelegate("ld_ClutchMode", () => ClutchMode);
            Plugin.AttachDelegate("ld_DamageAlert", () => DamageAlert);
            Plugin.AttachDelegate("ld_DamageAlertDelay", () => DamageAlertDelay);
            Plugin.AttachDelegate("ld_DeltaReview", () => DeltaReview);
            Plugin.AttachDelegate("ld_DeltaReviewDelay", () => DeltaReviewDelay);
            Plugin.AttachDelegate("ld_DriverName", () => DriverName);
            Plugin.AttachDelegate("ld_DriverNumber", () => DriverNumber);
            // These two, and ld_PositionMode, read through the fallback getters, so publishing a
            // value can itself rewrite and save a PostItNoteRacing mode.
            Plugin.AttachDelegate("ld_EstimatedTimeMode", () => EstimatedTimeMode);
            Plugin.AttachDelegate("ld_GapTimeMode", () => GapTimeMode);
            Plugin.AttachDelegate("ld_IgnitionOff", () => IgnitionOff);
            Plugin.AttachDelegate("ld_LapReview", () => LapReview);
            Plugin.AttachDelegate("ld_LapReviewDelay", () => LapReviewDelay);
            Plugin.AttachDelegate("ld_MapType", () => MapType);
            Plugin.AttachDelegate("ld_MapTypeMFM", () => MapTypeMFM);
            Plugin.AttachDelegate("ld_MapZoom", () => MapZoom);
            Plugin.AttachDelegate("ld_NightMode", () => NightMode);
            Plugin.AttachDelegate("ld_PitAlert", () => PitAlert);
            Plugin.AttachDelegate("ld_PitLarge", () => PitLarge);
            Plugin.AttachDelegate("ld_PositionMode", () => PositionMode);
            Plugin.AttachDelegate("ld_RedLine", () => RedLine);
            Plugin.AttachDelegate("ld_RpmLED", () => RpmLED);
            Plugin.AttachDelegate("ld_ShowFlags", () => ShowFlags);
            Plugin.AttachDelegate("ld_TextScroll", () => TextScroll);
            Plugin.AttachDelegate("ld_TiresLapAvg", () => TiresLapAvg);
            Plugin.AttachDelegate("ld_TrueDarkModeColor", () => TrueDarkModeColor);
            Plugin.AttachDelegate("ld_TrueDarkModeEnabled", () => TrueDarkModeEnabled);
            Plugin.AttachDelegate("ld_TrueDarkModeNative", () => TrueDarkModeNative);
            Plugin.AttachDelegate("ld_UIMode", () => UIMode);
            Plugin.AttachDelegate("ld_UIRadius", () => UIRadius);
            Plugin.AttachDelegate("ld_YourColor", () => YourColor);
            Plugin.AttachDelegate("ld_YourLogo", () => YourLogo);
            Plugin.AttachDelegate("ld_BackgroundMode", () => BackgroundMode);
            Plugin.AttachDelegate("ld_YourLogoEnabled", () => YourLogoEnabled);
            Plugin.AttachDelegate("ld_YourName", () => YourName);
            Plugin.AttachDelegate("ld_YourNameColor", () => YourNameColor);
            Plugin.AttachDelegate("ld_YourNameEnabled", () => YourNameEnabled);
            Plugin.AttachDelegate("ld_YourNumber", () => YourNumber);
            Plugin.AttachDelegate("ld_YourNumberEnabled", () => YourNumberEnabled);
            // Publishes the runtime-only toggle field rather than an entity value.
            Plugin.AttachDelegate("ld_TrueDarkModeState", () => _trueDarkModeState);
            base.AttachDelegates();
        }

        /// <summary>
        /// The three flags are computed from enum values rather than stored, so they are raised
        /// here whenever the entity is replaced. The base method then raises, and saves for, each
        /// of the entity's own properties.
        /// </summary>
        protected override void OnEntityChanged()
        {
            NotifyPropertyChanged(nameof(AlertViewEnabled));
            NotifyPropertyChanged(nameof(ClutchModeEnabled));
            NotifyPropertyChanged(nameof(LapReviewEnabled));

            base.OnEntityChanged();
        }

        /// <summary>
        /// Plugin?. lets this run when no plugin reference is present. The list mirrors
        /// AttachDelegates name for name, so a delegate added there needs a matching line here.
        /// </summary>
        protected override void TryDetachDelegates()
        {
            Plugin?.DetachDelegate("ld_AlertDelay");
            Plugin?.DetachDelegate("ld_AlertView");
            Plugin?.DetachDelegate("ld_AlertViewEnabled");
            Plugin?.DetachDelegate("ld_Analytics");
            Plugin?.DetachDelegate("ld_CarLogo");
            Plugin?.DetachDelegate("ld_ClutchMode");
            Plugin?.DetachDelegate("ld_DamageAlert");
            Plugin?.DetachDelegate("ld_DamageAlertDelay");
            Plugin?.DetachDelegate("ld_DeltaReview");
            Plugin?.DetachDelegate("ld_DeltaReviewDelay");
            Plugin?.DetachDelegate("ld_DriverName");
            Plugin?.DetachDelegate("ld_DriverNumber");
            Plugin?.DetachDelegate("ld_EstimatedTimeMode");
            Plugin?.DetachDelegate("ld_GapTimeMode");
            Plugin?.DetachDelegate("ld_IgnitionOff");
            Plugin?.DetachDelegate("ld_LapReview");
            Plugin?.DetachDelegate("ld_LapReviewDelay");
            Plugin?.DetachDelegate("ld_MapType");
            Plugin?.DetachDelegate("ld_MapTypeMFM");
            Plugin?.DetachDelegate("ld_MapZoom");
            Plugin?.DetachDelegate("ld_NightMode");
            Plugin?.DetachDelegate("ld_PitAlert");
            Plugin?.DetachDelegate("ld_PitLarge");
            Plugin?.DetachDelegate("ld_PositionMode");
            Plugin?.DetachDelegate("ld_RedLine");
            Plugin?.DetachDelegate("ld_RpmLED");
            Plugin?.DetachDelegate("ld_ShowFlags");
            Plugin?.DetachDelegate("ld_TextScroll");
            Plugin?.DetachDelegate("ld_TiresLapAvg");
            Plugin?.DetachDelegate("ld_TrueDarkModeColor");
            Plugin?.DetachDelegate("ld_TrueDarkModeEnabled");
            Plugin?.DetachDelegate("ld_TrueDarkModeNative");
            Plugin?.DetachDelegate("ld_UIMode");
            Plugin?.DetachDelegate("ld_UIRadius");
            Plugin?.DetachDelegate("ld_YourColor");
            Plugin?.DetachDelegate("ld_YourLogo");
            Plugin?.DetachDelegate("ld_BackgroundMode");
            Plugin?.DetachDelegate("ld_YourLogoEnabled");
            Plugin?.DetachDelegate("ld_YourName");
            Plugin?.DetachDelegate("ld_YourNameColor");
            Plugin?.DetachDelegate("ld_YourNameEnabled");
            Plugin?.DetachDelegate("ld_YourNumber");
            Plugin?.DetachDelegate("ld_YourNumberEnabled");
            Plugin?.DetachDelegate("ld_TrueDarkModeState");
            base.TryDetachDelegates();
        }

        /// <summary>
        /// Raises the flag before the value. Both calls go through NotifyPropertyChanged, which
        /// saves only when the name matches an entity property.
        /// </summary>
        private void OnAlertViewChanged()
        {
            NotifyPropertyChanged(nameof(AlertViewEnabled));
            NotifyPropertyChanged(nameof(AlertView));
        }

        private void OnClutchModeChanged()
        {
            NotifyPropertyChanged(nameof(ClutchModeEnabled));
            NotifyPropertyChanged(nameof(ClutchMode));
        }

        private void OnLapReviewChanged()
        {
            NotifyPropertyChanged(nameof(LapReviewEnabled));
            NotifyPropertyChanged(nameof(LapReview));
        }

        /// <summary>
        /// Starts the dialog in the user's desktop folder. A null or empty result is treated as no
        /// choice and leaves YourLogo unchanged; a path goes through the YourLogo setter and is
        /// saved.
        /// </summary>
        private void OpenFile()
        {
            var file = DialogService.OpenFile(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), null);

            if (String.IsNullOrEmpty(file) == false)
            {
                YourLogo = file;
            }
        }
    }
}
