/*
 * Looks up a Low Fuel Motorsport user's upcoming race by LfmId and turns the JSON reply into a
 * display title plus the race date, or null when nothing usable comes back.
 */
using TalvaZo.Plugin.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Windows;

namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Integrations>
    {
        private async Task<(string, DateTime)?> CheckLfmAsync()
        {
            string url = "https://api2.lowfuelmotorsport.com/api/licenseWidgetUserData/" + LfmId;
            var jsonString = await DownloadStringAsync(15000, url);
            // A reply that starts with "ERROR" is treated as a failed download.
            if (!string.IsNullOrEmpty(jsonString) && !jsonString.StartsWith("ERROR"))
            {
                try
                {
                    dynamic data = JsonConvert.DeserializeObject<object>(jsonString);

                    // Only the first race in the list is used.
                    if (data.race.Count > 0 && data.race[0] != null)
                    {
                        string sim = GetLfmTitlePrefix((int)data.sim.sim_id);

                        // The sim prefix is joined straight onto the trimmed event name, so event
                        // "GT3 Cup", race 42, split 2 gives "<prefix>GT3 Cup | #42 | Split 2".
                        return (string.Format("{0} | #{1} | Split {2}", sim + data.race[0].event_name.ToString().Trim(), data.race[0].race_id, data.race[0].split), DateTime.Parse(data.race[0].race_date.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    // A missing field or bad date is logged and the method falls through to null.
                    Plugin.LogException(ex);
                }
            }
            return null;
        }
    }
}
