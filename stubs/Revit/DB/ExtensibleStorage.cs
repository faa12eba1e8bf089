// Stand-in for the Revit API (RevitAPI.dll): extensible storage (schemas, fields and the entities stored on elements).
using System.Globalization;

namespace Autodesk.Revit.DB.ExtensibleStorage;

public enum AccessLevel
{
    Public,
    Vendor
}

// Entities are stored under the schema's GUID; access levels, vendor and names are taken as given (the stand-in runs a single add-in).
public class SchemaBuilder
{
    private readonly Schema schema;

    public SchemaBuilder(Guid guid) => schema = new Schema(guid);

    public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel) => this;

    public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel) => this;

    public SchemaBuilder SetVendorId(string vendorId) => this;

    public SchemaBuilder SetSchemaName(string schemaName) => this;

    public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
    {
        var field = new Field(schema, fieldName);
        schema.Fields.Add(field);
        return new FieldBuilder();
    }

    public Schema Finish() => schema;
}

public class FieldBuilder
{
    public FieldBuilder SetDocumentation(string documentation) => this;
}

public class Schema
{
    internal readonly List<Field> Fields = new();

    internal Schema(Guid guid) => GUID = guid;

    public Guid GUID { get; }

    public Field GetField(string fieldName) => Fields.FirstOrDefault(x => x.FieldName == fieldName);
}

public class Field
{
    internal Field(Schema schema, string fieldName)
    {
        Schema = schema;
        FieldName = fieldName;
    }

    public string FieldName { get; }
    internal Schema Schema { get; }
}

// The values of a schema's fields, held as text as the model file stores them.
public class Entity
{
    internal readonly Dictionary<string, string> Values;

    public Entity() : this(null, new Dictionary<string, string>())
    {
    }

    public Entity(Schema schema) : this(schema, new Dictionary<string, string>())
    {
    }

    internal Entity(Schema schema, Dictionary<string, string> values)
    {
        Schema = schema;
        Values = values;
    }

    public Schema Schema { get; }

    public bool RecognizedField(Field field) => Schema != null && Schema.GUID == field.Schema.GUID;

    public FieldType Get<FieldType>(Field field) => Values.TryGetValue(field.FieldName, out var value)
        ? (FieldType)(typeof(FieldType) == typeof(Guid) ? Guid.Parse(value) : Convert.ChangeType(value, typeof(FieldType), CultureInfo.InvariantCulture))
        : default;

    public void Set<FieldType>(Field field, FieldType value) => Values[field.FieldName] = Convert.ToString(value, CultureInfo.InvariantCulture);
}
