// Stand-in for the host's plug-in manager. It keeps the properties, actions and settings that plug-ins
// register and answers from them; settings are JSON files in the folder it is given.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace SimHub.Plugins
{
    public class PluginManager
    {
        private readonly Dictionary<string, Action<PluginManager, string>> _actions = new Dictionary<string, Action<PluginManager, string>>();
        private readonly Dictionary<string, Func<object>> _properties = new Dictionary<string, Func<object>>();
        private readonly string _settingsFolder;

        public PluginManager(string settingsFolder)
        {
            _settingsFolder = settingsFolder;
        }

        public bool ApplicationExitRequested { get; private set; }

        /// <summary>
        /// The stand-in has no licence to give, so it always answers not licensed.
        /// </summary>
        public bool IsLicensed => false;

        public bool RestartRequested { get; private set; }

        public void AddAction(string actionName, Type pluginType, Action<PluginManager, string> action) =>
            _actions[FullName(pluginType, actionName)] = action;

        public void AttachDelegate<T>(string propertyName, Type pluginType, Func<T> valueProvider) =>
            _properties[FullName(pluginType, propertyName)] = () => valueProvider();

        public void DetachDelegate(string propertyName, Type pluginType) =>
            _properties.Remove(FullName(pluginType, propertyName));

        /// <summary>
        /// Evaluates the property's delegate at each read; a name that nobody attached gives null.
        /// </summary>
        public object GetPropertyValue(string fullName) =>
            _properties.TryGetValue(fullName, out Func<object> valueProvider) ? valueProvider() : null;

        public T ReadSettings<T>(string settingsName, Func<T> defaultValue)
        {
            string path = SettingsPath(settingsName);

            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : defaultValue();
        }

        /// <summary>
        /// Records the request and logs it; the stand-in has no application to close or restart.
        /// </summary>
        public void RequestApplicationExit(bool restart)
        {
            ApplicationExitRequested = true;
            RestartRequested = restart;
            Logging.Current.Info($"Application exit requested, restart: {restart}");
        }

        public void SaveSettings<T>(string settingsName, T value)
        {
            Directory.CreateDirectory(_settingsFolder);
            File.WriteAllText(SettingsPath(settingsName), JsonConvert.SerializeObject(value, Formatting.Indented));
        }

        /// <summary>
        /// Runs the action registered under "PluginTypeName.actionName", as the host does when a
        /// bound input fires.
        /// </summary>
        public void TriggerAction(string fullName) => _actions[fullName](this, fullName);

        private static string FullName(Type pluginType, string name) => $"{pluginType.Name}.{name}";

        private string SettingsPath(string settingsName) => Path.Combine(_settingsFolder, settingsName + ".json");
    }
}
