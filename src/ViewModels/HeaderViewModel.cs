/*
 * Drives the plugin header: it exports, imports and resets settings, checks for a newer plugin
 * version and installs it. Export, import and reset only show dialogs and raise events through
 * IRequestImportExportReset; subscribers supply or apply the JSON. The first read of GitHubVersion
 * starts a single background fetch of the remote version file, which sets GitHubVersion and the
 * download URI. Update renames the running assembly to a .old file, downloads the new build to its
 * path and asks SimHub to exit. If the download fails, the backup is moved back into place.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using TalvaZo.Common;
using TalvaZo.Common.Interfaces;
using TalvaZo.Common.ViewModels;
using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;

namespace TalvaZo.Plugin.ViewModels
{
    internal class HeaderViewModel : NavigableViewModel, IRequestImportExportReset
    {
        private const string VersionsUri = @"https://updates.example/dashboard/version.json";

        private Version _gitHubVersion;
        private string _gitHubDownloadUri;
        private bool _isUpdating;
        /// <summary>
        /// Set on the first read of GitHubVersion and never cleared, so the version fetch starts at
        /// most once per instance, even when it fails.
        /// </summary>
        private bool _oneShot;
        private int _downloadProgress;

        /// <summary>
        /// Backing delegates for the explicitly implemented interface events at the end of the
        /// class.
        /// </summary>
        private EventHandler<ImportExportEventArgs> _exportRequested;
        private EventHandler<ImportExportEventArgs> _importRequested;
        private EventHandler _resetRequested;
        private ICommand _exportSettingsCommand;
        private ICommand _importSettingsCommand;
        private ICommand _resetSettingsCommand;
        private ICommand _updateCommand;

        public BitmapImage Logo { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Logo.png"));
        public BitmapImage Sponsors { get; } = new BitmapImage(new Uri($@"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component/Images/Sponsors.png"));

        public HeaderViewModel(IModifySimHub plugin, IDialogService dialogService)
            : base(dialogService, null)
        {
            Plugin = plugin;
        }

        public Version CurrentVersion => Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// Each command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ExportSettingsCommand => _exportSettingsCommand ??
            (_exportSettingsCommand = new RelayCommand(x => ExportSettings()));

        public string UpgradeMessage
        {
            get
            {
                // While an update runs, the message shows the download percentage;
                // DownloadProgress re-announces it on every change.
                if (_isUpdating)
                {
                    return $"Updating to v{GitHubVersion} {DownloadProgress}% Complete.";
                }

                return $"New version available (v{GitHubVersion}) - Update Now";
            }
        }

        public Version GitHubVersion
        {
            get
            {
                // Returns null until the fire-and-forget fetch completes and the setter raises its
                // change notifications.
                if (_gitHubVersion == null && !_oneShot)
                {
                    _oneShot = true;
                    SetGitHubVersionAsync();
                }
                return _gitHubVersion;
            }
            set
            {
                if (_gitHubVersion != value)
                {
                    _gitHubVersion = value;
                    OnGitHubVersionChanged();
                }
            }
        }

        public int DownloadProgress
        {
            get { return _downloadProgress; }
            private set
            {
                if (_downloadProgress != value)
                {
                    _downloadProgress = value;
                    NotifyPropertyChanged(nameof(DownloadProgress));
                    NotifyPropertyChanged(nameof(UpgradeMessage));
                }
            }
        }

        public ICommand ImportSettingsCommand => _importSettingsCommand ??
            (_importSettingsCommand = new RelayCommand(x => ImportSettings()));

        /// <summary>
        /// Version.CompareTo(null) returns 1, so IsCurrent stays true until a remote version has
        /// been fetched.
        /// </summary>
        public bool IsCurrent => CurrentVersion.CompareTo(GitHubVersion) >= 0;

        public ICommand ResetSettingsCommand => _resetSettingsCommand ??
            (_resetSettingsCommand = new RelayCommand(x => ResetSettings()));

        /// <summary>
        /// The command cannot execute while _isUpdating is set.
        /// </summary>
        public ICommand UpdateCommand => _updateCommand ??
            (_updateCommand = new AsyncCommand(x => Update(), s => !_isUpdating));

        protected IModifySimHub Plugin { get; }

        private string DownloadUri
        {
            get { return _gitHubDownloadUri; }
            set
            {
                if (_gitHubDownloadUri != value)
                {
                    _gitHubDownloadUri = value;
                    NotifyPropertyChanged(nameof(DownloadUri));
                }
            }
        }

        private void ExportSettings()
        {
            try
            {
                // The timestamp in the file name keeps repeated exports on the same desktop from
                // having the same name.
                var date = DateTime.Now.ToString("yyyy-MM-dd-HH.mm.ss");
                var path = DialogService.SaveFile(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    $"Lovely Plugin Settings {date}.json", "JSON file (*.json)|*.json");
                // A null path means the dialog was cancelled, so no event is raised.
                if (path != null)
                {
                    ImportExportEventArgs e = new ImportExportEventArgs();
                    // Subscribers fill e.Json, which is written once they have all returned.
                    _exportRequested?.Invoke(this, e);
                    File.WriteAllText(path, e.Json.ToString());
                }
            }
            catch (Exception e)
            {
                DialogService.Show(e.Message, "Error");
            }
        }

        private void ImportSettings()
        {
            try
            {
                var path = DialogService.OpenFile(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                    "JSON file (*.json)|*.json");
                if (path != null)
                {
                    // The file is parsed before the event is raised, so a malformed file ends in
                    // the error dialog and reaches no subscriber.
                    JObject json = JObject.Parse(File.ReadAllText(path));
                    _importRequested?.Invoke(this, new ImportExportEventArgs(json));
                }
            }
            catch (Exception e)
            {
                DialogService.Show(e.Message, "Error");
            }
        }

        private void OnGitHubVersionChanged()
        {
            NotifyPropertyChanged(nameof(IsCurrent));
            NotifyPropertyChanged(nameof(GitHubVersion));
            NotifyPropertyChanged(nameof(UpgradeMessage));
        }

        private void ResetSettings()
        {
            try
            {
                // Reset is raised only after an explicit OK.
                if (DialogService.Show("Are you sure you want to reset all of your Lovely Settings? This action cannot be undone. You can make a backup by Exporting Settings.\n\nClick OK to continue.",
                    "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    _resetRequested?.Invoke(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                DialogService.Show(e.Message, "Error");
            }
        }

        /// <summary>
        /// Declared async void, so it catches every failure itself; no caller can observe an
        /// exception.
        /// </summary>
        private async void SetGitHubVersionAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    string body = await client.GetStringAsync(VersionsUri);
                    var pluginData = JObject.Parse(body);
                    // Both the version and the URL key have to be present; otherwise nothing
                    // changes, and because _oneShot stays set there is no retry.
                    if (Version.TryParse((string)pluginData["LovelyPlugin"], out Version gitHubVersion) &&
                        pluginData.ContainsKey("LovelyPluginURL"))
                    {
                        GitHubVersion = gitHubVersion;
                        DownloadUri = (string)pluginData["LovelyPluginURL"];

                        SimHub.Logging.Current.Info($"Latest Lovely Plugin version is {GitHubVersion.ToString()} - should upgrade = {!IsCurrent}");
                    }
                }
                catch (Exception e)
                {
                    DialogService.Show(e.Message, "Error");
                    SimHub.Logging.Current.Info($"Lovely Plugin couldn't get latest version because - {e.Message}");
                }
            }
        }

        private async Task Update()
        {
            // Set before the confirmation prompt and cleared at the end, including when the user
            // cancels or the update fails.
            _isUpdating = true;

            if (DialogService.Show("You are about to Download and Install the latest version of the Lovely Plugin. Following the update, SimHub will be automatically restarted.\n\nClick OK to continue.",
                "Warning", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // The target is the file the plugin assembly was loaded from.
                FileInfo file = new FileInfo(Assembly.GetAssembly(typeof(LovelyPlugin)).Location);
                // Records whether the original has been moved away, so rollback runs only when
                // there is a backup to restore.
                bool movedToOld = false;

                try
                {
                    // Clears any earlier backup so the rename below does not fail because the .old
                    // file already exists.
                    File.Delete(Path.ChangeExtension(file.FullName, "old"));
                    File.Move(file.FullName, Path.ChangeExtension(file.FullName, "old"));
                    movedToOld = true;

                    using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage response = await client.GetAsync(DownloadUri, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();

                        using (Stream inputStream = await response.Content.ReadAsStreamAsync())
                        using (FileStream outputStream = new FileStream(file.FullName, FileMode.CreateNew))
                        {
                            byte[] buffer = new byte[4096];
                            // A value of -1 means the server sent no Content-Length.
                            long totalBytes = response.Content.Headers.ContentLength ?? -1L;
                            int bytesRead = 0;
                            // Progress<int> captures the current synchronization context when it
                            // is created, so the callback and the DownloadProgress notifications
                            // run there; for example, 50,000 of 200,000 bytes gives 25.
                            var progress = new Progress<int>(bytes =>
                            {
                                bytesRead += bytes;
                                // Without a length from the server there is no share to show.
                                if (totalBytes > 0)
                                    DownloadProgress = (int)((double)bytesRead / totalBytes * 100);
                            });

                            // Stops when ReadAsync returns 0; the zero-length write and report for
                            // that final pass change nothing.
                            while (true)
                            {
                                int bytesReadPerChunk = await inputStream.ReadAsync(buffer, 0, buffer.Length);
                                await outputStream.WriteAsync(buffer, 0, bytesReadPerChunk);
                                ((IProgress<int>)progress).Report(bytesReadPerChunk);

                                if (bytesReadPerChunk <= 0)
                                    break;
                            }
                            outputStream.Dispose();
                        }
                    }

                    // Reached only after the whole download has been written; the prompt tells the
                    // user that SimHub restarts after the update.
                    Plugin.Manager.RequestApplicationExit(true);
                }
                catch (Exception e)
                {
                    DialogService.Show(e.Message, "Error");
                    if (movedToOld)
                    {
                        // A partly written download stands where the backup goes back.
                        File.Delete(file.FullName);
                        File.Move(Path.ChangeExtension(file.FullName, "old"), file.FullName);
                    }
                }
            }

            _isUpdating = false;
        }

        /// <summary>
        /// Explicit implementation exposes these events only through the interface; they are raised
        /// by ExportSettings, ImportSettings and ResetSettings.
        /// </summary>
        event EventHandler<ImportExportEventArgs> IRequestImportExportReset.ExportRequested
        {
            add { _exportRequested += value; }
            remove { _exportRequested -= value; }
        }

        event EventHandler<ImportExportEventArgs> IRequestImportExportReset.ImportRequested
        {
            add { _importRequested += value; }
            remove { _importRequested -= value; }
        }

        event EventHandler IRequestImportExportReset.ResetRequested
        {
            add { _resetRequested += value; }
            remove { _resetRequested -= value; }
        }
    }
}
