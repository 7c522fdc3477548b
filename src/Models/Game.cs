/*
 * Side-module choices. ActiveLeft and ActiveRight combine several SideModules values with |, while
 * DefaultLeft, DefaultRight and OverlayModule each hold a single value, which is the form
 * SideModulesToBitmapImageConverter accepts.
 */
namespace TalvaZo.Plugin.Models
{
    internal class Game
    {
        public SideModules ActiveLeft { get; set; } = SideModules.RelativeBoard | SideModules.Tires | SideModules.Map;
        public SideModules ActiveRight { get; set; } = SideModules.LapTimes | SideModules.SectorTimes | SideModules.MyOpponents;
        public SideModules DefaultLeft { get; set; } = SideModules.Tires;
        public SideModules DefaultRight { get; set; } = SideModules.LapTimes;
        public SideModules OverlayModule { get; set; } = SideModules.LapTimes;
    }
}
