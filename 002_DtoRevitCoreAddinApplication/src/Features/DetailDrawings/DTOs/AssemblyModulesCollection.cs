/*
 * Holds a fixed snapshot of assembly modules and matches predicted modules against it. From copies
 * the input into an array and treats a null input as empty. GetPredictedModules looks up, for each
 * prediction, the inner and outer module by type and key. Predictions that match on neither side
 * are dropped.
 */
using System.Collections;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.DTOs;

public sealed class AssemblyModulesCollection : IEnumerable<AssemblyModule>
{
    private readonly IReadOnlyList<AssemblyModule> modules;

    /// <summary>
    /// ToArray takes a copy, so later changes to the source sequence do not affect lookups.
    /// </summary>
    private AssemblyModulesCollection(IEnumerable<AssemblyModule> modules) => this.modules = modules.ToArray();

    public static AssemblyModulesCollection From(IEnumerable<AssemblyModule> modules)
    {
        if (modules == null)
        {
            return new AssemblyModulesCollection(new List<AssemblyModule>());
        }

        return new AssemblyModulesCollection(modules);
    }

    /// <summary>
    /// Each item in <paramref name="predictedModules"/> should contain modules from the same assembly type.
    /// </summary>
    public PredictedModulesViewModel[] GetPredictedModules(IEnumerable<SmartClassification.DTOs.PredictedAssemblyModules> predictedModules) =>
     predictedModules
         .Select(x => new PredictedModulesViewModel
         {
             Inner = FindMatchingModule(x.Inner, Domain.SmartClassification.ModuleType.Inner),
             Outer = FindMatchingModule(x.Outer, Domain.SmartClassification.ModuleType.Outer)
         })
         .Where(x => x.Inner != null || x.Outer != null)
         .ToArray();

    /// <summary>
    /// A null part gives null without any search. Otherwise the first module with that type and an
    /// ordinal-equal key wins, and any later duplicates are ignored.
    /// </summary>
    private AssemblyModule FindMatchingModule(SupportedAssemblyModule modulePart, Domain.SmartClassification.ModuleType type) => modulePart == null ?
        null :
        modules.FirstOrDefault(y => y.IsModuleType(type) && y.ModuleKey == modulePart.ModuleKey);

    public IEnumerator<AssemblyModule> GetEnumerator() => modules.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
