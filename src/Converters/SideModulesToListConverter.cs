/*
 * Splits a SideModules value into a list of the single members it contains, sorted by Display
 * order, so a list control can show them. Input that is not a SideModules gives no value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TalvaZo.Common.Comparers;
using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.Converters
{
    /// <summary>
    /// Splits combined SideModules, such as Game.ActiveLeft, into their single values in display
    /// order. The conversion is one-way only.
    /// </summary>
    [ValueConversion(typeof(SideModules), typeof(List<SideModules>))]
    internal class SideModulesToListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SideModules))
            {
                // Null or any other type returns UnsetValue, so WPF uses the binding's fallback.
                return DependencyProperty.UnsetValue;
            }

            var modules = (SideModules)value;
            // A combined member whose bits are all set also passes HasFlag and gets listed.
            List<SideModules> list = Enum.GetValues(typeof(SideModules)).Cast<SideModules>()
                .Where(x => modules.HasFlag(x)).ToList();
            // List.Sort is not stable, so members with equal Order, such as those without an
            // attribute, can come out in any order.
            list.Sort(new DisplayOrderComparer<SideModules>());

            return list;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
