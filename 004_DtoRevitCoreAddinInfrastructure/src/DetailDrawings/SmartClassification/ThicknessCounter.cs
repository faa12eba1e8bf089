/*
 * Classifies a rainscreen thickness against a fixed range from 0.25 up to, but not including, 2.0
 * and reports whether it is below, within, or at or above that range. Instances come only from the
 * two static factories.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

using RevitElementAssembly;

internal sealed class ThicknessCounter
{
    private readonly double min;

    private readonly double max;

    private readonly double thickness;

    private ThicknessCounter(double thickness, double min, double max)
    {
        this.thickness = thickness;
        this.min = min;
        this.max = max;
    }

    public static ThicknessCounter RainscreenLookup(double thickness)
    {
        {
            var min = 0.25;
            var max = 2.0;
            return new ThicknessCounter(thickness, min, max);
        }
    }

    public static ThicknessCounter RainscreenLookupFromLayers(IEnumerable<SmartLayer> layers)
    {
        // Layer thicknesses are summed and multiplied by 12, so layers of 0.05 and 0.1 give 1.8,
        // which falls within range.
        var thickness = layers.Sum(x => x.Thickness) * 12;
        return RainscreenLookup(thickness);
    }

    public bool IsLessThanMin()
    {
        return thickness < min;
    }

    public bool IsWithinRange()
    {
        return min <= thickness && thickness < max;
    }

    public bool IsGreaterThanMax()
    {
        return thickness >= max;
    }
}
