/*
 * Helpers for geometry-path sequences: appending an end marker, turning nested lazy sequences into
 * arrays, and converting a path item into a GeometryPath record.
 */
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Extensions;

internal static class GeometryPathExtensions
{
    public static IEnumerable<IGeometryPath> AddEnd(this IEnumerable<IGeometryPath> geometryPath)
        => geometryPath.Append(new GeometryPathEnd());

    /// <summary>
    /// Each inner sequence and the outer one are copied into arrays, so deferred queries run once
    /// here and not again on every later enumeration.
    /// </summary>
    public static IReadOnlyList<IReadOnlyList<IGeometryPath>> Enumerate(this IEnumerable<IEnumerable<IGeometryPath>> geometryPaths)
        => geometryPaths.Select(p=>p.ToArray()).ToArray();

    /// <summary>
    /// Start and line items keep their X and Y; any other kind, such as end or void, gives a record
    /// with only Type set.
    /// </summary>
    public static GeometryPath DetermineGeometryPath(this IGeometryPath geometryPath)
        => geometryPath switch
        {
            GeometryPathStart point => new GeometryPath { Type = geometryPath.Type, X = point.X, Y = point.Y },
            GeometryPathLine line => new GeometryPath { Type = geometryPath.Type, X = line.X, Y = line.Y },
            _ => new GeometryPath { Type = geometryPath.Type }
        };
}
