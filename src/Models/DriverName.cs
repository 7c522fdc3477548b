/*
 * Driver name formats. Each value's Display name shows its pattern, and the TypeConverter
 * attribute attaches EnumDisplayNameTypeConverter to the enum.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using TalvaZo.Common.Converters;

namespace TalvaZo.Plugin.Models
{
    [TypeConverter(typeof(EnumDisplayNameTypeConverter))]
    internal enum DriverName
    {
        [Display(Name = "F. Lastname")]
        FLast,
        [Display(Name = "Firstname L.")]
        FirstL,
        [Display(Name = "Firstname Lastname")]
        FirstLast
    }
}
