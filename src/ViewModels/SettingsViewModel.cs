/*
 * Base for settings view models that each hold one entity of type T. It loads the entity from the
 * plugin's settings when constructed and saves it whenever a notified name matches one of the
 * entity's properties. Import, export and reset events from a shared requester either replace the
 * entity or serialize it into JSON. Replacing the entity raises a notification for every one of
 * its properties. Dispose removes the event handlers.
 */
using TalvaZo.Common.Extensions;
using TalvaZo.Common.Interfaces;
using TalvaZo.Plugin.EventArgs;
using TalvaZo.Plugin.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TalvaZo.Plugin.ViewModels
{
    /// <summary>
    /// T needs a parameterless constructor so that the first load and a reset can create a default
    /// entity.
    /// </summary>
    internal abstract class SettingsViewModel<T> : LovelyViewModel where T : class, new()
    {
        private readonly IRequestImportExportReset _importExportResetRequester;

        private T _entity;

        public SettingsViewModel(
            IModifySimHub plugin,
            IDialogService dialogService,
            IProvideMembershipStatus membershipStatusProvider,
            IRequestImportExportReset importExportResetRequester,
            string displayName)
            : base(plugin, dialogService, membershipStatusProvider, displayName)
        {
            _importExportResetRequester = importExportResetRequester;
            // Handlers are attached before the entity loads and are removed again in Dispose.
            _importExportResetRequester.ExportRequested += OnExportRequested;
            _importExportResetRequester.ImportRequested += OnImportRequested;
            _importExportResetRequester.ResetRequested += OnResetRequested;

            // The settings key is the display name with whitespace removed, and the factory
            // supplies a new T as the default. The setter runs OnEntityChanged, including derived
            // overrides, from within this constructor.
            Entity = Plugin.ReadSettings(DisplayName.RemoveWhitespace(), () => new T());
        }

        protected T Entity
        {
            get => _entity;
            private set
            {
                // T is a class, so this compares references: a new object always triggers full
                // notification, while the same instance never does.
                if (_entity != value)
                {
                    OnEntityChanging();
                    _entity = value;
                    OnEntityChanged();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_importExportResetRequester != null))
            {
                _importExportResetRequester.ExportRequested -= OnExportRequested;
                _importExportResetRequester.ImportRequested -= OnImportRequested;
                _importExportResetRequester.ResetRequested -= OnResetRequested;
            }

            base.Dispose(disposing);
        }

        protected virtual void OnEntityChanged()
        {
            foreach (var property in Entity.GetType().GetProperties())
            {
                NotifyPropertyChanged(property.Name);
            }
        }

        protected virtual void OnEntityChanging()
        {
        }

        protected override void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Only names of entity properties cause a save, and each such notification writes the
            // whole entity.
            if (Entity.GetType().GetProperty(propertyName) != null)
            {
                Plugin.SaveSettings(DisplayName.RemoveWhitespace(), Entity);
            }

            base.NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// Adds this page's entity under its unchanged display name to the shared export JSON.
        /// </summary>
        private void OnExportRequested(object sender, ImportExportEventArgs e) =>
            e.Json.Add(new JProperty(DisplayName, JObject.FromObject(Entity)));

        /// <summary>
        /// Replaces the whole entity, and then every property is notified and saved. A file with no
        /// section for this page leaves it as it is.
        /// </summary>
        private void OnImportRequested(object sender, ImportExportEventArgs e) =>
            Entity = e.Json[DisplayName]?.ToObject<T>() ?? Entity;

        /// <summary>
        /// A fresh T is always a new reference, so every property is notified and saved.
        /// </summary>
        private void OnResetRequested(object sender, System.EventArgs e) => Entity = new T();
    }
}
