// Stand-in helper for the three JSON plugins (JSON, MiniJSON.Json, MiniJSONCustom): parses with
// System.Text.Json's JsonDocument and writes with Utf8JsonWriter; each plugin picks its containers.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

internal static class JsonStandIn {
    // Objects become newObject(), arrays newArray(), integral numbers int (long if too big), other
    // numbers double; null for bad JSON.
    internal static object Decode(string json, Func<IDictionary> newObject, Func<IList> newArray) {
        if (string.IsNullOrEmpty(json)) {
            return null;
        }
        try {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                return Convert(document.RootElement, newObject, newArray);
            }
        } catch (JsonException) {
            return null;
        }
    }

    static object Convert(JsonElement element, Func<IDictionary> newObject, Func<IList> newArray) {
        switch (element.ValueKind) {
            case JsonValueKind.Object:
                IDictionary dictionary = newObject();
                foreach (JsonProperty property in element.EnumerateObject()) {
                    dictionary[property.Name] = Convert(property.Value, newObject, newArray);
                }
                return dictionary;
            case JsonValueKind.Array:
                IList list = newArray();
                foreach (JsonElement item in element.EnumerateArray()) {
                    list.Add(Convert(item, newObject, newArray));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                int i;
                long l;
                // Integers that fit in 32 bits come back as int and only larger ones as long,
                // unlike MiniJSON, which gives long for any number written without a decimal
                // point; a 5 decoded here is a boxed int, and casting it straight to long throws.
                if (element.TryGetInt32(out i)) {
                    return i;
                }
                if (element.TryGetInt64(out l)) {
                    return l;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    // Dictionaries become objects (keys as strings), other enumerables arrays, numbers numbers
    // (NaN and infinities null), anything else its ToString() as a string.
    internal static string Encode(object value) {
        JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        using (MemoryStream stream = new MemoryStream()) {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
                Write(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    static void Write(Utf8JsonWriter writer, object value) {
        if (value == null) {
            writer.WriteNullValue();
        } else if (value is string) {
            writer.WriteStringValue((string)value);
        } else if (value is bool) {
            writer.WriteBooleanValue((bool)value);
        } else if (value is IDictionary) {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value) {
                writer.WritePropertyName(entry.Key.ToString());
                Write(writer, entry.Value);
            }
            writer.WriteEndObject();
        } else if (value is IEnumerable) {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value) {
                Write(writer, item);
            }
            writer.WriteEndArray();
        } else if (value is float || value is double) {
            double d = System.Convert.ToDouble(value);
            if (double.IsNaN(d) || double.IsInfinity(d)) {
                writer.WriteNullValue();
            } else if (value is float) {
                writer.WriteNumberValue((float)value);
            } else {
                writer.WriteNumberValue(d);
            }
        } else if (value is decimal) {
            writer.WriteNumberValue((decimal)value);
        } else if (value is ulong) {
            writer.WriteNumberValue((ulong)value);
        } else if (value is int || value is long || value is short || value is sbyte || value is byte || value is ushort || value is uint) {
            writer.WriteNumberValue(System.Convert.ToInt64(value));
        } else {
            writer.WriteStringValue(value.ToString());
        }
    }
}
