/*
 * Lets Json.NET store booleans as 1 or 0 and read them back from booleans, integers or loose
 * strings.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterBooleanJson : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value ? 1 : 0);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Case-insensitive "true" and "false" land here. The 1 or 0 that WriteJson emits falls
            // through to the integer check, where only 1 is true, so 2 reads as false.
            if (bool.TryParse(reader.Value?.ToString(), out bool boolValue)) return boolValue;
            if (int.TryParse(reader.Value?.ToString(), out int intValue)) return intValue == 1;
            var stringValue = reader.Value?.ToString();
            return new[] { "yes", "1", "true" }.Contains(stringValue?.ToLower());
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }
    }
}
