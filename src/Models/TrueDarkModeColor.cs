/*
 * Colour choices for true dark mode; TrueDarkModeColorToBitmapImageConverter maps each one to an
 * image.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum TrueDarkModeColor
    {
        Red,
        Blue,
        Purple,
        Orange
    }
}
