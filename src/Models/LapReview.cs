/*
 * When lap review applies: never, in practice and qualifying, or always.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum LapReview
    {
        None,
        PracticeAndQualifying,
        Always,
    }
}
