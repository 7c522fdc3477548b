/*
 * Tests the plug-in's host-facing side through IModifySimHub against the host's PluginManager.
 * Property delegates are read live under names prefixed with "LovelyPlugin." and disappear when
 * detached. Actions fire by their full name. Settings come back from storage, and the factory
 * supplies missing ones. A tick raises DataUpdated with that tick's GameData.
 */
using System.Collections.Generic;

using GameReaderCommon;
using SimHub.Plugins;
using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;
using Xunit;

namespace TalvaZo.Plugin.Tests
{
    public class LovelyPluginTests
    {
        [Fact]
        public void AttachedPropertyIsReadByItsFullNameAndFollowsItsSource()
        {
            using var host = new TestHost();
            IModifySimHub plugin = host.Plugin;
            int source = 1;

            plugin.AttachDelegate("ld_Test", () => source);
            // Changing source after attaching proves the manager keeps the delegate and runs it on
            // each read, instead of storing the value 1.
            source = 2;

            Assert.Equal(2, host.Manager.GetPropertyValue("LovelyPlugin.ld_Test"));
            Assert.Equal(2, (int)plugin.GetProperty("ld_Test"));

            plugin.DetachDelegate("ld_Test");

            // Once the delegate is detached, the lookup finds no entry and gives null.
            Assert.Null(host.Manager.GetPropertyValue("LovelyPlugin.ld_Test"));
        }

        [Fact]
        public void ActionAddedRunsWhenTheHostTriggersIt()
        {
            using var host = new TestHost();
            var runs = new List<PluginManager>();

            ((IModifySimHub)host.Plugin).AddAction("Test", (manager, name) => runs.Add(manager));
            // The full name is the plug-in's type name, LovelyPlugin, followed by the short name
            // used in AddAction.
            host.Manager.TriggerAction("LovelyPlugin.Test");

            // The action ran exactly once and received the manager that triggered it.
            Assert.Equal(new[] { host.Manager }, runs);
        }

        [Fact]
        public void SavedSettingsAreReadBackAndDefaultsStandInForMissingOnes()
        {
            using var host = new TestHost();
            IModifySimHub plugin = host.Plugin;

            plugin.SaveSettings("Test", new Models.Integrations { LfmId = "42" });

            Assert.Equal("42", plugin.ReadSettings("Test", () => new Models.Integrations()).LfmId);
            Assert.Equal("default", plugin.ReadSettings("Missing", () => new Models.Integrations { LfmId = "default" }).LfmId);
        }

        [Fact]
        public void DataUpdateRaisesDataUpdatedWithTheTicksData()
        {
            using var host = new TestHost();
            var received = new List<NotifyDataUpdatedEventArgs>();
            ((IModifySimHub)host.Plugin).DataUpdated += (sender, e) => received.Add(e);
            var data = new GameData { GameName = "IRacing" };

            host.Tick(data);

            // Single fails unless one tick raised exactly one event. Same then checks that it
            // carries the same GameData reference.
            Assert.Same(data, Assert.Single(received).Data);
        }
    }
}
