using System;

using SimHub.Plugins;

using TalvaZo.Plugin.EventArgs;

namespace TalvaZo.Plugin.Interfaces
{
    /// <summary>
    /// What the pages need of the host. Property and action names are this plug-in's own; the
    /// host reads them as "LovelyPlugin.name".
    /// </summary>
    internal interface IModifySimHub
    {
        event EventHandler<NotifyDataUpdatedEventArgs> DataUpdated;

        PluginManager Manager { get; }

        void AddAction(string actionName, Action<PluginManager, string> actionStart);
        void AttachDelegate<T>(string propertyName, Func<T> valueProvider);
        void DetachDelegate(string propertyName);
        dynamic GetProperty(string propertyName);
        void LogException(Exception exception);
        T ReadSettings<T>(string settingsName, Func<T> valueFactory);
        void SaveSettings<T>(string settingsName, T value);
    }
}
