/*
 * Looks up the first upcoming event registration for the configured Pitskill id and returns a
 * display line (server name, number and password) with the event start. It returns null when the
 * download fails or the data cannot be read.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Windows;
using GameReaderCommon;
using TalvaZo.Plugin.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimHub.Plugins;

namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Integrations>
    {
        private async System.Threading.Tasks.Task<(string, DateTime)?> CheckPitskillAsync()
        {
            var url = $"https://api.pitskill.io/api/events/upcomingRegistrations?id={this.PitskillId}";
            var response = await DownloadStringAsync(15000, url);

            if (!string.IsNullOrEmpty(response) && !response.StartsWith("ERROR"))
            {
                try
                {
                    dynamic json = JsonConvert.DeserializeObject(response);
                    if (json.payload != null)
                    {
                        // Only the first payload entry and its first registration are read. An
                        // empty array throws and is handled by the catch below.
                        var serverName = json.payload[0].event_registrations[0].vehicle_registration.server.server_name.ToString();
                        var serverPassword = json.payload[0].event_registrations[0].vehicle_registration.server.server_password.ToString();
                        var hashIndex = serverName.IndexOf('#');
                        // Drops the three characters before '#' and keeps the '#' suffix: "Race
                        // EU-1 #42" gives "Race EU | #42 | PW: ...". A name without '#' makes
                        // hashIndex -1, so Substring throws.
                        string serverInfo = $"{serverName.Substring(0, hashIndex - 3)} | {serverName.Substring(hashIndex, serverName.Length - hashIndex)} | PW: {serverPassword}";
                        var startDate = DateTime.Parse(json.payload[0].start_date.ToString("yyyy-MM-ddTHH:mm:ss.fffK"));
                        return (serverInfo, (DateTime)startDate);
                    }
                }
                catch (Exception ex)
                {
                    // Any parsing or indexing failure is logged and falls through to return null.
                    Plugin.LogException(ex);
                }
            }

            return null;
        }
    }
}
