/*
 * Clutch display options: none, only when engaged, or always on.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum ClutchMode
    {
        None,
        WhenEngaged,
        AlwaysOn
    }
}
