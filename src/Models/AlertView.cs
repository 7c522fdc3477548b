/*
 * Alert display options: none, the wide form or the mini form.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum AlertView
    {
        None,
        Wide,
        Mini
    }
}
