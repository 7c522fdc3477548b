/*
 * Writes dates in a fixed millisecond format that ends in a literal Z and marks every date it
 * reads as UTC.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TalvaZo.Plugin.Converters
{
    internal class UtcDateTimeConverter : IsoDateTimeConverter
    {
        public UtcDateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object result = base.ReadJson(reader, objectType, existingValue, serializer);

            if (result is null)
            {
                return result;
            }

            // SpecifyKind only relabels the kind and does not shift the clock value; a null result
            // passes through above, so nullable dates stay null.
            return DateTime.SpecifyKind((DateTime)result, DateTimeKind.Utc);
        }
    }
}
