/*
 * Wraps a LovelyPlugin over a PluginManager whose settings live in a fresh temporary folder. Tests
 * push GameData ticks through it, read prefixed properties, and the folder is deleted on dispose.
 */
using System;
using System.IO;

using GameReaderCommon;
using SimHub.Plugins;

namespace TalvaZo.Plugin.Tests
{
    /// <summary>
    /// The plug-in as the host loads it, over the stand-in PluginManager with its own settings folder.
    /// </summary>
    internal sealed class TestHost : IDisposable
    {
        public TestHost()
        {
            Manager = new PluginManager(SettingsFolder);
            Plugin = new LovelyPlugin { PluginManager = Manager };
        }

        public PluginManager Manager { get; }
        public LovelyPlugin Plugin { get; }
        /// <summary>
        /// A random name for each host keeps hosts from sharing settings files.
        /// </summary>
        public string SettingsFolder { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// Callers pass the short name, and the LovelyPlugin. prefix is added here.
        /// </summary>
        public object Read(string propertyName) => Manager.GetPropertyValue("LovelyPlugin." + propertyName);

        public void Tick(GameData data) => Plugin.DataUpdate(Manager, ref data);

        public void Dispose()
        {
            if (Directory.Exists(SettingsFolder))
            {
                Directory.Delete(SettingsFolder, true);
            }
        }
    }
}
