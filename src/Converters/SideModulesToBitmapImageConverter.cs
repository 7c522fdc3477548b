/*
 * WPF one-way converter that picks the icon for a single SideModules value, in a small or large
 * size chosen by the converter parameter. Non-SideModules input yields UnsetValue. Any value
 * without its own case throws, and that includes combined values such as the ActiveLeft default in
 * Game. The image is loaded from this assembly's resources through a pack URI.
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
    internal class SideModulesToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SideModules))
            {
                return DependencyProperty.UnsetValue;
            }

            // bool.TryParse ignores case and surrounding whitespace, so "True" or " true " selects
            // the -lrg image. A null, non-string or unparseable parameter leaves isLarge false and
            // gives the small image.
            bool.TryParse(parameter as string, out var isLarge);
            string imageUri;
            // The switch matches exact values only. Tires|Map matches no case and reaches the
            // default throw, so callers must pass one module at a time.
            switch ((SideModules)value)
            {
                case SideModules.Damage:
                    imageUri = isLarge ? "/Images/SideModules/Damage-lrg.png" : "/Images/SideModules/Damage.png";
                    break;
                case SideModules.LapTimes:
                    imageUri = isLarge ? "/Images/SideModules/LapTimes-lrg.png" : "/Images/SideModules/LapTimes.png";
                    break;
                case SideModules.Map:
                    imageUri = isLarge ? "/Images/SideModules/Map-lrg.png" : "/Images/SideModules/Map.png";
                    break;
                case SideModules.MyOpponents:
                    imageUri = isLarge ? "/Images/SideModules/MyOpponents-lrg.png" : "/Images/SideModules/MyOpponents.png";
                    break;
                case SideModules.RelativeBoard:
                    imageUri = isLarge ? "/Images/SideModules/RelativeBoard-lrg.png" : "/Images/SideModules/RelativeBoard.png";
                    break;
                case SideModules.SectorTimes:
                    imageUri = isLarge ? "/Images/SideModules/SectorTimes-lrg.png" : "/Images/SideModules/SectorTimes.png";
                    break;
                case SideModules.StandingsBoard:
                    imageUri = isLarge ? "/Images/SideModules/StandingsBoard-lrg.png" : "/Images/SideModules/StandingsBoard.png";
                    break;
                case SideModules.Status:
                    imageUri = isLarge ? "/Images/SideModules/Status-lrg.png" : "/Images/SideModules/Status.png";
                    break;
                case SideModules.TireAverage:
                    imageUri = isLarge ? "/Images/SideModules/TireAverage-lrg.png" : "/Images/SideModules/TireAverage.png";
                    break;
                case SideModules.Tires:
                    imageUri = isLarge ? "/Images/SideModules/Tires-lrg.png" : "/Images/SideModules/Tires.png";
                    break;
                case SideModules.TrackOpponents:
                    imageUri = isLarge ? "/Images/SideModules/TrackOpponents-lrg.png" : "/Images/SideModules/TrackOpponents.png";
                    break;
                case SideModules.Radar:
                    imageUri = isLarge ? "/Images/SideModules/Radar-lrg.png" : "/Images/SideModules/Radar.png";
                    break;
                case SideModules.TireHistory:
                    imageUri = isLarge ? "/Images/SideModules/TireHistory-lrg.png" : "/Images/SideModules/TireHistory.png";
                    break;
                // The enum member is IRating, but the file names begin with a lowercase i, so a
                // new image must keep that spelling.
                case SideModules.IRating:
                    imageUri = isLarge ? "/Images/SideModules/iRating-lrg.png" : "/Images/SideModules/iRating.png";
                    break;
                default:
                    // The exception reports the raw integer, which helps when the value is
                    // undefined or a flag combination.
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(SideModules));
            }

            // This is resolved against whatever assembly holds this code. Each path above must
            // exist as a resource there, or the image fails to load.
            return new BitmapImage(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};Component{imageUri}"));
        }

        /// <summary>
        /// Nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
