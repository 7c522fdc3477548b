/*
 * Immutable pair of a GameData snapshot and a licence flag. TelemetryMonitor receives it through
 * the plugin's DataUpdated event.
 */
using GameReaderCommon;

namespace TalvaZo.Plugin.EventArgs
{
    internal class NotifyDataUpdatedEventArgs
    {
        public NotifyDataUpdatedEventArgs(GameData data, bool isLicensed)
        {
            this.Data = data;
            this.IsLicensed = isLicensed;
        }

        public GameData Data { get; }
        public bool IsLicensed { get; }
    }
}
