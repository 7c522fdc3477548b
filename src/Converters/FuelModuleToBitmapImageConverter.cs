/*
 * WPF one-way converter that turns a FuelModule into the BitmapImage for that module. A
 * non-FuelModule value yields UnsetValue and an undefined enum value throws.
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
    internal class FuelModuleToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is FuelModule))
            {
                // UnsetValue makes the binding fall back to its FallbackValue or the property
                // default instead of failing.
                return DependencyProperty.UnsetValue;
            }
            string imageUri;
            switch ((FuelModule)value)
            {
                case FuelModule.Basic:
                    imageUri = "/Images/FuelModule/Basic.png";
                    break;
                case FuelModule.Refuel:
                    imageUri = "/Images/FuelModule/Refuel.png";
                    break;
                case FuelModule.Time:
                    imageUri = "/Images/FuelModule/Time.png";
                    break;
                default:
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(FuelModule));
            }

            return new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component{imageUri}"));
        }

        /// <summary>
        /// Nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
