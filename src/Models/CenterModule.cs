/*
 * Centre module choices; CenterModuleToBitmapImageConverter maps each one to a preview image.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum CenterModule
    {
        LapDelta,
        NoDelta,
        Clock,
        Speedometer
    }
}
