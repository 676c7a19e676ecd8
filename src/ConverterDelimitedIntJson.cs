/*
 * Serializes an integer sequence as one comma-separated JSON string and parses it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterDelimitedIntJson : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A null or non-int sequence is written as an empty string.
            writer.WriteValue(string.Join(",", (value as IEnumerable<int>) ?? Enumerable.Empty<int>()));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string currentValue = (string)reader.Value;
            // Empty entries are dropped, so "1,,2," gives 1 and 2. Parsing is deferred, so a bad
            // entry throws only when the result is enumerated.
            return currentValue?.Split(',').Where(x => !string.IsNullOrEmpty(x)).Select(int.Parse);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IEnumerable<int>);
        }
    }
}
