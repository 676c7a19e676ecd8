using System;
using Newtonsoft.Json;

namespace DORRENO.CALTANOR.AlroTia
{
    /// <summary>
    /// Reads a version string such as "1.2.3" into a Version and writes it back as that string. Null,
    /// empty or unparsable text reads as null.
    /// </summary>
    internal class ConverterVersionJson : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Version.TryParse(reader.Value?.ToString(), out Version version) ? version : null;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Version);
        }
    }
}
