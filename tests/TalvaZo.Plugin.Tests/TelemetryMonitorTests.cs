/*
 * Drives a TelemetryMonitor through a TestHost and checks the averages it publishes as plugin
 * properties. Each test feeds GameData from Tick and sleeps past the 3 s interval before each tick
 * that should be sampled, so extra ticks inside one interval show which ticks are skipped.
 */
using System;
using System.Threading;

using GameReaderCommon;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Telemetry;
using Xunit;

namespace TalvaZo.Plugin.Tests
{
    /// <summary>
    /// The monitor samples at most every 3 s, so each sample here waits that long.
    /// </summary>
    public class TelemetryMonitorTests
    {
        /// <summary>
        /// Every telemetry field gets the same value, so one expected number checks them all; the
        /// inner front-left temperature is 100 higher to tell it apart.
        /// </summary>
        private static GameData Tick(string gameName, double value, bool inPits = false, bool inMenu = false) => new GameData
        {
            GameRunning = true,
            GameName = gameName,
            GameInMenu = inMenu,
            NewData = new StatusDataBase
            {
                // A 3 s best lap is one sample a lap, so the 2 laps of ld_TiresLapAvg hold two.
                BestLapTime = TimeSpan.FromSeconds(3),
                BrakeTemperatureRearRight = value,
                IsInPit = inPits ? 1 : 0,
                TyrePressureFrontLeft = value,
                TyreTemperatureFrontLeft = value,
                TyreTemperatureFrontLeftInner = value + 100
            }
        };

        private static TestHost StartMonitor()
        {
            var host = new TestHost();
            // Published by the Dashboard page, which holds images and can't be built here.
            ((IModifySimHub)host.Plugin).AttachDelegate("ld_TiresLapAvg", () => 2);
            // The monitor isn't kept, so the tests reach it only through the properties it
            // publishes on the plugin.
            new TelemetryMonitor(host.Plugin);
            return host;
        }

        /// <summary>
        /// The extra 100 ms keeps timer jitter from making the next tick land inside the interval.
        /// </summary>
        private static void WaitForNextSample() => Thread.Sleep(3100);

        [Fact]
        public void OnTrackSamplesPublishMeansOverAWindowThatDropsTheOldestAndResets()
        {
            using var host = StartMonitor();

            host.Tick(Tick("AssettoCorsa", 10));
            // A tick right after start takes no sample, so the average still reads 0.
            Assert.Equal(0.0, host.Read("ld_AvgTirePressureFrontLeft"));

            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 10));
            // This tick lands in the same interval as the 10, so it is skipped and the mean stays
            // 10.
            host.Tick(Tick("AssettoCorsa", 90));
            Assert.Equal(10.0, host.Read("ld_AvgTirePressureFrontLeft"));

            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 20));
            // The mean of the first two samples is (10 + 20) / 2 = 15.
            Assert.Equal(15.0, host.Read("ld_AvgTirePressureFrontLeft"));
            Assert.Equal(15.0, host.Read("ld_AvgBrakeTemperatureRearRight"));
            Assert.Equal(15.0, host.Read("ld_AvgTireTemperatureFrontLeft"));

            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 30));
            // The two-sample window drops the 10, giving (20 + 30) / 2 = 25.
            Assert.Equal(25.0, host.Read("ld_AvgTirePressureFrontLeft"));

            host.Manager.TriggerAction("LovelyPlugin.TireLapAvgReset");
            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 40));
            // The reset empties the window, so only the 40 counts.
            Assert.Equal(40.0, host.Read("ld_AvgTirePressureFrontLeft"));
        }

        [Fact]
        public void TicksInThePitsOrAMenuTakeNoSampleAndFormulaOneUsesInnerTyreTemperatures()
        {
            using var host = StartMonitor();

            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 50, inPits: true));
            WaitForNextSample();
            host.Tick(Tick("AssettoCorsa", 50, inMenu: true));
            Assert.Equal(0.0, host.Read("ld_AvgTirePressureFrontLeft"));

            WaitForNextSample();
            host.Tick(Tick("F12023", 10));
            Assert.Equal(10.0, host.Read("ld_AvgTirePressureFrontLeft"));
            // For F12023 the temperature average takes the inner value, 10 + 100 = 110.
            Assert.Equal(110.0, host.Read("ld_AvgTireTemperatureFrontLeft"));
        }
    }
}
