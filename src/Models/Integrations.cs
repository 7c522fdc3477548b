/*
 * Enable flags and identifier strings for several external services. SimGrid has a connected flag
 * where the others have an id, and every member starts false or null.
 */
namespace TalvaZo.Plugin.Models
{
    internal class Integrations
    {
        public bool LfmEnabled { get; set; }
        public string LfmId { get; set; }
        public bool PitskillEnabled { get; set; }
        public string PitskillId { get; set; }
        public bool RacecraftEnabled { get; set; }
        public string RacecraftId { get; set; }
        public bool SimGridEnabled { get; set; }
        public bool SimGridConnected { get; set; }
    }
}
