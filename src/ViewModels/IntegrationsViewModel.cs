using TalvaZo.Common;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using TalvaZo.Plugin.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace TalvaZo.Plugin.ViewModels
{
    /// <summary>
    /// Represents the view model for displaying settings for integrations.
    /// </summary>
    internal partial class IntegrationsViewModel : SettingsViewModel<Models.Integrations>
    {
        #region Fields

        private readonly IPresentModalContent _modalContentPresenter;
        private readonly IProvideMembershipStatus _membershipStatusProvider;

        private readonly LfmInstructionsViewModel _lfmInstructions;
        private readonly PitSkillInstructionsViewModel _pitSkillInstructions;
        private readonly RacecraftInstructionsViewModel _racecraftInstructions;
        private System.Timers.Timer _raceTimer;

        private string _nextRaceDate;
        private string _nextRaceTitle;
        private ApiConnectingState _simGridConnection;

        private ICommand _openLfmInstructionsCommand;
        private ICommand _openPitSkillInstructionsCommand;
        private ICommand _openRacecraftInstructionsCommand;
        private ICommand _connectToSimGridCommand;
        private ICommand _disconnectFromSimGridCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bitmap image representing the green dot.
        /// </summary>
        public BitmapImage GreenDot { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/GreenDot.png"));

        /// <summary>
        /// Gets the bitmap image representing the SimGrid logo.
        /// </summary>
        public BitmapImage SimGridLogo { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Platforms/simgrid.png"));

        /// <summary>
        /// Gets the bitmap image representing the LFM logo.
        /// </summary>
        public BitmapImage LFMLogo { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Platforms/LFM.png"));

        /// <summary>
        /// Gets the bitmap image representing the Pitskill logo.
        /// </summary>
        public BitmapImage PitskillLogo { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Platforms/pitskill.io.png"));

        /// <summary>
        /// Gets the bitmap image representing the Racecraft logo.
        /// </summary>
        public BitmapImage RacecraftLogo { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Platforms/racecraft.png"));

        /// <summary>
        /// Gets the bitmap image representing the IRacing logo.
        /// </summary>
        public BitmapImage IRacingLogo { get; } = new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Platforms/iracing.png"));

        /// <summary>
        /// Gets or sets a value indicating whether LFM integration is enabled.
        /// </summary>
        public bool LfmEnabled
        {
            get => Entity.LfmEnabled;
            set
            {
                // Like the other setters here, this writes straight through to Entity and notifies
                // only on an actual change, so rebinding the same value raises no PropertyChanged.
                if (Entity.LfmEnabled != value)
                {
                    Entity.LfmEnabled = value;
                    NotifyPropertyChanged(nameof(LfmEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the LFM identifier.
        /// </summary>
        public string LfmId
        {
            get => Entity.LfmId;
            set
            {
                if (Entity.LfmId != value)
                {
                    Entity.LfmId = value;
                    NotifyPropertyChanged(nameof(LfmId));
                }
            }
        }

        /// <summary>
        /// Gets the command to open the LFM instructions.
        /// </summary>
        public ICommand OpenLfmInstructionsCommand
        {
            get
            {
                if (_openLfmInstructionsCommand == null)
                {
                    // The command is built once and cached, so every binding gets the same
                    // instance. CanExecute defers to the presenter, which lets the button disable
                    // while other modal content is showing.
                    _openLfmInstructionsCommand = new RelayCommand(x => _modalContentPresenter.DisplayContent(_lfmInstructions),
                                                                   s => _modalContentPresenter.CanDisplayContent);
                }
                return _openLfmInstructionsCommand;
            }
        }

        /// <summary>
        /// Gets the command to open the PitSkill instructions.
        /// </summary>
        public ICommand OpenPitSkillInstructionsCommand
        {
            get
            {
                if (_openPitSkillInstructionsCommand == null)
                {
                    _openPitSkillInstructionsCommand = new RelayCommand(x => _modalContentPresenter.DisplayContent(_pitSkillInstructions),
                                                                        s => _modalContentPresenter.CanDisplayContent);
                }
                return _openPitSkillInstructionsCommand;
            }
        }

        /// <summary>
        /// Gets the command to open the Racecraft instructions.
        /// </summary>
        public ICommand OpenRacecraftInstructionsCommand
        {
            get
            {
                if (_openRacecraftInstructionsCommand == null)
                {
                    _openRacecraftInstructionsCommand = new RelayCommand(x => _modalContentPresenter.DisplayContent(_racecraftInstructions),
                                                                         s => _modalContentPresenter.CanDisplayContent);
                }
                return _openRacecraftInstructionsCommand;
            }
        }

        /// <summary>
        /// Gets the command to connect to SimGrid.
        /// </summary>
        public ICommand ConnectToSimGridCommand
        {
            get
            {
                if (_connectToSimGridCommand == null)
                {
                    // Connect can run only while disconnected and disconnect only while connected.
                    // Both predicates read the SimGridConnected flag on Entity.
                    _connectToSimGridCommand = new AsyncCommand(x => ConnectToSimGrid(),
                                                                s => !SimGridConnected);
                }
                return _connectToSimGridCommand;
            }
        }

        /// <summary>
        /// Gets the command to disconnect from SimGrid.
        /// </summary>
        public ICommand DisconnectFromSimGridCommand
        {
            get
            {
                if (_disconnectFromSimGridCommand == null)
                {
                    // This is the mirror of the connect predicate, so at most one of the two
                    // SimGrid commands can execute at a time.
                    _disconnectFromSimGridCommand = new AsyncCommand(x => DisconnectFromSimGrid(),
                                                                     s => SimGridConnected);
                }
                return _disconnectFromSimGridCommand;
            }
        }

        /// <summary>
        /// Gets or sets the date of the next race.
        /// </summary>
        public string NextRaceDate
        {
            get => _nextRaceDate;
            set
            {
                if (_nextRaceDate != value)
                {
                    _nextRaceDate = value;
                    NotifyPropertyChanged(nameof(NextRaceDate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the title of the next race.
        /// </summary>
        public string NextRaceTitle
        {
            get => _nextRaceTitle;
            set
            {
                if (_nextRaceTitle != value)
                {
                    _nextRaceTitle = value;
                    NotifyPropertyChanged(nameof(NextRaceTitle));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PitSkill integration is enabled.
        /// </summary>
        public bool PitskillEnabled
        {
            get => Entity.PitskillEnabled;
            set
            {
                if (Entity.PitskillEnabled != value)
                {
                    Entity.PitskillEnabled = value;
                    NotifyPropertyChanged(nameof(PitskillEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the PitSkill identifier.
        /// </summary>
        public string PitskillId
        {
            get => Entity.PitskillId;
            set
            {
                if (Entity.PitskillId != value)
                {
                    Entity.PitskillId = value;
                    NotifyPropertyChanged(nameof(PitskillId));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Racecraft integration is enabled.
        /// </summary>
        public bool RacecraftEnabled
        {
            get => Entity.RacecraftEnabled;
            set
            {
                if (Entity.RacecraftEnabled != value)
                {
                    Entity.RacecraftEnabled = value;
                    NotifyPropertyChanged(nameof(RacecraftEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Racecraft identifier.
        /// </summary>
        public string RacecraftId
        {
            get => Entity.RacecraftId;
            set
            {
                if (Entity.RacecraftId != value)
                {
                    Entity.RacecraftId = value;
                    NotifyPropertyChanged(nameof(RacecraftId));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SimGrid integration is enabled.
        /// </summary>
        public bool SimGridEnabled
        {
            get => Entity.SimGridEnabled;
            set
            {
                if (Entity.SimGridEnabled != value)
                {
                    Entity.SimGridEnabled = value;
                    NotifyPropertyChanged(nameof(SimGridEnabled));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SimGrid is connected.
        /// </summary>
        public bool SimGridConnected
        {
            get => Entity.SimGridConnected;
            set
            {
                if (Entity.SimGridConnected != value)
                {
                    Entity.SimGridConnected = value;
                    NotifyPropertyChanged(nameof(SimGridConnected));
                }
            }
        }

        /// <summary>
        /// Gets the current SimGrid connection state.
        /// </summary>
        public ApiConnectingState SimGridConnectingState
        {
            get => _simGridConnection;
            private set
            {
                // The setter is private, so only this class moves the connection state. A view can
                // bind to it but cannot set it.
                if (_simGridConnection != value)
                {
                    _simGridConnection = value;
                    NotifyPropertyChanged(nameof(SimGridConnectingState));
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationsViewModel"/> class.
        /// </summary>
        /// <param name="plugin">The plugin interface.</param>
        /// <param name="dialogService">The dialog service interface.</param>
        /// <param name="membershipStatusProvider">The membership status provider interface.</param>
        /// <param name="importExportResetRequester">The import/export reset requester interface.</param>
        /// <param name="modalContentPresenter">The modal content presenter.</param>
        public IntegrationsViewModel(IModifySimHub plugin,
                                     IDialogService dialogService,
                                     IProvideMembershipStatus membershipStatusProvider,
                                     IRequestImportExportReset importExportResetRequester,
                                     IPresentModalContent modalContentPresenter)
            : base(plugin,
                   dialogService,
                   membershipStatusProvider,
                   importExportResetRequester,
                   Resources.IntegrationsViewModel_DisplayName)
        {
            _modalContentPresenter = modalContentPresenter;
            _membershipStatusProvider = membershipStatusProvider;

            // The instruction view models are created once and reused on every open, so their
            // state lasts between displays until Dispose.
            _lfmInstructions = new LfmInstructionsViewModel(DialogService);
            _lfmInstructions.RequestClose += OnInstructionsRequestClose;

            _pitSkillInstructions = new PitSkillInstructionsViewModel(DialogService);
            _pitSkillInstructions.RequestClose += OnInstructionsRequestClose;

            _racecraftInstructions = new RacecraftInstructionsViewModel(DialogService);
            _racecraftInstructions.RequestClose += OnInstructionsRequestClose;

            // AutoReset is off so the timer fires once per Start. Each poll restarts it in its
            // finally block, so polls never overlap and the 10 000 ms (10 s) gap counts from the
            // end of one poll to the start of the next.
            _raceTimer = new System.Timers.Timer
            {
                AutoReset = false,
                Interval = 10000
            };
            _raceTimer.Elapsed += OnRaceTimerElapsed;
            // The first lookup runs 10 s after construction. Until then NextRaceDate and
            // NextRaceTitle stay null.
            _raceTimer.Start();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Attaches delegates to the plugin.
        /// </summary>
        protected override void AttachDelegates()
        {
            // The "ld_" key must match the one removed in TryDetachDelegates, or the delegate
            // stays attached. Non-members always read null, whatever the last poll stored.
            Plugin.AttachDelegate($"ld_{nameof(NextRaceDate)}",
                                  () => IsMember
                                      ? NextRaceDate
                                      : null);
            Plugin.AttachDelegate($"ld_{nameof(NextRaceTitle)}",
                                  () => IsMember
                                      ? NextRaceTitle
                                      : null);
            // The base delegates are attached after this class's own.
            base.AttachDelegates();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each handler is removed before Dispose so the disposed child holds no reference
                // back to this view model.
                if(_lfmInstructions != null)
                {
                    _lfmInstructions.RequestClose -= OnInstructionsRequestClose;
                    _lfmInstructions.Dispose();
                }
                if(_pitSkillInstructions != null)
                {
                    _pitSkillInstructions.RequestClose -= OnInstructionsRequestClose;
                    _pitSkillInstructions.Dispose();
                }
                if (_racecraftInstructions != null)
                {
                    _racecraftInstructions.RequestClose -= OnInstructionsRequestClose;
                    _racecraftInstructions.Dispose();
                }
                if(_raceTimer != null)
                {
                    // The handler is removed before disposal so the timer no longer calls back
                    // into this instance, and the field is cleared so a poll still running does
                    // not restart the disposed timer.
                    _raceTimer.Elapsed -= OnRaceTimerElapsed;
                    _raceTimer.Dispose();
                    _raceTimer = null;
                }
            }
            // The base class is disposed last, after the children and the timer owned here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Attempts to detach the plugin's delegates.
        /// </summary>
        protected override void TryDetachDelegates()
        {
            // The null-conditional guards against detaching before Plugin was ever set.
            Plugin?.DetachDelegate($"ld_{nameof(NextRaceDate)}");
            Plugin?.DetachDelegate($"ld_{nameof(NextRaceTitle)}");
            base.TryDetachDelegates();
        }

        /// <summary>
        /// Handles the request to close the instructions.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        private void OnInstructionsRequestClose(object sender, System.EventArgs e)
        {
            // All three instruction views share this handler. Whichever one asks to close, the
            // presenter's current content is cleared.
            _modalContentPresenter.ClearContent();
        }

        /// <summary>
        /// Handles the elapsed event of the race timer.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="System.Timers.ElapsedEventArgs"/> that contains the event data.</param>
        private async void OnRaceTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // This runs on a thread-pool thread, not the UI thread, because the timer has no
            // SynchronizingObject. The setters below raise PropertyChanged from that thread.
            try
            {
                // A non-member skips the lookup but still reaches the finally block, so polling
                // continues. The published values stay as they were, and AttachDelegates hides
                // them anyway.
                if (!IsMember)
                {
                    return;
                }
                // Each nullable result is one league's next race, or null when that league reports
                // none.
                List<Task<(string Title, DateTime Date)?>> tasks = new List<Task<(string Title, DateTime Date)?>>();
                // A league is queried only when it is enabled and has a non-blank id. Toggling
                // either one takes effect on the next poll.
                if (LfmEnabled && !string.IsNullOrWhiteSpace(LfmId))
                {
                    tasks.Add(CheckLfmAsync());
                }
                if (PitskillEnabled && !string.IsNullOrWhiteSpace(PitskillId))
                {
                    tasks.Add(CheckPitskillAsync());
                }
                if(RacecraftEnabled && !string.IsNullOrWhiteSpace(RacecraftId))
                {
                    tasks.Add(CheckRacecraftAsync());
                }
                // SimGrid has no id field. It is gated on the connected flag set through the
                // connect and disconnect commands.
                if (SimGridEnabled && SimGridConnected)
                {
                    tasks.Add(CheckSimGridAsync());
                }

                // With no league queried the list is empty. WhenAll then completes at once, and
                // the else branch clears both values.
                await Task.WhenAll(tasks);
                // Every task has completed here, so reading Result does not block.
                if (tasks.Any(task => task.Result.HasValue))
                {
                    (string NextRaceTitle, DateTime NextRaceDate) nextRace = tasks.Where(task => task.Result.HasValue)
                                                                                  .Select(task => task.Result.Value)
                                                                                  .OrderBy(x => x.Date)
                                                                                  .First();
                    // The string is a four-digit year, month, day, a literal T, and 24-hour time
                    // to the second. It has no fractional seconds or zone or offset, so a consumer
                    // cannot tell from the string alone whether it is local or UTC.
                    NextRaceDate = nextRace.NextRaceDate.ToString("yyyy-MM-ddTHH:mm:ss");
                    NextRaceTitle = nextRace.NextRaceTitle;
                }
                else
                {
                    // Nulls tell consumers there is no upcoming race. The setters notify only on
                    // change, so repeated empty polls raise no events.
                    NextRaceDate = null;
                    NextRaceTitle = null;
                }
            }
            catch (Exception ex)
            {
                // Nothing may escape an async void handler; the failure is logged instead.
                Plugin.LogException(ex);
            }
            finally
            {
                // Restarting here covers all three exits: the non-member early return, a normal
                // finish, and an exception from any league check. After Dispose there is no timer
                // to restart.
                _raceTimer?.Start();
            }
        }

        #endregion

    }
}
