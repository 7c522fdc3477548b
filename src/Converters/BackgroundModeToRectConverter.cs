/*
 * WPF one-way converter that maps a BackgroundMode to a Rect. Normal gives an inset rectangle and
 * Fullscreen gives the whole unit square. A value that is not a BackgroundMode yields UnsetValue,
 * and an undefined enum value throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.Converters
{
    [ValueConversion(typeof(BackgroundMode), typeof(Rect))]
    internal class BackgroundModeToRectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is BackgroundMode))
            {
                return DependencyProperty.UnsetValue;
            }
            var mode = (BackgroundMode)value;
            switch (mode)
            {
                case BackgroundMode.Normal:
                    // In the units where Fullscreen is 0,0,1,1, this sets x 0.03, y 0.05, width
                    // 0.94 and height 0.75, so the right edge is at 0.97 and the bottom at 0.80.
                    return new Rect(0.03, 0.05, 0.94, 0.75);
                case BackgroundMode.Fullscreen:
                    return new Rect(0, 0, 1, 1);
                default:
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(BackgroundMode));
            }
        }

        /// <summary>
        /// Binding.DoNothing leaves the source as it is, so changes on the target never flow back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
