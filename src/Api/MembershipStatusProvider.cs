/*
 * Tracks the user's membership level and keeps it in a per-user encrypted file between runs. On
 * construction it reads the saved record, asks the server for a fresh status, and discards the
 * record if its stored expiration has passed. GetMembershipStatusAsync runs the sign-in round
 * trip. It listens on the local callback address, opens the connect address, and takes the "code"
 * query value from the first request. It then looks up that value's status. Assigning a different
 * object to the Membership property either rewrites or deletes the file and then raises
 * MembershipStatusChanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using TalvaZo.Plugin.Interfaces;
using TalvaZo.Plugin.Models;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalvaZo.Plugin.Api
{
    internal class MembershipStatusProvider : IProvideMembershipStatus
    {
        /// <summary>
        /// Days added to the current UTC time to form an expiration, so a saved record survives
        /// failed refreshes for this many days before a load drops it.
        /// </summary>
        private const int GracePeriod = 5;
        /// <summary>
        /// The path is relative, so it resolves against the process's current directory.
        /// </summary>
        private const string JsonFilePath = "membership.dat";

        private readonly IModifySimHub _plugin;
        private Membership _membership;
        /// <summary>
        /// Extra entropy for ProtectedData; Protect and Unprotect must receive the same bytes or
        /// the saved file cannot be decrypted.
        /// </summary>
        private readonly byte[] _seed = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");

        public MembershipStatusProvider(IModifySimHub plugin)
        {
            _plugin = plugin;
            LoadRolesAsync();
        }

        public event EventHandler MembershipStatusChanged;

        /// <summary>
        /// Rank checks depend on the enum's declaration order; for example, ProSub passes IsPro,
        /// IsMember and IsStarter but not IsGold or IsPartner.
        /// </summary>
        public bool IsGold => MembershipStatus >= MembershipStatus.GoldSub;
        public bool IsMember => MembershipStatus >= MembershipStatus.StarterSub;
        public bool IsPartner => MembershipStatus >= MembershipStatus.Partner;
        public bool IsPro => MembershipStatus >= MembershipStatus.ProSub;
        public bool IsStarter => MembershipStatus >= MembershipStatus.StarterSub;
        /// <summary>
        /// With no record the status reads NotConnected; Unknown appears only when a record holds
        /// it, for example after an unparsable server reply.
        /// </summary>
        public MembershipStatus MembershipStatus => Membership?.MembershipStatus ?? MembershipStatus.NotConnected;
        public string ApiToken => Membership?.Token ?? default;

        private Membership Membership
        {
            get { return _membership; }
            set
            {
                // The check compares references, so reassigning the same object does nothing. A
                // new record with identical contents is still saved and still raises the event.
                if (!ReferenceEquals(_membership, value))
                {
                    _membership = value;
                    OnMembershipChanged();
                }
            }
        }

        public async Task GetMembershipStatusAsync()
        {
            // Sign-in completes before the status request. If the callback carries no code,
            // GetStatusAsync throws ArgumentNullException and Membership is left unchanged.
            string token = await AuthenticateAsync();
            MembershipStatus membershipStatus = await GetStatusAsync(token);

            // Example: a status of GoldSub fetched at noon UTC gives a record that expires five
            // days later at noon UTC.
            Membership = new Membership(token, membershipStatus, DateTime.UtcNow.AddDays(GracePeriod));
        }

        public void ResetMembershipStatus() => Membership = null;

        /// <summary>
        /// Returns the "code" query value from the first request that reaches the callback prefix,
        /// or null if that request has none.
        /// </summary>
        private async Task<string> AuthenticateAsync()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(ApiEndpoints.RedirectUri);
            // The listener starts before the connect address is opened, so the callback cannot
            // arrive before anything is listening.
            listener.Start();

            Process.Start(ApiEndpoints.DiscordConnectUri);

            HttpListenerContext context = await listener.GetContextAsync();

            string authorizationCode = context.Request.QueryString["code"];

            listener.Close();

            return authorizationCode;
        }

        /// <summary>
        /// Sends the plugin assembly version as a header and parses the reply's "status" field
        /// without regard to case. For example, "prosub" yields ProSub, while a missing or
        /// unrecognised value yields Unknown. Network and JSON errors propagate to the caller.
        /// </summary>
        private async Task<MembershipStatus> GetStatusAsync(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(nameof(token));
            }

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("X-Plugin-Version", Assembly.GetExecutingAssembly().GetName().Version.ToString());

                string json = await client.GetStringAsync(ApiEndpoints.MembershipStatusUri + token);
                JObject jsonObject = JObject.Parse(json);

                if (Enum.TryParse((string)jsonObject["status"], true, out MembershipStatus status))
                {
                    return status;
                }

                return MembershipStatus.Unknown;
            }
        }

        /// <summary>
        /// Returns null when no file exists. Decryption only works for the same Windows user
        /// (CurrentUser scope), and any decrypt or JSON error propagates to LoadRolesAsync's catch
        /// block.
        /// </summary>
        private Membership LoadFromJson()
        {
            if (File.Exists(JsonFilePath))
            {
                byte[] encryptedJson = File.ReadAllBytes(JsonFilePath);
                byte[] decryptedBytes = ProtectedData.Unprotect(encryptedJson, _seed, DataProtectionScope.CurrentUser);
                string json = Encoding.UTF8.GetString(decryptedBytes);

                return JsonConvert.DeserializeObject<Membership>(json);
            }

            return null;
        }

        private async Task LoadRolesAsync()
        {
            try
            {
                // Assigns the field rather than the property, so loading neither rewrites the file
                // nor raises the event.
                _membership = LoadFromJson();

                if (Membership is not null)
                {
                    MembershipStatus status = await GetStatusAsync(Membership.Token);
                    // A new object passes the setter's reference check, so the refreshed record is
                    // saved and the event fires.
                    Membership = new Membership(Membership.Token, status, DateTime.UtcNow.AddDays(GracePeriod));
                }
            }
            catch (Exception ex)
            {
                _plugin.LogException(ex);
            }

            // This check runs even after a failure above. For example, a record saved six days ago
            // whose refresh just failed is expired and gets cleared; a null record compares as
            // false and is left alone.
            if (Membership?.ExpirationDate < DateTime.UtcNow)
            {
                Membership = null;
            }
        }

        private void OnMembershipChanged()
        {
            if (Membership is null)
            {
                // File.Delete does nothing when the file does not exist.
                File.Delete(JsonFilePath);
            }
            else
            {
                SaveAsJson(Membership);
            }

            MembershipStatusChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void SaveAsJson(Membership membership)
        {
            string json = JsonConvert.SerializeObject(membership);
            byte[] encryptedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(json), _seed, DataProtectionScope.CurrentUser);

            File.WriteAllBytes(JsonFilePath, encryptedBytes);
        }
    }
}
