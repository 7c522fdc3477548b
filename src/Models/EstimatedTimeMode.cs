/*
 * Estimated-time mode options: Standard, Advanced or PostItNoteRacing.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum EstimatedTimeMode
    {
        Standard,
        Advanced,
        PostItNoteRacing
    }
}
