/*
 * Looks up the member's first listed race from the races endpoint using the stored API token and
 * returns a display name with its start time, or null when nothing usable comes back.
 */
using TalvaZo.Plugin.Api;
using TalvaZo.Plugin.Models;
using Newtonsoft.Json;
using SimHub.Logging;
using System;
using System.Threading.Tasks;

namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Integrations>
    {
        private async Task<(string Name, DateTime StartsAt)?> CheckSimGridAsync()
        {
            var simgridApiKey = _membershipStatusProvider.ApiToken;
            // Without a token no request is made, so callers get null.
            if (simgridApiKey == null)
            {
                return null;
            }

            var url = ApiEndpoints.SimhubRacesUri + simgridApiKey;
            var result = await DownloadStringAsync(15000, url);
            // An empty reply or one beginning with "ERROR" counts as failure and skips parsing.
            if (!string.IsNullOrEmpty(result) && !result.StartsWith("ERROR"))
            {
                try
                {
                    dynamic response = JsonConvert.DeserializeObject(result);
                    // Only the first entry of the races array is read.
                    if (response != null && (response.races != null && response.races.Count > 0) && response.races[0] != null)
                    {
                        var platform = (string)response.races[0].platform.ToString();
                        var gameName = (string)response.races[0].game_name.ToString();
                        var hostName = (string)response.races[0].host_name.ToString();
                        var championshipId = (string)response.races[0].championship_id.ToString();
                        var championshipName = (string)response.races[0].championship_name.ToString();

                        var name = $"SimGrid | {gameName} - {platform} | {hostName} | #{championshipId} | {championshipName}";
                        // The start value is rendered as text with its offset and parsed again, so
                        // DateTime.Parse returns it in local time.
                        var startsAt = (DateTime)DateTime.Parse(response.races[0].starts_at.ToString("yyyy-MM-ddTHH:mm:ss.fffK"));

                        return (name, startsAt);
                    }
                }
                catch (Exception ex)
                {
                    // A missing field or unparsable date lands here and the method falls through
                    // to null.
                    Current.Error("Error parsing Simgrid JSON: " + ex.Message + " " + ex.StackTrace + " " + ex.Source);
                }
            }

            return null;
        }
    }
}
