/*
 * Maps a TrueDarkModeColor value to its preview image for WPF bindings. Convert picks a fixed
 * image path for each colour and builds a pack URI from the executing assembly's name,
 * ";Component" and that path. A value of another type yields UnsetValue, and the conversion works
 * one way only.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using TalvaZo.Plugin.Models;

namespace TalvaZo.Plugin.Converters
{
    internal class TrueDarkModeColorToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue makes the binding fall back to its fallback value instead of failing on
            // null or a value of another type.
            if (value is not TrueDarkModeColor color)
            {
                return DependencyProperty.UnsetValue;
            }

            string name;

            switch (color)
            {
                case TrueDarkModeColor.Blue:
                    name = "/Images/TrueDarkMode/Blue.png";
                    break;
                case TrueDarkModeColor.Orange:
                    name = "/Images/TrueDarkMode/Orange.png";
                    break;
                case TrueDarkModeColor.Purple:
                    name = "/Images/TrueDarkMode/Purple.png";
                    break;
                case TrueDarkModeColor.Red:
                    name = "/Images/TrueDarkMode/Red.png";
                    break;
                default:
                    // Reached only for an integer cast to TrueDarkModeColor outside the four named
                    // values, for example (TrueDarkModeColor)9.
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(TrueDarkModeColor));
            }

            // The image is looked up in whichever assembly contains this converter, so the images
            // must be embedded as resources there.
            Uri uriSource = new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component{name}");

            return new BitmapImage(uriSource);
        }

        /// <summary>
        /// Binding.DoNothing leaves the source property untouched when the target changes.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
