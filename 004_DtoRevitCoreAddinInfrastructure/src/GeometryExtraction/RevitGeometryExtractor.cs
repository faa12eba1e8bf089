/*
 * Turns one Revit element into a lazy sequence of GeometryData for a given view. An element-level
 * strategy, chosen from the element's kind, returns raw geometry objects. These are grouped by
 * geometry type and ordered with GeometryTypeComparer, and each group goes to a path strategy that
 * converts it into scaled paths. Because the method is an iterator, no strategy runs until the
 * caller enumerates the result.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Domain.GeometryExtraction;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Shared.Extensions;
using Application.Features.GeometryExtraction.Interfaces;
using Strategies.Abstractions;

internal sealed class RevitGeometryExtractor(
    IElementGeometryExtractionStrategyFactory elementGeometryExtractionStrategyFactory,
    IGeometryPathExtractionStrategyFactory geometryPathExtractionStrategyFactory) : IRevitGeometryExtractor
{
    public IEnumerable<GeometryData> GetGeometryData(Element element, View view, double scaleFactor)
    {
        // GroupBy reads every geometry object on the first MoveNext. ToArray fixes each group so
        // the path strategy receives a stable array.
        var geometryGroups = elementGeometryExtractionStrategyFactory
            .CreateStrategy(GetElementGeometryType(element))
            .GetGeometries(element, view)
            .GroupBy(GetGeometryType)
            .OrderBy(g => g.Key, new GeometryTypeComparer())
            .Select(g => new
            {
                g.Key,
                Objects = g.ToArray()
            });

        foreach (var geometryGroup in geometryGroups)
        {
            IReadOnlyList<IReadOnlyList<IGeometryPath>> geometryPaths;

            // Only path extraction is guarded. ArgumentsInconsistentException becomes a
            // CurveTooSmall domain error that carries the element id, and any other exception
            // passes through unchanged.
            try
            {
                geometryPaths = geometryPathExtractionStrategyFactory
                    .CreateStrategy(geometryGroup.Key)
                    .GetPaths(geometryGroup.Objects, view, scaleFactor);
            }
            catch (ArgumentsInconsistentException)
            {
                throw new Dto.Revit.Core.Addin.Application.Common.Exceptions.DtoDomainException(
                    DetailDrawingErrorCodes.CurveTooSmall,
                    $"{DetailDrawingErrorCodes.CurveTooSmallMessage} FamilyInstanceId={element.Id.IntegerValue}");
            }

            // Each inner list is one path sequence and yields exactly one GeometryData with the
            // group's type.
            foreach (var geometryPath in geometryPaths)
            {
                yield return new GeometryData
                {
                    GeometryType = geometryGroup.Key,
                    Geometry = geometryPath
                };
            }
        }
    }

    /// <summary>
    /// The order of checks matters. A view-specific DetailCurve must hit the first branch and get
    /// Unknown, which means no geometry, rather than DetailItem. Compound also requires a type with
    /// a compound structure of nonzero layers. For example, a three-layer wall type gives Compound,
    /// while a null structure or zero layers gives NonCompound.
    /// </summary>
    private static ElementGeometryType GetElementGeometryType(Element element)
    {
        if (element is DetailCurve or ModelCurve)
        {
            return ElementGeometryType.Unknown;
        }

        if (element.ViewSpecific)
        {
            return ElementGeometryType.DetailItem;
        }

        if (element.Document.GetElement(element.GetTypeId()) is HostObjAttributes hostObjAttributes &&
            hostObjAttributes.GetCompoundStructure()?.LayerCount is not null and not 0)
        {
            return ElementGeometryType.Compound;
        }

        return ElementGeometryType.NonCompound;
    }

    /// <summary>
    /// Solids are tested before faces. A zero-area solid or face becomes Unknown, and the path
    /// factory later maps Unknown to an empty result.
    /// </summary>
    private static GeometryType GetGeometryType(GeometryObject geometryObject)
    {
        if (geometryObject is Solid { SurfaceArea: > 0 })
        {
            return GeometryType.Solid;
        }

        if (geometryObject is Face { Area: > 0 })
        {
            return GeometryType.Face;
        }

        if (geometryObject is Curve)
        {
            return GeometryType.Lines;
        }

        return GeometryType.Unknown;
    }
}
