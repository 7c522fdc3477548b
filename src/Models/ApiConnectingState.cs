/*
 * States of an API connection: idle, connecting, refused, or server error.
 */
namespace TalvaZo.Plugin.Models
{
    public enum ApiConnectingState
    {
        Inactive,
        Connecting,
        NegativeResponse,
        ServerError
    }
}
