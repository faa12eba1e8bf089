/*
 * Runs the BIM component import chain against an opened model with Revit at 2024: the version
 * check, then the check for an already loaded family, then the comparison of the file version with
 * the loaded family.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.BimComponentRevitFile;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

public sealed class ImportChainTests
{
    // The BIM component chain as BimComponentImportChain links it, in Revit 2024 with family "Door A" of version 100.
    [Theory]
    [InlineData("2025", "Door A", "100", "RevitVersionTooLow")]
    [InlineData("2024", "Door B", "100", "Import")]
    [InlineData("2023", "Door A", "100", "UpToDate")]
    [InlineData("2024", "Door A", "101", "Outdated")]
    public void Bim_component_chain_compares_the_file_with_the_loaded_family(string revitVersion, string family, string version, string result)
    {
        var uiApp = new UIApplication(new RevitApplication());
        uiApp.OpenAndActivateDocument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Sections.json"));
        var chain = new RevitVersionCheckHandler();
        // Trace: a 2025 file stops at the version check. Door B is not loaded, so the answer is
        // Import. Door A at version 100 is UpToDate, even from a 2023 file, and file version 101
        // gives Outdated.
        chain.SetNext(new NoExistingFamilyHandler())
            .SetNext(new BimComponentRevitFileVersionHandler(RevitFileVersionist.WithSchema()));

        var importingResult = chain.Handle(new BimComponentRevitFileImportContext
        {
            UiApp = uiApp, RevitFileRevitVersion = revitVersion, RevitFamilyName = family, RevitFileVersion = version
        });

        Assert.Equal(result, importingResult.Value);
    }
}
