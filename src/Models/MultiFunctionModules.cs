/*
 * Holds the chosen center and fuel modules, both starting at their enum zero members.
 */
namespace TalvaZo.Plugin.Models
{
    internal class MultiFunctionModules
    {
        public CenterModule CenterModule { get; set; }
        public FuelModule FuelModule { get; set; }
    }
}
