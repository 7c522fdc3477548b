/*
 * Declaration order matters because MembershipStatusProvider's rank checks compare these values
 * with >=.
 */
namespace TalvaZo.Plugin.Models
{
    public enum MembershipStatus
    {
        Unknown,
        NotConnected,
        StaleDiscord,
        OnDiscord,
        OnServer,
        StarterSub,
        ProSub,
        GoldSub,
        Partner
    }
}
