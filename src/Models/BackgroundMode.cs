/*
 * Background display options: the normal layout or fullscreen.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum BackgroundMode
    {
        Normal,
        Fullscreen
    }
}
