/*
 * Base for string-valued enumerations. Instances are equal when they share runtime type and value,
 * they print and convert implicitly to that value, and they serialize to JSON as a bare string.
 * The nested converter only writes; since CanRead is false, Newtonsoft does not call it when
 * reading.
 */
using Newtonsoft.Json;

namespace Dto.Shared;

[JsonConverter(typeof(StringEnumConverter))]
public abstract class StringEnum(string value)
{
    public string Value { get; } = value;

    public override bool Equals(object obj) => obj is StringEnum other && other.GetType() == GetType() && other.Value == Value;

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value;

    public static implicit operator string(StringEnum stringEnum) => stringEnum.Value;

    private sealed class StringEnumConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) => typeof(StringEnum).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(value.ToString());

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
