/*
 * Wraps an element's metadata and its own copy of the layer list. It locates the sheathing layer,
 * and the insulation layer among Insulation-function layers, by searching material names for
 * keywords. Layers before the first insulation layer count as outer layers; when there is no
 * insulation there are none. Reversing builds a new structure and leaves this one unchanged.
 */
using System.Collections;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal sealed class SmartLayersStructure : IEnumerable<SmartLayer>
{
    private readonly DtoElementMetadata metadata;
    private readonly List<SmartLayer> layers;

    private SmartLayersStructure(DtoElementMetadata metadata, IEnumerable<SmartLayer>layers)
    {
        this.metadata = metadata;
        // The list is copied, so later changes to the caller's sequence do not affect this
        // structure.
        this.layers = layers.ToList();
    }

    public int SheathingId => layers.FindIndexOfLayerThatContainsKeyword(LayersKeywords.Sheathing, SearchScope.MaterialName);

    public int InsulationId =>
        layers.FindIndexOfLayerThatContainsKeyword(LayersKeywords.Insulation, SearchScope.MaterialName, LayerFunction.Insulation);

    /// <summary>
    /// Example: insulation at index 2 gives 2 outer layers, those at indexes 0 and 1. Insulation at
    /// index 0 also gives zero, so HasNoOuterLayers is true then as well as when there is no
    /// insulation.
    /// </summary>
    public int OuterCount => NoInsulation ? 0 : InsulationId;

    public bool HasNoOuterLayers => OuterCount == 0;

    public bool NoSheathing => SheathingId == -1;

    public bool NoInsulation => InsulationId == -1;

    public static SmartLayersStructure WithoutLayers(DtoElementMetadata metadata)
    {
        return new SmartLayersStructure(metadata, []);
    }

    public static SmartLayersStructure WithLayers(DtoElementMetadata metadata, IEnumerable<SmartLayer> layers)
    {
        return new SmartLayersStructure(metadata, layers);
    }

    public SmartLayersStructure WithReversedLayers()
    {
        return new SmartLayersStructure(metadata, layers.AsEnumerable().Reverse());
    }

    public IEnumerable<SmartLayer> GetOuterLayers()
    {
        return layers.Take(OuterCount);
    }

    public IEnumerable<SmartLayer> GetFinishLayers()
    {
        // The finish layer is chosen by lowest LayerOrder, not by list position, so a reversed
        // structure returns the same layer. At most one layer is returned.
        SmartLayer? finishLayer = layers.OrderBy(l => l.LayerOrder).FirstOrDefault(l => Equals(l.Function, LayerFunction.Finish));

        if (finishLayer == null)
        {
            return [];
        }

        return [ finishLayer ];
    }

    public IEnumerable<SmartLayer> GetStructureLayers()
    {
        return layers.WithinFunction(LayerFunction.Structure);
    }

    public DtoElementMetadata GetMetadata()
    {
        return metadata;
    }

    public IEnumerator<SmartLayer> GetEnumerator()
    {
        return layers.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
