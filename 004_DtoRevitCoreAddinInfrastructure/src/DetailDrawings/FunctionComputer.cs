/*
 * Labels an element with a short text naming its building function, built in a StringBuilder from
 * a class-based prefix and a suffix. The suffix comes from the type's material value, the curtain
 * host or, for panels, the face material covering the most area. CanComputeFunction accepts the
 * same five classes that ComputeFunction branches on, so an element it accepts never reaches the
 * unsupported-type exception.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using System.Text;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class FunctionComputer
{
    /// <summary>
    /// Matched by assignability, so subclasses pass too, such as a curtain Panel, which is a
    /// FamilyInstance.
    /// </summary>
    private readonly Type[] supportedTypes = [typeof(Wall), typeof(Floor), typeof(RoofBase), typeof(Ceiling), typeof(FamilyInstance)];

    public FunctionComputer()
    {
    }

    public bool CanComputeFunction(Element element)
    {
        return supportedTypes.Any(x => x.IsAssignableFrom(element.GetType()));
    }

    public string ComputeFunction(Element element, bool perpendicularCut)
    {
        if (element == null)
        {
            throw new ElementExtractionException("Could not compute function of an element because " +
                "of missing element reference. Please provide an object with valid Revit element reference.");
        }
        StringBuilder sb = new();

        if (element is Wall wall)
        {
            Wall stackOwner = wall.Document.GetElement(wall.StackedWallOwnerId) as Wall;
            // A wall counts as a curtain wall only when it has no stack owner, is neither stacked
            // nor a stack member, and has a curtain grid. Such a wall gets the fixed label
            // CurtainWall_Wall with no material part.
            if (stackOwner is null && !wall.IsStackedWall && !wall.IsStackedWallMember && wall.CurtainGrid is not null)
            {
                sb.Append("CurtainWall_Wall");
            }
            else
            {
                sb.Append("Wall_");
                // The material text is read from a built-in parameter on the element's type, not
                // on the instance. A missing parameter or a blank value gives Wall_Unknown, while
                // a value Brick gives Wall_Brick. Floors below use the same lookup.
                Parameter typeMaterialParameter = element.Document.GetElement(element.GetTypeId()).get_Parameter((BuiltInParameter)(-1001006));
                string elementMaterial = typeMaterialParameter?.AsValueString();
                if (!string.IsNullOrWhiteSpace(elementMaterial))
                {
                    sb.Append(elementMaterial);
                }
                else
                {
                    sb.Append("Unknown");
                }
            }
        }
        else if (element is Floor)
        {
            sb.Append("Floor_");
            Parameter typeMaterialParameter = element.Document.GetElement(element.GetTypeId()).get_Parameter((BuiltInParameter)(-1001006));
            string elementMaterial = typeMaterialParameter?.AsValueString();
            if (!string.IsNullOrWhiteSpace(elementMaterial))
            {
                sb.Append(elementMaterial);
            }
            else
            {
                sb.Append("Unknown");
            }
        }
        else if (element is RoofBase)
        {
            sb.Append("Roof");
            // Roofs get no material part: the label is Roof_PerpCut when perpendicularCut is true,
            // otherwise Roof.
            if (perpendicularCut)
            {
                sb.Append("_PerpCut");
            }
        }
        else if (element is Ceiling)
        {
            sb.Append("Ceiling");
        }
        else if (element is FamilyInstance fi)
        {
            var host = fi.Host;
            // A prefix is added only when the host reports curtain grids. So a door in a plain
            // wall reads Door, and a glazed panel in a curtain wall reads CurtainWall_GlazedPanel.
            if (host is not null && host.CurtainGrids().Count != 0)
            {
                if (host is Wall)
                {
                    sb.Append("CurtainWall_");
                }
                else if (host is RoofBase)
                {
                    sb.Append("CurtainRoof_");
                }
                else
                {
                    sb.Append("CurtainSystem_");
                }
            }

            if (element is Panel)
            {
                Options opts = new()
                {
                    ComputeReferences = false,
                    IncludeNonVisibleObjects = false
                };
                // Sums face area per material and takes the largest: material A totalling 2.0 and
                // B totalling 3.5 give B. With no faces, FirstOrDefault yields a default pair
                // whose Key is null, so the check below fails and the label is UnknownPanel.
                ElementId materialId = element.Faces(opts)
                    .GroupBy(x => x.MaterialElementId)
                    .ToDictionary(x => x.Key, x => x.Sum(y => y.Area))
                    .OrderByDescending(x => x.Value)
                    .FirstOrDefault()
                    .Key;
                if (materialId?.GetValue() > 0)
                {
                    // Only transparency above 50 counts as glazed; exactly 50 gives SolidPanel.
                    if ((element.Document.GetElement(materialId) as Material).Transparency > 50)
                    {
                        sb.Append("GlazedPanel");
                    }
                    else
                    {
                        sb.Append("SolidPanel");
                    }
                }
                else
                {
                    sb.Append("UnknownPanel");
                }
            }
            else if (element.Category.Id.GetValue() == (long)BuiltInCategory.OST_Doors)
            {
                sb.Append("Door");
            }
            else if (element.Category.Id.GetValue() == (long)BuiltInCategory.OST_Windows)
            {
                sb.Append("Window");
            }
            else
            {
                sb.Append("Unknown");
            }
        }
        else
        {
            throw new ElementExtractionException($"Could not extract section from an element because elements " +
                    $"of type {element.GetType().Name} are not supported. ElementId: {element.Id}");
        }
        return sb.ToString();
    }
}
