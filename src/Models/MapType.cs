/*
 * Map display options: a static map or an animated one.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum MapType
    {
        Static,
        Animated
    }
}
