/*
 * Keeps a version stamp on Revit views through extensible storage. WithSchema builds a
 * vendor-restricted schema with a single string field, and the instance keeps that schema for
 * every read and write. Reading returns the field's string, or an empty string when the entity
 * does not recognize the field. Writing stamps a view with the current Unix time in seconds.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Domain.ExtensibleStorage;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile;

internal sealed class RevitFileVersionist : IRevitFileVersionist
{
    private readonly Schema schema;

    /// <summary>
    /// A new StorageItem is built on each access, holding the same GUID and names every time.
    /// </summary>
    private static StorageItem StorageItem => new()
    {
        SchemaId = Guid.Parse("6cc6f411-2a31-421a-8ae7-8c71926d8c3f"),
        SchemaName = "RevitFileVersionist",
        ParameterName = "DtoRevitFileVersion",
    };

    private RevitFileVersionist(Schema schema)
    {
        this.schema = schema;
    }

    public static RevitFileVersionist WithSchema()
    {
        var schemaBuilder = new SchemaBuilder(StorageItem.SchemaId)
            .SetReadAccessLevel(AccessLevel.Vendor)
            .SetWriteAccessLevel(AccessLevel.Vendor)
            .SetVendorId(StorageConstants.DtoVendor)
            .SetSchemaName(StorageItem.SchemaName);

        schemaBuilder
            .AddSimpleField(StorageItem.ParameterName, typeof(string))
            .SetDocumentation("A reference for uploading revit files in order to avoid unneeded downloads");

        return new RevitFileVersionist(schemaBuilder.Finish());
    }

    private Field GetRevitFileVersionParameter() => schema.GetField(StorageItem.ParameterName);

    public string GetRevitFileVersion(View view)
    {
        var entity = view.GetEntity(schema);
        return GetRevitFileVersion(entity);
    }

    private string GetRevitFileVersion(Entity entity)
    {
        var parameter = GetRevitFileVersionParameter();

        // Callers' long.TryParse rejects the empty-string fallback.
        if (entity.RecognizedField(parameter))
        {
            return entity.Get<string>(parameter);
        }

        return "";
    }

    public string GetRevitFileVersion(Family family)
    {
        var entity = family.GetEntity(schema);
        return GetRevitFileVersion(entity);
    }

    public string SetRevitFileVersion(View view)
    {
        var entity = new Entity(schema);
        // Seconds since the Unix epoch as a decimal string, for example "1700000000". A later
        // stamp is therefore a larger number when parsed as long.
        var version = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        
        var parameter = GetRevitFileVersionParameter();
        entity.Set(parameter, version);

        // This replaces the view's entity for this schema; as a Revit model change it needs an
        // open transaction.
        view.SetEntity(entity);

        return version;
    }
}
