/*
 * Checks the add-in controller's compatibility check against a served latest version, and the file
 * versions this Revit 2024 session can open. Each response is compared with its event on
 * revitAddinEventBus.
 */
using System.Text;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.CheckIfAddinIsCompatible;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.SupportedFileTypes;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

public sealed class RevitAddinJobsTests : JobFixture
{
    private const string Bus = "revitAddinEventBus";

    [Fact]
    public async Task TheAddinIsIncompatibleWhenTheServedLatestVersionDiffersFromItsOwn()
    {
        var controller = Get<IRevitAddinController>();
        var own = Get<IRevitAddinVersionProvider>().GetCurrentVersion().Version;

        // The add-in is compatible only when the served version equals its own. Each round serves
        // its own JSON on a fresh port, and uses the version as request id, so its message can be
        // told apart.
        foreach (var (latest, incompatible) in new[] { (own, false), (own + ".1", true) })
        {
            var source = Serve(Encoding.UTF8.GetBytes($"{{ \"version\": \"{latest}\" }}"));
            var response = await controller.CheckIfAddinIsCompatible(new CheckIfAddinIsCompatibleRequest { RequestId = latest, LatestAddinVersionSource = source });
            Assert.Equal((latest, incompatible), (response.RequestId, response.IsIncompatible));
            var message = Last(Bus, "revitAddinIncompatible");
            Assert.Equal((latest, incompatible), ((string)message["requestId"], (bool)message["isIncompatible"]));
        }
    }

    [Fact]
    public async Task TheFrontEndAsksWhichFileVersionsThisRevitOpens()
    {
        var response = await Get<IRevitAddinController>().CanImportFileType(new SupportedFileTypesRequest { RequestId = "f1", FileTypes = new[] { "2023", "2026", "abc" } });

        // A file version is supported only when it is a number no newer than 2024: "2026" is newer
        // and "abc" is not a version.
        var expected = new[] { ("2023", true), ("2026", false), ("abc", false) };
        Assert.Equal("2024", UiApp.Application.VersionNumber);
        Assert.Equal(expected, response.Result.Select(x => (x.FileType, x.IsSupported)));
        Assert.Equal(expected, Last(Bus, "supportedFileTypesReceived")["result"].Select(x => ((string)x["fileType"], (bool)x["isSupported"])));
    }
}
