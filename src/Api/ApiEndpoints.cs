/*
 * Holds the fixed endpoint addresses: one group for signing in and reading membership status, one
 * group for the race calls, and the local callback address used during sign-in.
 */
namespace TalvaZo.Plugin.Api
{
    internal class ApiEndpoints
    {
        public static readonly string DiscordConnectUri = "https://api.racing-hub.example/connect";
        /// <summary>
        /// Endpoints ending in "?id=" expect a value appended directly; GetStatusAsync appends the
        /// token this way.
        /// </summary>
        public static readonly string MembershipStatusUri = "https://api.racing-hub.example/status?id=";
        /// <summary>
        /// AuthenticateAsync registers this as its HttpListener prefix, and HttpListener requires
        /// prefixes to end in a slash.
        /// </summary>
        public static readonly string RedirectUri = "http://127.0.0.1:5055/callback/";

        public static readonly string SimhubConnectUri = "https://api.racing-hub.example/simgrid-connect?id=";
        public static readonly string SimhubRacesUri = "https://api.racing-hub.example/simgrid-races?id=";
        public static readonly string SimhubDisconnectUri = "https://api.racing-hub.example/simgrid-disconnect?id=";
    }
}
