using System;
using System.Globalization;
using System.Windows.Data;
using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.Converters
{
    /// <summary>
    /// True when the combined SideModules in the first value, such as Game.ActiveLeft, hold the
    /// single module in the second. The conversion is one-way only.
    /// </summary>
    internal class SideModulesHasFlagConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
            values[0] is SideModules modules && values[1] is SideModules module && modules.HasFlag(module);

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
