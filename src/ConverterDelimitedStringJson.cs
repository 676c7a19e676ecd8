using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DORRENO.CALTANOR.AlroTia
{
    /// <summary>
    /// Stores a string list as one comma-joined JSON string. On read it also accepts a
    /// brace-wrapped, semicolon-separated serialized form.
    /// </summary>
    internal class ConverterDelimitedStringJson : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null or non-string-list value is written as an empty string.
            writer.WriteValue(string.Join(",", (value as IEnumerable<string>) ?? Enumerable.Empty<string>()));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null) return null;
            var currentValue = (string)reader.Value;

            // The brace form is assumed to be entries like a:b:"value". Everything after the second
            // colon of each quoted entry is kept with its quotes stripped.
            if (currentValue.Contains("{"))
            {
                return currentValue.Split('{', '}')[1].Split(';')
                    .Where(x => x.Contains("\""))
                    .Select(x => x.Split(new[] { ':' }, 3)[2].Trim('"'));
            }

            // Empty items from doubled or trailing commas are dropped, and items are trimmed.
            // Reading is lazy, so items are split only when enumerated.
            return currentValue.Split(',').Where(x => !string.IsNullOrEmpty(x)).Select(x => x.Trim());
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IEnumerable<string>);
        }
    }
}
