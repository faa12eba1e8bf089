using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.DetailDrawings;

/// <summary>
/// Detail drawing events sent to the browser. Each property read builds a new instance, and the
/// private constructor allows no other values.
/// </summary>
public sealed class DetailDrawingEvent : StringEnum, IRevitToBrowser
{
    public static DetailDrawingEvent SmartClassificationGeometryReceived => new("smartClassificationGeometryReceived");
    public static DetailDrawingEvent ModulesForAssemblyReceived => new("modulesForAssemblyReceived");
    public static DetailDrawingEvent DiagramViewImported => new("diagramViewImported");
    public static DetailDrawingEvent BimComponentImported => new("bimComponentImported");
    public static DetailDrawingEvent Callouts2DGenerated => new("callouts2DGenerated");

    private DetailDrawingEvent(string value) : base(value)
    {
    }
}
