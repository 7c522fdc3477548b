// Does the host's part for one run of the plug-in, over the SDK stand-in: loads LovelyPlugin, feeds
// it a running game, reads what the host would read, triggers an action and, with the argument
// "settings", shows its settings control in a window.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

using GameReaderCommon;
using SimHub.Plugins;

namespace TalvaZo.Plugin.Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // The host's WPF application runs before it loads a plug-in; the pages' pack URIs need it.
            var application = new Application();

            var manager = new PluginManager(Path.Combine(Path.GetTempPath(), "TalvaZo.Plugin.Host"));
            var plugin = new LovelyPlugin { PluginManager = manager };
            plugin.Init(manager);

            var data = new GameData
            {
                GameRunning = true,
                GameName = "AssettoCorsa",
                NewData = new StatusDataBase
                {
                    BestLapTime = TimeSpan.FromMinutes(1.5),
                    TyrePressureFrontLeft = 27.5,
                    TyreTemperatureFrontLeft = 85,
                    BrakeTemperatureFrontLeft = 420
                }
            };

            // The telemetry monitor samples at most every 3 s.
            for (var tick = 0; tick < 5; tick++)
            {
                plugin.DataUpdate(manager, ref data);
                Thread.Sleep(1000);
            }

            foreach (var name in new[] { "ld_ActiveLeft", "ld_CenterModule", "ld_MembershipStatus", "ld_AvgTirePressureFrontLeft", "ld_AvgBrakeTemperatureFrontLeft" })
            {
                Print(manager, name);
            }

            Print(manager, "ld_TrueDarkModeColor");
            manager.TriggerAction("LovelyPlugin.TrueDarkModeColorToggle");
            Print(manager, "ld_TrueDarkModeColor");

            if (args.Contains("settings"))
            {
                var window = new Window { Title = plugin.LeftMenuTitle, Width = 900, Height = 700, Content = plugin.GetWPFSettingsControl(manager) };
                application.Run(window);
            }

            plugin.End(manager);
        }

        private static void Print(PluginManager manager, string name) =>
            Console.WriteLine($"LovelyPlugin.{name} = {manager.GetPropertyValue("LovelyPlugin." + name)}");
    }
}
