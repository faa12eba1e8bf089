/*
 * Follows the front end through linking the opened project: list it, give it an id, read the
 * current document back, and emit it again. Each step is matched with its event on
 * revitDocEventBus. A family document reports an empty id.
 */
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Commands.AddDtoProjectId;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.CurrentRevitDocument;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

public sealed class RevitDocJobsTests : JobFixture
{
    private const string Bus = "revitDocEventBus";

    [Fact]
    public async Task TheFrontEndLinksTheOpenedProjectAndReadsItsIdBack()
    {
        var controller = Get<IRevitDocController>();

        // Before linking, the project's DocumentId is empty.
        var project = (await controller.GetOpenedRevitDocuments(new DtoMessage { RequestId = "o1" })).Projects.Single();
        Assert.Equal(("Sample Project", "P-001", "Contoso", "1 Main Street", "model", "Autodesk Revit 2024", ""),
            (project.ProjectName, project.ProjectNumber, project.ClientName, project.ProjectAddress, project.FileName, project.RevitVersion, project.DocumentId));
        Assert.Equal("model", (string)Last(Bus, "openedRevitDocumentReceived")["projects"][0]["fileName"]);

        var linked = await controller.AddLinkedRevitProjectIdentifier(new AddLinkedRevitProjectIdentifierRequest { RequestId = "l1", RevitProject = project });
        // Linking gives the project a new, non-empty Guid.
        Assert.NotEqual(Guid.Empty, linked.DocumentId);
        Assert.Equal(linked.DocumentId, (Guid)Last(Bus, "linkedRevitProjectIdentifierReceived")["documentId"]);

        var current = await controller.GetCurrentRevitDocument(new CurrentRevitDocumentRequest { RequestId = "c1" });
        // The current document reports the linked id and the hash code listed earlier.
        Assert.Equal((linked.DocumentId.ToString(), project.HashCode), (current.DocumentId, current.HashCode));

        // Emitting again repeats the last request id, c1, since this call takes no request of its
        // own.
        var emitted = await controller.EmitCurrentRevitDocument();
        Assert.Equal(("c1", current.DocumentId), (emitted.RequestId, emitted.DocumentId));
        var message = Last(Bus, "currentRevitDocumentDataReceived");
        Assert.Equal(("c1", current.DocumentId), ((string)message["requestId"], (string)message["documentId"]));

        // A file marked isFamily opens as a family document, which is never linked, so it reports
        // "" as its id.
        File.WriteAllText(Path.Combine(Folder, "Bracket.rfa"), "{ \"version\": \"2024\", \"isFamily\": true }");
        UiApp.OpenAndActivateDocument(Path.Combine(Folder, "Bracket.rfa"));
        Assert.Equal("", (await controller.GetCurrentRevitDocument(new CurrentRevitDocumentRequest { RequestId = "c2" })).DocumentId);
        Assert.Equal("", (string)Last(Bus, "currentRevitDocumentDataReceived")["documentId"]);
    }
}
