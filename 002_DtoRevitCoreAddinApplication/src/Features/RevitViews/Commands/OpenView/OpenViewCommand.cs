/*
 * Switches Revit's active view to the view with a given UniqueId and echoes that id back. Inside
 * IRevitTask.Run, the handler works on the active document, searches its views by UniqueId and
 * sets ActiveUIDocument.ActiveView. It then reports the found view's UniqueId; a family document
 * is left untouched.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.OpenView
{
    public class OpenViewCommand : IDtoRequest<OpenViewResponse>
    {
        public string RequestId { get; set; }

        public string ViewUniqueId { get; set; }

        public static OpenViewCommand FromRequest(OpenViewRequest request)
        {
            return new OpenViewCommand
            {
                RequestId = request.RequestId,
                ViewUniqueId = request.ViewUniqueId,
            };
        }
    }

    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal sealed class OpenViewCommandHandler : IRequestHandler<OpenViewCommand, OpenViewResponse>
    {
        private readonly IRevitTask revitTask;

        public OpenViewCommandHandler(IRevitTask revitTask)
        {
            this.revitTask = revitTask;
        }

        public async Task<OpenViewResponse> Handle(OpenViewCommand request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                var doc = uiApp.GetActiveDocument();
                // For a family document no view is searched or activated, and the empty
                // ViewUniqueId tells the caller nothing was opened.
                if (doc.IsFamilyDocument)
                {
                    return new OpenViewResponse
                    {
                        RequestId = request.RequestId,
                        ViewUniqueId = "",
                    };
                }

                // string.Equals here is case-sensitive, and a null ViewUniqueId matches no view.
                // Two views with the same UniqueId would make SingleOrDefault throw.
                var view = doc
                    .Select<Autodesk.Revit.DB.View>()
                    .SingleOrDefault(v => v.UniqueId.Equals(request.ViewUniqueId));
                if (view == null)
                {
                    // The message carries the requested id, so the caller can see which view was
                    // not found.
                    throw new DtoDomainException(RevitViewsErrorCodes.ViewNotFound,
                        RevitViewsErrorCodes.ViewNotFoundMessage + " ViewUniqueId=" + request.ViewUniqueId);
                }

                // Setting ActiveView makes Revit display this view; if it throws, the exception
                // propagates and no response is built.
                uiApp.ActiveUIDocument.ActiveView = view;

                return new OpenViewResponse
                {
                    RequestId = request.RequestId,
                    ViewUniqueId = view.UniqueId,
                };
            }, cancellationToken);
        }
    }

    public sealed class OpenViewRequest
    {
        public string RequestId { get; set; }

        public string ViewUniqueId { get; set; }
    }

    public sealed class OpenViewResponse
    {
        public string RequestId { get; set; }

        public string ViewUniqueId { get; set; }
    }
}
