/*
 * Links and unlinks the member's account with SimGrid by calling a connect or disconnect endpoint
 * with the membership API token appended. The outcome is mirrored in SimGridConnected and
 * SimGridConnectingState. Both methods read the token from _membershipStatusProvider and do
 * nothing more when it is null.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using TalvaZo.Plugin.Api;
using TalvaZo.Plugin.ViewModels;
using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;
using Newtonsoft.Json;
using SimHub.Plugins;

namespace TalvaZo.Plugin.ViewModels
{
    internal partial class IntegrationsViewModel : SettingsViewModel<Models.Integrations>
    {
        /// <summary>
        /// Without a membership token, sends nothing and leaves the state as it was. Otherwise ends in
        /// one of three states: Inactive when linked, NegativeResponse when the service reports
        /// "missing", ServerError otherwise.
        /// </summary>
        private async Task ConnectToSimGrid()
        {
            var uid = this._membershipStatusProvider.ApiToken;

            // With no token the connected flag is cleared, but SimGridConnectingState keeps
            // whatever value it had.
            if (uid == null)
            {
                this.SimGridConnected = false;
                return;
            }

            // Set before the await so the state reads Connecting while the request is in flight.
            this.SimGridConnectingState = ApiConnectingState.Connecting;

            // The token is concatenated straight onto the base URI with no encoding.
            var uri = ApiEndpoints.SimhubConnectUri + uid;

            var response = await this.DownloadStringAsync(15000, uri);

            if (!string.IsNullOrEmpty(response))
            {
                try
                {
                    // A parse failure, or a status other than "connected" or "missing", is
                    // swallowed here and falls through to ServerError.
                    dynamic parsedResponse = JsonConvert.DeserializeObject(response);
                    if (parsedResponse.status == "connected")
                    {
                        this.SimGridConnected = true;
                        this.SimGridConnectingState = ApiConnectingState.Inactive;
                        return;
                    }
                    else if (parsedResponse.status == "missing")
                    {
                        this.SimGridConnectingState = ApiConnectingState.NegativeResponse;
                        this.SimGridConnected = false;
                        return;
                    }
                }
                catch
                {
                }
            }
            // Reached for a null or empty response, a caught exception, or an unrecognised status.
            this.SimGridConnectingState = ApiConnectingState.ServerError;
            this.SimGridConnected = false;
        }

        private async Task DisconnectFromSimGrid()
        {
            var uid = this._membershipStatusProvider.ApiToken;

            if (uid == null)
                return;

            var uri = ApiEndpoints.SimhubDisconnectUri + uid;
            // The response is ignored, so the flag below is cleared whatever the service returns,
            // and the connecting state is left unchanged.
            await this.DownloadStringAsync(15000, uri);
            this.SimGridConnected = false;
        }
    }
}
