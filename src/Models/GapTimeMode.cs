/*
 * Gap-time mode options: Advanced or PostItNoteRacing.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum GapTimeMode
    {
        Advanced,
        PostItNoteRacing
    }
}
