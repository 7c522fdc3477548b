/*
 * Position modes: the default, by class, or PostItNoteRacing.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum PositionMode
    {
        Default,
        ByClass,
        PostItNoteRacing
    }
}
