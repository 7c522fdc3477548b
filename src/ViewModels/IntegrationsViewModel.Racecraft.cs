/*
 * Fetches a driver's races from a Racecraft profile endpoint and returns a label for the first
 * race together with its race date. It returns null if the download is empty, starts with "ERROR",
 * has no races, or throws while being parsed.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;


namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Models.Integrations>
    {
        private async Task<(string eventName, DateTime raceDate)?> CheckRacecraftAsync()
        {
            var url = $"https://rco-driver-profile.fly.dev/api/driverprofile/{RacecraftId}/lovely-dashboard";
            var response = await DownloadStringAsync(15000, url);

            if (!string.IsNullOrEmpty(response) && !response.StartsWith("ERROR"))
                try
                {
                    var json = JsonConvert.DeserializeObject<dynamic>(response);

                    // Only the first entry in races is used.
                    if (json.races.Count > 0 && json.races[0] != null)
                    {
                        var eventName = json.races[0].event_name.ToString();

                        var raceId = json.races[0].race_id.ToString();
                        var split = json.races[0].split;

                        var message = $"Racecraft | {eventName} | #{raceId} | Split {split}";

                        // The tuple's eventName slot holds the composed label, not the bare event
                        // name.
                        return (message, DateTime.Parse(json.races[0].race_date.ToString("yyyy-MM-ddTHH:mm:ss.fffK")));
                    }
                }
                catch (Exception ex)
                {
                    // Parse failures are logged and fall through to null.
                    Plugin.LogException(ex);
                }

            return null;
        }
    }
}
