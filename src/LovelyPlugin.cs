using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

using GameReaderCommon;
using SimHub.Plugins;

using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Properties;
using TalvaZo.Plugin.ViewModels;
using TalvaZo.Plugin.Views;

namespace TalvaZo.Plugin
{
    /// <summary>
    /// The class the host loads. The host sets PluginManager, then calls Init, DataUpdate on every
    /// tick, and End; the pages reach the host through IModifySimHub. The host's settings screen
    /// shows the main page.
    /// </summary>
    public class LovelyPlugin : IPlugin, IDataPlugin, IModifySimHub, IWPFSettingsV2
    {
        private EventHandler<NotifyDataUpdatedEventArgs> _dataUpdated;
        private MainPageViewModel _mainPageViewModel;

        public string LeftMenuTitle => "Lovely Plugin";

        /// <summary>
        /// The menu icon as a WPF image, decoded from the MenuIcon resource.
        /// </summary>
        public object PictureIcon
        {
            get
            {
                var stream = new MemoryStream();
                Resources.MenuIcon.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                image.EndInit();

                return image;
            }
        }

        public PluginManager PluginManager { get; set; }

        PluginManager IModifySimHub.Manager => PluginManager;

        event EventHandler<NotifyDataUpdatedEventArgs> IModifySimHub.DataUpdated
        {
            add { _dataUpdated += value; }
            remove { _dataUpdated -= value; }
        }

        public void DataUpdate(PluginManager pluginManager, ref GameData data)
        {
            _dataUpdated?.Invoke(this, new NotifyDataUpdatedEventArgs(data, pluginManager.IsLicensed));
        }

        public object GetWPFSettingsControl(PluginManager pluginManager) =>
            new MainPage { DataContext = _mainPageViewModel };

        public void End(PluginManager pluginManager)
        {
            _mainPageViewModel?.Dispose();
        }

        /// <summary>
        /// The main page builds the membership provider, the telemetry monitor, the header and the
        /// workspaces, and they register their properties and actions.
        /// </summary>
        public void Init(PluginManager pluginManager)
        {
            _mainPageViewModel = new MainPageViewModel(this);
        }

        public void AddAction(string actionName, Action<PluginManager, string> actionStart) =>
            PluginManager.AddAction(actionName, GetType(), actionStart);

        public void AttachDelegate<T>(string propertyName, Func<T> valueProvider) =>
            PluginManager.AttachDelegate(propertyName, GetType(), valueProvider);

        public void DetachDelegate(string propertyName) =>
            PluginManager.DetachDelegate(propertyName, GetType());

        public dynamic GetProperty(string propertyName) =>
            PluginManager.GetPropertyValue($"{GetType().Name}.{propertyName}");

        public void LogException(Exception exception) =>
            SimHub.Logging.Current.Error(exception.ToString());

        public T ReadSettings<T>(string settingsName, Func<T> valueFactory) =>
            PluginManager.ReadSettings(settingsName, valueFactory);

        public void SaveSettings<T>(string settingsName, T value) =>
            PluginManager.SaveSettings(settingsName, value);
    }
}
