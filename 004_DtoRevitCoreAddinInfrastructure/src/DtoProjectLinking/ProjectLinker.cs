using Autodesk.Revit.DB.ExtensibleStorage;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Domain.ExtensibleStorage;
using System;
using Document = Autodesk.Revit.DB.Document;

namespace Dto.Revit.Core.Addin.Infrastructure.DtoProjectLinking;

/// <summary>
/// Handle parameter linking projects together.
/// </summary>
internal sealed class ProjectLinker:IProjectLinker
{
    /// <summary>
    /// A new StorageItem is built on every access, but its values are fixed. Changing the schema
    /// id, name or field name would stop ids already stored in documents from being read.
    /// </summary>
    private static StorageItem StorageItem => new StorageItem
    {
        SchemaId = Guid.Parse("714c67a2-4a29-4e19-af8c-1727628f3cc1"),
        SchemaName = "LinkedRevitProject",
        ParameterName = "DtoProjectIdentifier"
    };

    private readonly Schema schema;

    private ProjectLinker(Schema schema)
        => this.schema = schema;

    public static ProjectLinker WithSchema()
    {
        var schemaBuilder = new SchemaBuilder(StorageItem.SchemaId);
        // With vendor access, only add-ins registered under the matching vendor id can read or
        // write this entity.
        schemaBuilder.SetReadAccessLevel(AccessLevel.Vendor);
        schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
        schemaBuilder.SetVendorId(StorageConstants.DtoVendor);
        schemaBuilder.SetSchemaName(StorageItem.SchemaName);
        var linkParameter = schemaBuilder.AddSimpleField(StorageItem.ParameterName, typeof(Guid));
        linkParameter.SetDocumentation("A stored reference for Contoso project purposes");
        return new ProjectLinker(schemaBuilder.Finish());
    }

    /// <summary> Get the document project schema containing the GUID. </summary>
    public Schema GetSchema() => schema;

    

    /// <summary>
    /// Get the project link parameter containing the project GUID.
    /// </summary>
    private Field GetProjectLinkParameter()
    {
        return schema.GetField(StorageItem.ParameterName);
    }

    /// <summary>
    /// Retrieve the GUID from the current model from the associated schema.
    /// </summary>
    /// <param name="document">The document containing objects.</param>
    /// <returns>Returns the document GUID.</returns>
    public Guid? GetDocumentId(Document document)
    {
        // When no entity of this schema is stored, RecognizedField is false and null is returned
        // instead of reading a value.
        var entity = document.ProjectInformation.GetEntity(schema);
        
        var linkParameter = GetProjectLinkParameter();

        return entity.RecognizedField(linkParameter) ? entity.Get<Guid>(linkParameter) : null;
    }

    /// <summary>
    /// Set the GUID to the current model under the associated schema.
    /// </summary>
    /// <param name="document">The document containing objects.</param>
    /// <returns>Returns the document GUID</returns>
    public Guid SetDocumentId(Document document)
    {
        // Each call creates a new GUID and replaces any entity of this schema already on
        // ProjectInformation. Like any Revit document change, this needs an open transaction.
        var entity = new Entity(schema);
        var newGuid = Guid.NewGuid();
        var linkParameter = GetProjectLinkParameter();

        entity.Set(linkParameter, newGuid);

        document.ProjectInformation.SetEntity(entity);

        return newGuid;
    }
}
