/*
 * Helpers for the integrations settings view model: one fetches a string over HTTP with a
 * millisecond timeout and a version header, returning null on failure; one shortens text with an
 * ellipsis; and one maps an integer id to a fixed title prefix.
 */
using TalvaZo.Plugin.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Models.Integrations>
    {
        private async Task<string?> DownloadStringAsync(int timeout, string url)
        {
            try
            {
                using var client = new HttpClient();

                client.Timeout = TimeSpan.FromMilliseconds(timeout);
                // The header value is this plugin assembly's version.
                client.DefaultRequestHeaders.Add("X-Plugin-Version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                return await client.GetStringAsync(url);
            }
            catch
            {
                // Any exception, timeouts included, is returned as null.
                return null;
            }
        }

        /// <summary>
        /// Example: "Hello world" with maxLength 6 becomes "Hello..." because the trailing space is
        /// trimmed; the result can be up to three characters longer than maxLength.
        /// </summary>
        private string LovelyTruncateString(string value, int maxLength)
            => value.Length > maxLength ? value.Substring(0, maxLength).Trim() + "..." : value;

        internal static string GetLfmTitlePrefix(int id)
        {
            switch (id)
            {
                case 1:
                    return "LFM | ACC | ";
                case 2:
                    return "LFM | rF2 | ";
                case 3:
                    return "LFM | AC | ";
                default:
                    // Any id other than 1 to 3 gets no prefix.
                    return string.Empty;
            }
        }
    }
}
