/*
 * Runs MultiFunctionModulesViewModel against a test host to check what it publishes, saves, trims
 * and exchanges. Each test builds a page from the host's plug-in and a Requester whose import,
 * export and reset events the test raises itself. The page gets either the
 * MembershipStatusProvider or the Membership class in this file, whose status a test can change.
 * Ticks with running or stopped games check the ld_ properties the host reads. The saved state is
 * read back from the manager under each page's DisplayName with whitespace removed, so tests check
 * what was persisted, not only the view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using GameReaderCommon;
using Newtonsoft.Json.Linq;
using TalvaZo.Common.Extensions;
using TalvaZo.Plugin.Api;
using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using TalvaZo.Plugin.Properties;
using TalvaZo.Plugin.ViewModels;
using Xunit;

namespace TalvaZo.Plugin.Tests
{
    public class MultiFunctionModulesTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and calls Dispose after it, so each test gets
        /// its own host and requester.
        /// </summary>
        private readonly TestHost _host = new TestHost();
        private readonly Requester _requester = new Requester();

        public void Dispose() => _host.Dispose();

        /// <summary>
        /// Gives every tick a non-null, empty NewData. Only the game name differs between calls.
        /// </summary>
        private static GameData Running(string gameName) => new GameData { GameRunning = true, GameName = gameName, NewData = new StatusDataBase() };

        /// <summary>
        /// With no membership argument, the page gets a MembershipStatusProvider over the plug-in,
        /// and the non-member tests rely on this default.
        /// </summary>
        private MultiFunctionModulesViewModel CreatePage(IProvideMembershipStatus membership = null) =>
            new MultiFunctionModulesViewModel(_host.Plugin, null, membership ?? new MembershipStatusProvider(_host.Plugin), _requester);

        /// <summary>
        /// Single throws if no game, or more than one, has that DisplayName, so a renamed resource
        /// makes the lookup fail.
        /// </summary>
        private static GameViewModel Game(MultiFunctionModulesViewModel page, string displayName) =>
            page.Games.Single(x => x.DisplayName == displayName);

        /// <summary>
        /// Uses the settings name the page saves under, its DisplayName without whitespace, so
        /// "Generic Sims" becomes "GenericSims". A name that was never saved gives null through the
        /// factory.
        /// </summary>
        private T Saved<T>(string displayName) where T : class =>
            _host.Manager.ReadSettings<T>(displayName.RemoveWhitespace(), () => null);

        /// <summary>
        /// Writes iRacing's saved game before the page is built, so the constructor loads it.
        /// Fields not set here keep the defaults of a new Game.
        /// </summary>
        private void SaveActiveLeft(SideModules activeLeft, SideModules defaultLeft) =>
            _host.Manager.SaveSettings(Resources.IRacingViewModel_DisplayName.RemoveWhitespace(), new Game { ActiveLeft = activeLeft, DefaultLeft = defaultLeft });

        [Fact]
        public void TheRunningGamesPageIsPublishedAndWithdrawnWhenNoGameRuns()
        {
            var page = CreatePage();
            GameViewModel iRacing = Game(page, Resources.IRacingViewModel_DisplayName);
            iRacing.OverlayModule = SideModules.IRating;
            iRacing.DefaultRight = SideModules.MyOpponents;
            Game(page, Resources.Formula1SeriesViewModel_DisplayName).OverlayModule = SideModules.Damage;
            // Each game gets a different overlay so that the ticks below show which game's page
            // was chosen.
            Game(page, Resources.GenericSimsViewModel_DisplayName).OverlayModule = SideModules.Radar;

            // A running "IRacing" tick publishes the iRacing game's five values.
            _host.Tick(Running("IRacing"));
            Assert.Equal(iRacing.ActiveLeft, _host.Read("ld_ActiveLeft"));
            Assert.Equal(iRacing.ActiveRight, _host.Read("ld_ActiveRight"));
            Assert.Equal(iRacing.DefaultLeft, _host.Read("ld_DefaultLeft"));
            Assert.Equal(SideModules.MyOpponents, _host.Read("ld_DefaultRight"));
            Assert.Equal(SideModules.IRating, _host.Read("ld_OverlayModule"));

            // The game name "F12023" selects the Formula 1 series page.
            _host.Tick(Running("F12023"));
            Assert.Equal(SideModules.Damage, _host.Read("ld_OverlayModule"));

            // A game name that matches no listed game falls back to the generic sims page.
            _host.Tick(Running("UnlistedSim"));
            Assert.Equal(SideModules.Radar, _host.Read("ld_OverlayModule"));

            // GameRunning defaults to false, so every side property is withdrawn and reads null,
            // even with the iRacing name.
            _host.Tick(new GameData { GameName = "IRacing", NewData = new StatusDataBase() });
            Assert.All(new[] { "ld_ActiveLeft", "ld_ActiveRight", "ld_DefaultLeft", "ld_DefaultRight", "ld_OverlayModule" },
                name => Assert.Null(_host.Read(name)));
        }

        [Fact]
        public void CenterAndFuelModulesArePublishedAndSaved()
        {
            var page = CreatePage();

            page.CenterModule = CenterModule.Clock;
            page.FuelModule = FuelModule.Refuel;

            // These values are read without any tick, so setting either property publishes it
            // right away and also saves the page.
            Assert.Equal(CenterModule.Clock, _host.Read("ld_CenterModule"));
            Assert.Equal(FuelModule.Refuel, _host.Read("ld_FuelModule"));
            Assert.Equal(CenterModule.Clock, Saved<MultiFunctionModules>(page.DisplayName).CenterModule);
            Assert.Equal(FuelModule.Refuel, Saved<MultiFunctionModules>(page.DisplayName).FuelModule);
        }

        [Fact]
        public void ANonMemberTogglesModulesWithinTheLimitAndEachChangeIsSaved()
        {
            GameViewModel iRacing = Game(CreatePage(), Resources.IRacingViewModel_DisplayName);

            // With iRacing's defaults, the left side is at the non-member limit, so nothing can be
            // added.
            Assert.False(iRacing.CanAddToActiveLeft);
            // Assigning a module toggles it, so this removes Tires from the defaults. That leaves
            // RelativeBoard and Map and frees a slot.
            iRacing.ActiveLeft = SideModules.Tires;
            Assert.Equal(SideModules.RelativeBoard | SideModules.Map, iRacing.ActiveLeft);
            Assert.True(iRacing.CanAddToActiveLeft);
            Assert.Equal(SideModules.RelativeBoard, iRacing.DefaultLeft);

            // These three toggles on the right must leave LapTimes as the only active module.
            iRacing.ActiveRight = SideModules.SectorTimes;
            iRacing.ActiveRight = SideModules.MyOpponents;
            iRacing.ActiveRight = SideModules.LapTimes;
            Assert.Equal(SideModules.LapTimes, iRacing.ActiveRight);

            // Every assignment is written through, so the saved Game matches the last state
            // without any explicit save.
            Game saved = Saved<Game>(iRacing.DisplayName);
            Assert.Equal(SideModules.RelativeBoard | SideModules.Map, saved.ActiveLeft);
            Assert.Equal(SideModules.RelativeBoard, saved.DefaultLeft);
            Assert.Equal(SideModules.LapTimes, saved.ActiveRight);
        }

        [Fact]
        public void LoadedModulesBeyondThreeAreCutForANonMemberToTheDefaultAndTheNextTwoInDisplayOrder()
        {
            // Four active modules with Radar as the default, one more than a non-member may keep.
            SaveActiveLeft(SideModules.Damage | SideModules.Map | SideModules.Radar | SideModules.TireHistory, SideModules.Radar);

            GameViewModel iRacing = Game(CreatePage(), Resources.IRacingViewModel_DisplayName);

            // The trim keeps the default Radar, then the next two in Display order, here
            // TireHistory and Damage, and drops Map. The trimmed set is also saved back.
            Assert.Equal(SideModules.Radar | SideModules.TireHistory | SideModules.Damage, iRacing.ActiveLeft);
            Assert.Equal(SideModules.Radar | SideModules.TireHistory | SideModules.Damage, Saved<Game>(iRacing.DisplayName).ActiveLeft);
        }

        [Fact]
        public void AMemberKeepsAllLoadedModulesUntilTheMembershipEnds()
        {
            SideModules all = SideModules.Damage | SideModules.Map | SideModules.Radar | SideModules.TireHistory;
            SaveActiveLeft(all, SideModules.Radar);
            var membership = new Membership { IsMember = true };
            var page = CreatePage(membership);
            // A member's page loads all four modules unchanged and publishes them on the tick.
            _host.Tick(Running("IRacing"));

            Assert.Equal(all, _host.Read("ld_ActiveLeft"));
            Assert.True(Game(page, Resources.IRacingViewModel_DisplayName).CanAddToActiveLeft);

            // Changing IsMember and raising the event makes the page trim to the same three
            // modules a non-member gets, and publish them without another tick.
            membership.IsMember = false;
            membership.RaiseChanged();

            Assert.Equal(SideModules.Radar | SideModules.TireHistory | SideModules.Damage, _host.Read("ld_ActiveLeft"));
        }

        [Fact]
        public void ExportImportAndResetCoverEveryPage()
        {
            var page = CreatePage();
            GameViewModel iRacing = Game(page, Resources.IRacingViewModel_DisplayName);
            page.CenterModule = CenterModule.Speedometer;
            iRacing.OverlayModule = SideModules.Radar;

            // Export fills an empty Json object with one entry per game plus one for the page
            // itself, each keyed by its DisplayName.
            var export = new ImportExportEventArgs();
            _requester.Raise(_requester.ExportRequested, export);
            Assert.Equal(page.Games.Count + 1, export.Json.Count);
            // Enums are exported as integers, which is why the JSON values are compared through
            // int casts.
            Assert.Equal((int)SideModules.Radar, (int)export.Json[iRacing.DisplayName]["OverlayModule"]);
            Assert.Equal((int)CenterModule.Speedometer, (int)export.Json[page.DisplayName]["CenterModule"]);

            // Editing the exported JSON and importing it applies the change to the view model and
            // saves it.
            export.Json[iRacing.DisplayName]["OverlayModule"] = (int)SideModules.Map;
            _requester.Raise(_requester.ImportRequested, new ImportExportEventArgs(export.Json));
            Assert.Equal(SideModules.Map, iRacing.OverlayModule);
            Assert.Equal(SideModules.Map, Saved<Game>(iRacing.DisplayName).OverlayModule);

            // An empty object matches no key, so the import leaves every page as it was.
            _requester.Raise(_requester.ImportRequested, new ImportExportEventArgs(new JObject()));
            Assert.Equal(SideModules.Map, iRacing.OverlayModule);

            // Reset returns each page to the defaults of a new Game or MultiFunctionModules, and
            // the page saves its reset state.
            _requester.ResetRequested?.Invoke(_requester, System.EventArgs.Empty);
            Assert.Equal(new Game().OverlayModule, iRacing.OverlayModule);
            Assert.Equal(new MultiFunctionModules().CenterModule, page.CenterModule);
            Assert.Equal(new MultiFunctionModules().CenterModule, Saved<MultiFunctionModules>(page.DisplayName).CenterModule);
        }

        /// <summary>
        /// Stands in for the header, which raises these from its buttons and holds images.
        /// </summary>
        private sealed class Requester : IRequestImportExportReset
        {
            /// <summary>
            /// Public fields hold whatever the page subscribes through the explicit interface
            /// events, so the test can raise them. Raise does nothing when no handler is attached.
            /// </summary>
            public EventHandler<ImportExportEventArgs> ExportRequested;
            public EventHandler<ImportExportEventArgs> ImportRequested;
            public EventHandler ResetRequested;

            event EventHandler<ImportExportEventArgs> IRequestImportExportReset.ExportRequested { add => ExportRequested += value; remove => ExportRequested -= value; }
            event EventHandler<ImportExportEventArgs> IRequestImportExportReset.ImportRequested { add => ImportRequested += value; remove => ImportRequested -= value; }
            event EventHandler IRequestImportExportReset.ResetRequested { add => ResetRequested += value; remove => ResetRequested -= value; }

            public void Raise(EventHandler<ImportExportEventArgs> handler, ImportExportEventArgs e) => handler?.Invoke(this, e);
        }

        /// <summary>
        /// Membership whose state the test sets. IsMember drives IsStarter and selects StarterSub
        /// or NotConnected. Gold, Partner and Pro are always false, and fetching or resetting does
        /// nothing.
        /// </summary>
        private sealed class Membership : IProvideMembershipStatus
        {
            public event EventHandler MembershipStatusChanged;

            public bool IsMember { get; set; }
            public bool IsGold => false;
            public bool IsPartner => false;
            public bool IsPro => false;
            public bool IsStarter => IsMember;
            public MembershipStatus MembershipStatus => IsMember ? MembershipStatus.StarterSub : MembershipStatus.NotConnected;
            public string ApiToken => null;

            public Task GetMembershipStatusAsync() => Task.CompletedTask;

            public void ResetMembershipStatus()
            {
            }

            /// <summary>
            /// Subscribers only learn of a changed IsMember when a test calls this.
            /// </summary>
            public void RaiseChanged() => MembershipStatusChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
