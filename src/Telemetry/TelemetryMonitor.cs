/*
 * Keeps rolling averages of tire pressure, brake temperature and tire temperature for each wheel
 * and publishes them as plugin properties. On the plugin's DataUpdated event it samples at most
 * once every three seconds, and only while on track and out of the pits. It sizes each window as
 * samples per lap times the configured lap count. Each TelemetryValue owns its window and average.
 * The TireLapAvgReset action clears all the windows, and Dispose releases every value and
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GameReaderCommon;
using TalvaZo.Common;
using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;

namespace TalvaZo.Plugin.Telemetry
{
    internal class TelemetryMonitor : DisposableObject
    {
        /// <summary>
        /// This is the sampling interval, and it also divides lap time to give the number of
        /// samples per lap.
        /// </summary>
        private const int HowOftenToCaptureInSeconds = 3;
        private readonly IModifySimHub _plugin;
        private readonly Stopwatch _stopwatch;
        private readonly List<TelemetryValue> _values;
        public TelemetryMonitor(IModifySimHub plugin)
        {
            this._plugin = plugin;
            this._plugin.DataUpdated += this.OnPluginDataUpdated;

            this._stopwatch = new Stopwatch();
            // The stopwatch starts here, so the first sample comes at least three seconds after
            // construction.
            this._stopwatch.Start();

            // Each lambda gets the isFormulaOne flag. Only the tire temperature entries use it,
            // reading the inner sensor for the titles in IsFormulaOne and the single value
            // otherwise.
            this._values = new List<TelemetryValue>
            {
                new TelemetryValue(this._plugin, "ld_AvgTirePressureFrontLeft", (data, isFormulaOne) => data.TyrePressureFrontLeft),
                new TelemetryValue(this._plugin, "ld_AvgTirePressureFrontRight", (data, isFormulaOne) => data.TyrePressureFrontRight),
                new TelemetryValue(this._plugin, "ld_AvgTirePressureRearLeft", (data, isFormulaOne) => data.TyrePressureRearLeft),
                new TelemetryValue(this._plugin, "ld_AvgTirePressureRearRight", (data, isFormulaOne) => data.TyrePressureRearRight),
                new TelemetryValue(this._plugin, "ld_AvgBrakeTemperatureFrontLeft", (data, isFormulaOne) => data.BrakeTemperatureFrontLeft),
                new TelemetryValue(this._plugin, "ld_AvgBrakeTemperatureFrontRight", (data, isFormulaOne) => data.BrakeTemperatureFrontRight),
                new TelemetryValue(this._plugin, "ld_AvgBrakeTemperatureRearLeft", (data, isFormulaOne) => data.BrakeTemperatureRearLeft),
                new TelemetryValue(this._plugin, "ld_AvgBrakeTemperatureRearRight", (data, isFormulaOne) => data.BrakeTemperatureRearRight),
                new TelemetryValue(this._plugin, "ld_AvgTireTemperatureFrontLeft", (data, isFormulaOne) => isFormulaOne ? data.TyreTemperatureFrontLeftInner : data.TyreTemperatureFrontLeft),
                new TelemetryValue(this._plugin, "ld_AvgTireTemperatureFrontRight", (data, isFormulaOne) => isFormulaOne ? data.TyreTemperatureFrontRightInner : data.TyreTemperatureFrontRight),
                new TelemetryValue(this._plugin, "ld_AvgTireTemperatureRearLeft", (data, isFormulaOne) => isFormulaOne ? data.TyreTemperatureRearLeftInner : data.TyreTemperatureRearLeft),
                new TelemetryValue(this._plugin, "ld_AvgTireTemperatureRearRight", (data, isFormulaOne) => isFormulaOne ? data.TyreTemperatureRearRightInner : data.TyreTemperatureRearRight)
            };

            // The action ignores its arguments and clears every window. Published averages keep
            // their last value until the next sample.
            this._plugin.AddAction("TireLapAvgReset", (a, b) => this.ResetTelemetry());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (TelemetryValue value in this._values)
                {
                    value.Dispose();
                }

                // Unsubscribing stops further updates from reaching values that are already
                // disposed.
                this._plugin.DataUpdated -= this.OnPluginDataUpdated;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This is an exact, case-sensitive match on five game names. Any other name uses the
        /// non-inner temperatures.
        /// </summary>
        private bool IsFormulaOne(string gameName) => (gameName == "F12020") || (gameName == "F12021") || (gameName == "F12022") || (gameName == "F12023") || (gameName == "F12024");

        private void OnPluginDataUpdated(object sender, NotifyDataUpdatedEventArgs e)
        {
            // Throttle: updates within three seconds of the last restart are dropped.
            if (this._stopwatch.Elapsed.TotalSeconds < HowOftenToCaptureInSeconds)
            {
                return;
            }

            // The restart comes before the on-track check, so an off-track update still uses up
            // the interval and the next sample waits another three seconds.
            this._stopwatch.Restart();

            if (!this.OnTrack(e.Data))
            {
                return;
            }

            StatusDataBase data = e.Data.NewData;
            int lapsToCaptureCount = this._plugin.GetProperty("ld_TiresLapAvg");
            // A reading of 0 falls back to two laps.
            if (lapsToCaptureCount == 0)
            {
                lapsToCaptureCount = 2;
            }

            // This constant is used only when neither best nor last lap time is known.
            const int defaultSamplesPerLap = 349;
            // Example: a best lap of 92.5 s gives ceil(92.5 / 3) = ceil(30.83) = 31 samples. The
            // last lap is used only when no best lap is known, and 349 is used when neither is
            // known.
            int samplesPerLap = defaultSamplesPerLap;
            if (data.BestLapTime.TotalSeconds > 0)
            {
                samplesPerLap = (int)Math.Ceiling(data.BestLapTime.TotalSeconds / HowOftenToCaptureInSeconds);
            }
            else if (data.LastLapTime.TotalSeconds > 0)
            {
                samplesPerLap = (int)Math.Ceiling(data.LastLapTime.TotalSeconds / HowOftenToCaptureInSeconds);
            }

            // With 31 samples per lap and 2 laps, each window holds up to 62 samples, which covers
            // about two laps at one sample every 3 s.
            int totalValuesToCapture = samplesPerLap * lapsToCaptureCount;

            bool isFormulaOne = this.IsFormulaOne(e.Data.GameName);
            foreach (TelemetryValue value in this._values)
            {
                value.OnNewData(data, isFormulaOne, totalValuesToCapture);
            }
        }

        /// <summary>
        /// Samples are taken only while the game runs, NewData exists, no menu or pause is showing,
        /// and both pit flags are 0. The null check comes before any NewData member is read.
        /// </summary>
        private bool OnTrack(GameData data) => data.GameRunning && (data.NewData != null) && !data.GameInMenu && !data.GamePaused && (data.NewData.IsInPitLane == 0) && (data.NewData.IsInPit == 0);

        private void ResetTelemetry()
        {
            foreach (TelemetryValue value in this._values)
            {
                value.Reset();
            }
        }
    }
}
