using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace TalvaZo.Common.Converters
{
    /// <summary>
    /// Shows an enum value as the Name of its Display attribute. Values without one, such as
    /// combined flags, keep their plain names.
    /// </summary>
    public class EnumDisplayNameTypeConverter : EnumConverter
    {
        public EnumDisplayNameTypeConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                DisplayAttribute display = EnumType.GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>();

                if (display != null)
                {
                    return display.GetName();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
