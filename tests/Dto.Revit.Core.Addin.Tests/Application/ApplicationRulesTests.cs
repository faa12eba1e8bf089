/*
 * Pins the application layer's rules: which file versions the running Revit accepts, how predicted
 * assembly modules compare and are filtered against what the front end offers, how many modules
 * each assembly has, which view selections the views query allows, and how each exception kind
 * becomes problem details. Each test calls application code directly, with no container or Revit
 * document. The Known table is the one piece of shared state, and Predicted builds module pairs
 * from its short keys, so a new key in a row needs a matching entry there.
 */
using Dto.Revit.Addin.Framework.Validations;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitServices;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Modules = Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly.SupportedAssemblyModules;

namespace Dto.Revit.Core.Addin.Tests.Application;

public sealed class ApplicationRulesTests
{
    /// <summary>
    /// With the running Revit at 2024, a file version is compatible when it reads as a whole year
    /// no later than 2024, and a leading word as in 'Revit 2022' is tolerated. A decimal, empty or
    /// non-numeric version gives false rather than throwing.
    /// </summary>
    [Theory]
    [InlineData("2023", true)]
    [InlineData("2024", true)]
    [InlineData("Revit 2022", true)]
    [InlineData("2025", false)]
    [InlineData("2023.1", false)]
    [InlineData("", false)]
    [InlineData("latest", false)]
    public void RevitVersion_opens_files_of_its_version_or_older(string fileVersion, bool compatible)
    {
        Assert.Equal(compatible, RevitVersion.CurrentRevit("2024").IsCompatible(fileVersion));
    }

    [Fact]
    public void RevitVersion_needs_a_number()
    {
        // Unlike IsCompatible, which answers false for unreadable file versions, CurrentRevit
        // refuses a current version without a number by throwing ArgumentException.
        Assert.Throws<ArgumentException>(() => RevitVersion.CurrentRevit("Revit"));
    }

    /// <summary>
    /// Short keys for the theory rows: two inner modules (WD, CIP) and three outer ones (VN, RS,
    /// GR) across exterior wall and foundation.
    /// </summary>
    private static readonly Dictionary<string, SupportedAssemblyModule> Known = new()
    {
        ["WD"] = Modules.ExteriorWall.Inner.WoodFraming,
        ["VN"] = Modules.ExteriorWall.Outer.Veneer,
        ["RS"] = Modules.ExteriorWall.Outer.Rainscreen,
        ["CIP"] = Modules.Foundation.Inner.Concrete,
        ["GR"] = Modules.Foundation.Outer.Grade,
    };

    /// <summary>
    /// An empty key means no module on that side. Any other key must be in Known, or the lookup
    /// throws KeyNotFoundException.
    /// </summary>
    private static PredictedAssemblyModules Predicted(string inner, string outer)
        => new(inner == "" ? null : Known[inner], outer == "" ? null : Known[outer]);

    /// <summary>
    /// Equality depends on both the modules and their sides: WD as inner differs from WD as outer,
    /// and a missing outer module differs from a present one.
    /// </summary>
    [Theory]
    [InlineData("WD", "VN", "WD", "VN", true)]
    [InlineData("", "", "", "", true)]
    [InlineData("WD", "", "WD", "", true)]
    [InlineData("WD", "", "", "WD", false)]
    [InlineData("WD", "VN", "WD", "RS", false)]
    [InlineData("WD", "VN", "WD", "", false)]
    public void PredictedAssemblyModules_are_equal_by_their_modules(string inner1, string outer1, string inner2, string outer2, bool equal)
    {
        var first = Predicted(inner1, outer1);
        var second = Predicted(inner2, outer2);

        Assert.Equal(equal, first.Equals(second));
        // Distinct needs GetHashCode to agree with Equals: equal pairs must collapse to one
        // element, and unequal ones must stay two.
        Assert.Equal(equal ? 1 : 2, new[] { first, second }.Distinct().Count());
    }

    [Fact]
    public void GetPredictedModules_keeps_the_predictions_the_front_end_offers()
    {
        // The types are written 'Inner', 'outer' and 'Outer', and VN still counts as outer, so the
        // type is matched regardless of case. CIP is offered only as an outer module.
        var available = AssemblyModulesCollection.From(new[]
        {
            new AssemblyModule { ModuleType = "Inner", ModuleName = "Wood Framing", ModuleKey = "WD" },
            new AssemblyModule { ModuleType = "outer", ModuleName = "Veneer", ModuleKey = "VN" },
            new AssemblyModule { ModuleType = "Outer", ModuleName = "Concrete", ModuleKey = "CIP" },
        });

        // Trace: (WD,VN) is kept whole. (WD,RS) keeps WD and drops RS, which is not offered.
        // (-,RS) has nothing left and is dropped. (CIP,GR) is dropped because CIP is offered only
        // on the outer side and GR not at all. Results keep the input order.
        var result = available.GetPredictedModules(new[] { Predicted("WD", "VN"), Predicted("", "RS"), Predicted("CIP", "GR"), Predicted("WD", "RS") });

        Assert.Equal(new[] { "WD VN", "WD " }, result.Select(x => $"{x.Inner?.ModuleKey} {x.Outer?.ModuleKey}"));
        // A null module list is treated as empty, so every prediction is dropped instead of
        // throwing.
        Assert.Empty(AssemblyModulesCollection.From(null).GetPredictedModules(new[] { Predicted("WD", "VN") }));
    }

    [Theory]
    [InlineData("Exterior Wall", 8)]
    [InlineData("FlatRoof", 4)]
    [InlineData("Canopy", 4)]
    [InlineData("Curtain", 0)]
    public void SupportedAssemblyModules_of_an_assembly_are_its_inner_and_outer_ones(string assemblyName, int count)
    {
        // An unknown assembly name such as 'Curtain' yields an empty array, not an error.
        Assert.Equal(count, Modules.GetAllModulesOfAssemblyAndType(assemblyName).Length);
    }

    /// <summary>
    /// An empty selection and one of only the allowed values both pass. Any other value gives an
    /// invalid_select failure whose message ends with the allowed values.
    /// </summary>
    [Theory]
    [InlineData(new string[0], "")]
    [InlineData(new[] { "detailView", "draftingView" }, "")]
    [InlineData(new[] { "detailView", "sheet" }, "invalid_select")]
    [InlineData(new[] { "none" }, "invalid_select")]
    public void RevitViewsQuery_selects_only_detail_and_drafting_views(string[] select, string errorCode)
    {
        var query = RevitViewsQuery.FromRequest(new RevitViewsRequest { Select = select });

        // Validate yields several results, each with its own Errors, so they are flattened before
        // the codes are joined with commas.
        var errors = new RevitViewsQueryValidator().Validate(query).SelectMany(x => x.Errors).ToList();

        Assert.Equal(errorCode, string.Join(",", errors.Select(x => x.ErrorCode)));
        Assert.All(errors, x => Assert.EndsWith("Allowed values: detailView, draftingView.", x.ErrorMessage));
    }

    /// <summary>
    /// Each factory copies RequestId from the message. A domain error gives 406, with the
    /// snake-cased code as title and the message as detail. Validation gives 400, with messages
    /// grouped by snake-cased code in input order. Anything else gives a fixed 500 'Internal Server
    /// Error'.
    /// </summary>
    [Fact]
    public void ProblemDetails_tell_each_kind_of_error()
    {
        var message = new DtoMessage { RequestId = "r1" };

        var domain = ProblemDetails.DomainException(new DtoDomainException("ViewNotFound", "View was not found!"), message);
        var validation = ProblemDetails.ValidationException(new DtoValidationException(new[]
        {
            new ValidationFailure("invalid_select", "first"),
            new ValidationFailure("invalid_select", "second"),
            new ValidationFailure("InvalidFilter", "third"),
        }), message);
        var unhandled = ProblemDetails.UnhandledException(message);

        Assert.Equal((406, "view_not_found", "View was not found!", "r1"), (domain.Status, domain.Title, domain.Detail, domain.RequestId));
        Assert.Equal((400, "r1"), (validation.Status, validation.RequestId));
        Assert.Equal(new[] { "first", "second" }, validation.Errors["invalid_select"]);
        Assert.Equal(new[] { "third" }, validation.Errors["invalid_filter"]);
        Assert.Equal((500, "Internal Server Error", "r1"), (unhandled.Status, unhandled.Title, unhandled.RequestId));
    }
}
