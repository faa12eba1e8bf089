/*
 * Reads the layer build-up of an element's type and turns it into either a simple
 * name-and-thickness DTO or a SmartLayersStructure with metadata and mapped layer functions. Both
 * public methods resolve the type through the element's document, cast it to HostObjAttributes and
 * take its compound structure. A null structure yields a result with no layers instead of an
 * error. Layers are ordered by LayerId in both paths, and each material is looked up by id,
 * falling back to "Unknown Material".
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class CompoundStructureComputer
{
    private readonly Element element;

    public CompoundStructureComputer(Element element)
    {
        this.element = element;
    }

    public CompoundStructureDto ComputeCompoundStructure(bool includeFunctionInName)
    {
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute compound structure of an element because of missing element reference. Please provide an object with valid Revit element reference.");
        }
        
        var type = element.Document.GetElement(element.GetTypeId());
        var layers = new List<CompoundLayerDto>();
        // A type that is not HostObjAttributes gives null here, as does a type without a compound
        // structure; both end in an empty layer list.
        var cs = (type as HostObjAttributes)?.GetCompoundStructure();

        if (cs is null)
        {
            return new CompoundStructureDto(type.Name, layers);
        }

        // Sorting by LayerId makes the output order follow the layer ids.
        foreach (var layer in cs.GetLayers().OrderBy(x => x.LayerId))
        {
            var materialName = "Unknown Material";

            // An invalid or non-material id yields no Material here, so the placeholder name
            // stays.
            if (element.Document.GetElement(layer.MaterialId) is Material material)
            {
                materialName = material.Name;
            }

            // With the flag set, a Structure layer of material Concrete is named
            // "Structure(Concrete)"; otherwise it is just "Concrete". Width is passed through in
            // Revit internal units.
            var finishedMaterialName = includeFunctionInName ? $"{layer.Function.ToString()}({materialName})" : materialName;
            layers.Add(new CompoundLayerDto(finishedMaterialName, layer.Width));
        }

        return new CompoundStructureDto(type.Name, layers);
    }
    
    public SmartLayersStructure ComputeCompoundStructure()
    {
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute compound structure of an element because of missing element reference. Please provide an object with valid Revit element reference.");
        }
        
        var detailLibraryElementTypeName = element.GetElementTypeName();
        var detailLibraryElementFamilyName = element.GetFamilyName();
        // Metadata is built before the null check so that the layerless result still carries the
        // type and family names.
        var detailLibraryElementMetadata = DtoElementMetadata.Create(detailLibraryElementTypeName, detailLibraryElementFamilyName);
        
        var hostObjAttributes = element.Document.GetElement(element.GetTypeId()) as HostObjAttributes;
        var compoundStructure = hostObjAttributes?.GetCompoundStructure();

        if (compoundStructure is null)
        {
            return SmartLayersStructure.WithoutLayers(detailLibraryElementMetadata);
        }
        
        return SmartLayersStructure.WithLayers(detailLibraryElementMetadata, GetLayers(compoundStructure));
    }

    /// <summary>
    /// Deferred LINQ: the material lookups run when the caller enumerates the sequence, not when
    /// this method returns, so they happen against the document at enumeration time.
    /// </summary>
    private IEnumerable<SmartLayer> GetLayers(CompoundStructure revitCompoundStructure)
    {
        return revitCompoundStructure
            .GetLayers()
            .OrderBy(x => x.LayerId)
            .Select(layer =>
            {
                var materialName = (element.Document.GetElement(layer.MaterialId) as Material)?.Name ?? "Unknown Material";

                return new SmartLayer
                {
                    LayerOrder = layer.LayerId,
                    MaterialName = materialName,
                    Function = MapFunction(layer.Function),
                    Thickness = layer.Width
                };
            });
    }

    /// <summary>
    /// Finish1 and Finish2 both collapse to Finish, and any value not listed maps to None, so the
    /// mapping never throws.
    /// </summary>
    private static LayerFunction MapFunction(MaterialFunctionAssignment materialFunction) =>
        materialFunction switch
    {
        MaterialFunctionAssignment.None => LayerFunction.None,
        MaterialFunctionAssignment.Structure => LayerFunction.Structure,
        MaterialFunctionAssignment.Substrate => LayerFunction.Substrate,
        MaterialFunctionAssignment.Insulation => LayerFunction.Insulation,
        MaterialFunctionAssignment.Finish1 => LayerFunction.Finish,
        MaterialFunctionAssignment.Finish2 => LayerFunction.Finish,
        MaterialFunctionAssignment.Membrane => LayerFunction.Membrane,
        MaterialFunctionAssignment.StructuralDeck => LayerFunction.StructuralDeck,
        _ => LayerFunction.None
    };
}
