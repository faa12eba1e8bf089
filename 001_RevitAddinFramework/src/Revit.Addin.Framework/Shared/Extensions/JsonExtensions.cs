/*
 * Newtonsoft.Json helpers: serializing and ToObject use camel-case property names, and the other
 * deserializers use default settings. ConvertArguments fits loosely typed arguments to a method's
 * parameter types.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Dto.Shared.Extensions;

public static class JsonExtensions
{
    private static readonly JsonSerializerSettings CamelCase = new() { ContractResolver = new CamelCasePropertyNamesContractResolver() };

    public static string ToJson(this object value) => JsonConvert.SerializeObject(value, CamelCase);

    public static T ToObject<T>(this string json) => JsonConvert.DeserializeObject<T>(json, CamelCase);

    public static T ToObjectNoCasePolicy<T>(this string json) => JsonConvert.DeserializeObject<T>(json);

    public static object ToDynamicObject(this string json) => JsonConvert.DeserializeObject(json);

    /// <summary>
    /// An argument that is null or already of its parameter's type passes unchanged. Any other
    /// argument is converted through JToken, so a JObject given for a parameter of type Point
    /// becomes a Point. The result has one entry per parameter.
    /// </summary>
    public static object[] ConvertArguments(this ParameterInfo[] parameters, object[] arguments) => parameters
        .Select((parameter, i) => arguments[i] == null || parameter.ParameterType.IsInstanceOfType(arguments[i])
            ? arguments[i]
            : JToken.FromObject(arguments[i]).ToObject(parameter.ParameterType))
        .ToArray();
}
