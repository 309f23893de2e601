/*
 * Converts DateTime values to and from Unix time numbers for Json.NET, leaving the arithmetic to
 * UnixDateTimeHelper. Writing accepts only a DateTime and writes an integer. Reading accepts an
 * integer token, or a string token holding a whole number, and throws for any other token, null
 * included.
 */
using System;
using Newtonsoft.Json;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.Model
{
    [CLSCompliant(false)]
    public class UnixDateTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            long ticks;
            if (value is DateTime)
            {
                var time = (DateTime)value;                
                ticks = UnixDateTimeHelper.ToUnixTime(time);
            }
            else
            {
                throw new Exception("Expected date object value.");
            }

            writer.WriteValue(ticks);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            long val = 0;

            var t = reader.TokenType;
            if (t == JsonToken.Integer)
            {
            }
            else if (t == JsonToken.String && long.TryParse(reader.Value as string, out val))
            {
                //No issue!
            }
            else
            {
                throw new Exception(string.Format("Wrong Token Type: {0}", t));
            }
            
            // An integer token is unboxed from reader.Value. A string token uses the number
            // already parsed into val, so "60" becomes 60.
            var ticks = t == JsonToken.Integer ? (long)reader.Value : val;

            return UnixDateTimeHelper.FromUnixTime(ticks);
        }
    }
}
