/*
 * UI mode levels: Low, Medium or High.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum UIMode
    {
        Low,
        Medium,
        High
    }
}
