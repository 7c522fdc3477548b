/*
 * Holds two dials, built with true for the left one and false for the right.
 */
namespace TalvaZo.Plugin.Models
{
    internal class AscherRacing
    {
        public AscherDial LeftDial { get; set; } = new AscherDial(true);
        public AscherDial RightDial { get; set; } = new AscherDial(false);
    }
}
