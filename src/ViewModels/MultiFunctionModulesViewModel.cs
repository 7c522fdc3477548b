/*
 * Manages the multi-function module settings. CenterModule and FuelModule are read from and
 * written to the settings entity, and one GameViewModel per supported game is built with the set
 * of SideModules it allows. Two selections are kept apart: SelectedGame is the entry shown in the
 * UI, while CurrentGame follows the game the plugin reports as running. Each DataUpdated event
 * maps the reported game name to one entry, and a change of CurrentGame moves five ld_ delegates
 * from the old entry to the new one.
 */
using TalvaZo.Common;
using TalvaZo.Common.Interfaces;
using TalvaZo.Common.ViewModels;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalvaZo.Plugin.ViewModels
{
    internal class MultiFunctionModulesViewModel : SettingsViewModel<Models.MultiFunctionModules>
    {
        /// <summary>
        /// Set only from OnPluginDataUpdated and Dispose; null means no running game with new data.
        /// </summary>
        private GameViewModel _currentGame;

        /// <summary>
        /// Typed as ViewModelBase so any item of Games can be bound; it has no effect on which
        /// game's delegates are attached.
        /// </summary>
        private ViewModelBase _selectedGame;

        /// <summary>
        /// Entries are later found by DisplayName, so each display name resource must differ from
        /// the others for Games.Single to find exactly one match.
        /// </summary>
        public ObservableCollection<GameViewModel> Games { get; } = new ObservableCollection<GameViewModel>();

        /// <summary>
        /// Each Games.Add below passes a bitwise OR of SideModules values for that entry. The sets
        /// differ per game; for example, the third entry adds IRating and Status and drops
        /// TireAverage, Damage and TireHistory. The last entry is the fallback used for any game
        /// name not matched in OnPluginDataUpdated.
        /// </summary>
        public MultiFunctionModulesViewModel(IModifySimHub plugin, IDialogService dialogService, IProvideMembershipStatus membershipStatusProvider, IRequestImportExportReset importExportResetRequester)
            : base(plugin, dialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.MultiFunctionModulesViewModel_DisplayName)
        {
            // AssettoCorsaCompetizione
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.AssettoCorsaCompetizioneViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Damage |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // AssettoCorsa
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.AssettoCorsaViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Damage |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // IRacing
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.IRacingViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.Status |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.IRating));

            // Automobilista2
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.Automobilista2ViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Status |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // RFactor2
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.RFactor2ViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // LMU
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.LeMansUltimateViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // Formula1
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.Formula1SeriesViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Damage |
                SideModules.Status |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // RRRE
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.RRREViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Damage |
                SideModules.Status |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // GenericSims
            Games.Add(new GameViewModel(plugin, DialogService, membershipStatusProvider, importExportResetRequester, Properties.Resources.GenericSimsViewModel_DisplayName,
                SideModules.LapTimes |
                SideModules.SectorTimes |
                SideModules.RelativeBoard |
                SideModules.StandingsBoard |
                SideModules.Tires |
                SideModules.TireAverage |
                SideModules.Damage |
                SideModules.Status |
                SideModules.Map |
                SideModules.TrackOpponents |
                SideModules.MyOpponents |
                SideModules.Radar |
                SideModules.TireHistory));

            // SelectedGame starts on the first entry added, so the UI shows a game before any data
            // arrives; data updates never change it.
            SelectedGame = Games.FirstOrDefault();

            // Subscribed for the lifetime of this object; Dispose removes the handler.
            Plugin.DataUpdated += OnPluginDataUpdated;
        }

        public CenterModule CenterModule
        {
            // Both module properties read straight through to Entity, so they always show the
            // stored settings; the setters raise a notification only when the value actually
            // changes.
            get => Entity.CenterModule;
            set
            {
                if (Entity.CenterModule != value)
                {
                    Entity.CenterModule = value;

                    NotifyPropertyChanged("CenterModule");
                }
            }
        }

        public FuelModule FuelModule
        {
            get => Entity.FuelModule;
            set
            {
                if (Entity.FuelModule != value)
                {
                    Entity.FuelModule = value;

                    NotifyPropertyChanged("FuelModule");
                }
            }
        }

        public ViewModelBase SelectedGame
        {
            get => _selectedGame;
            set
            {
                if (!ReferenceEquals(_selectedGame, value))
                {
                    _selectedGame = value;

                    NotifyPropertyChanged("SelectedGame");
                }
            }
        }

        private GameViewModel CurrentGame
        {
            get => _currentGame;
            set
            {
                if (!ReferenceEquals(_currentGame, value))
                {
                    // Detach runs while _currentGame still holds the old entry, because
                    // OnCurrentGameChanging checks that old value. Attach runs after the
                    // assignment, so keys are registered only for a non-null game. For example,
                    // moving from entry A to entry B detaches the five ld_ keys once and attaches
                    // them once, while assigning A again does nothing.
                    OnCurrentGameChanging();
                    _currentGame = value;
                    OnCurrentGameChanged();
                }
            }
        }

        protected override void AttachDelegates()
        {
            // These two keys stay attached whichever game is running, unlike the five per-game
            // keys.
            Plugin.AttachDelegate("ld_CenterModule", () => CenterModule);
            Plugin.AttachDelegate("ld_FuelModule", () => FuelModule);

            base.AttachDelegates();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting CurrentGame to null detaches the per-game ld_ keys before the entries
                // behind them are disposed.
                CurrentGame = null;

                foreach (var game in Games)
                {
                    game.Dispose();
                }

                // Unsubscribing stops further data updates from reassigning CurrentGame after
                // disposal.
                Plugin.DataUpdated -= OnPluginDataUpdated;
            }
            base.Dispose(disposing);
        }

        protected override void TryDetachDelegates()
        {
            Plugin?.DetachDelegate("ld_CenterModule");
            Plugin?.DetachDelegate("ld_FuelModule");

            base.TryDetachDelegates();
        }

        private void OnCurrentGameChanged()
        {
            if (CurrentGame != null)
            {
                // Each lambda reads CurrentGame at call time, so it follows the property rather
                // than the entry that was current when attached.
                Plugin.AttachDelegate("ld_ActiveLeft", () => CurrentGame.ActiveLeft);
                Plugin.AttachDelegate("ld_ActiveRight", () => CurrentGame.ActiveRight);
                Plugin.AttachDelegate("ld_DefaultLeft", () => CurrentGame.DefaultLeft);
                Plugin.AttachDelegate("ld_DefaultRight", () => CurrentGame.DefaultRight);
                Plugin.AttachDelegate("ld_OverlayModule", () => CurrentGame.OverlayModule);
            }
        }

        private void OnCurrentGameChanging()
        {
            if (CurrentGame != null)
            {
                // Detached only when a game was current, since the keys are attached only in that
                // case.
                Plugin.DetachDelegate("ld_ActiveLeft");
                Plugin.DetachDelegate("ld_ActiveRight");
                Plugin.DetachDelegate("ld_DefaultLeft");
                Plugin.DetachDelegate("ld_DefaultRight");
                Plugin.DetachDelegate("ld_OverlayModule");
            }
        }

        private void OnPluginDataUpdated(object sender, EventArgs.NotifyDataUpdatedEventArgs e)
        {
            // A game counts as current only while it is running and the update carries new data;
            // otherwise CurrentGame becomes null and the per-game keys are detached.
            if (e.Data.GameRunning && e.Data.NewData != null)
            {
                // Known game names map to their own entry, the five year-suffixed names share one
                // entry, and any other name falls to the GenericSims entry. Because the
                // CurrentGame setter compares references, repeated updates for the same game cause
                // no detach or re-attach.
                switch (e.Data.GameName)
                {
                    case "AssettoCorsa":
                        // Single throws if no entry or more than one entry has this display name,
                        // and this handler does not catch it.
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.AssettoCorsaViewModel_DisplayName);
                        break;
                    case "AssettoCorsaCompetizione":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.AssettoCorsaCompetizioneViewModel_DisplayName);
                        break;
                    case "Automobilista2":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.Automobilista2ViewModel_DisplayName);
                        break;
                    case "F12020":
                    case "F12021":
                    case "F12022":
                    case "F12023":
                    case "F12024":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.Formula1SeriesViewModel_DisplayName);
                        break;
                    case "IRacing":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.IRacingViewModel_DisplayName);
                        break;
                    case "LMU":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.LeMansUltimateViewModel_DisplayName);
                        break;
                    case "RFactor2":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.RFactor2ViewModel_DisplayName);
                        break;
                    case "RRRE":
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.RRREViewModel_DisplayName);
                        break;
                    default:
                        CurrentGame = Games.Single(x => x.DisplayName == Properties.Resources.GenericSimsViewModel_DisplayName);
                        break;
                }
            }
            else
            {
                // Also reached after a game stops; the per-game keys then stay detached until a
                // running game reports new data again.
                CurrentGame = null;
            }
        }
    }
}
