/*
 * Settings bag of dashboard options with their starting values. A property without an initializer
 * starts at its type default: false, 0, null, or the enum's zero member, as BackgroundMode,
 * DriverName, GapTimeMode, MapType, PositionMode and TrueDarkModeColor do.
 */
namespace TalvaZo.Plugin.Models
{
    internal class Dashboard
    {
        public AlertView AlertView { get; set; } = AlertView.Mini;
        /// <summary>
        /// AlertDelay and the other *Delay values are plain integers. No unit or range is enforced
        /// here.
        /// </summary>
        public int AlertDelay { get; set; } = 1000;
        public bool Analytics { get; set; } = true;
        public BackgroundMode BackgroundMode { get; set; }
        public bool CarLogo { get; set; } = true;
        public ClutchMode ClutchMode { get; set; } = ClutchMode.WhenEngaged;
        public bool DamageAlert { get; set; } = true;
        public int DamageAlertDelay { get; set; } = 7500;
        public bool DeltaReview { get; set; } = true;
        public int DeltaReviewDelay { get; set; } = 5000;
        public DriverName DriverName { get; set; }
        public bool DriverNumber { get; set; } = true;
        public EstimatedTimeMode EstimatedTimeMode { get; set; } = EstimatedTimeMode.Advanced;
        public GapTimeMode GapTimeMode { get; set; }
        public bool IgnitionOff { get; set; }
        public LapReview LapReview { get; set; } = LapReview.PracticeAndQualifying;
        public int LapReviewDelay { get; set; } = 3500;
        public MapType MapType { get; set; }
        /// <summary>
        /// Unlike MapType, which takes the enum's zero member, this one defaults to Animated.
        /// </summary>
        public MapType MapTypeMFM { get; set; } = MapType.Animated;
        public int MapZoom { get; set; } = 30;
        public bool NightMode { get; set; } = true;
        public bool PitAlert { get; set; }
        public bool PitLarge { get; set; }
        public PositionMode PositionMode { get; set; }
        public bool RedLine { get; set; } = true;
        public bool RpmLED { get; set; }
        public bool ShowFlags { get; set; } = true;
        public int TextScroll { get; set; } = 3;
        /// <summary>
        /// 2 matches the lap count that TelemetryMonitor falls back to when ld_TiresLapAvg reads 0.
        /// </summary>
        public int TiresLapAvg { get; set; } = 2;
        public TrueDarkModeColor TrueDarkModeColor { get; set; }
        public bool TrueDarkModeEnabled { get; set; } = true;
        public bool TrueDarkModeNative { get; set; } = true;
        public UIMode UIMode { get; set; } = UIMode.High;
        public int UIRadius { get; set; } = 45;
        /// <summary>
        /// A hex colour string in #RRGGBB form. It is kept as text, and nothing here checks the
        /// format.
        /// </summary>
        public string YourColor { get; set; } = "#2B98FB";
        /// <summary>
        /// YourLogo, YourName and YourNumber start null. Each has a separate *Enabled flag that
        /// starts false.
        /// </summary>
        public string YourLogo { get; set; }
        public bool YourLogoEnabled { get; set; }
        public string YourName { get; set; }
        public bool YourNameEnabled { get; set; }
        public string YourNameColor { get; set; } = "#FFFFFF";
        public string YourNumber { get; set; }
        public bool YourNumberEnabled { get; set; }
    }
}
