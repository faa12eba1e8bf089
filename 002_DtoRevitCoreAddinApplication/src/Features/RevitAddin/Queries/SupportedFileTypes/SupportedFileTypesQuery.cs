/*
 * Reports, for each file type string a caller sends, whether the running Revit can open it. The
 * handler reads the application's version number from the UIApplication the base class supplies
 * and builds a RevitVersion from it. It then maps each FileTypes entry, in order, to a
 * SupportedFileTypeViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.RevitServices;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.SupportedFileTypes
{
    public sealed class SupportedFileTypesQuery : IDtoRequest<SupportedFileTypesResponse>
    {
        public string RequestId { get; set; }

        public IReadOnlyList<string> FileTypes { get; set; }

        public static SupportedFileTypesQuery FromRequest(SupportedFileTypesRequest request)
        {
            return new SupportedFileTypesQuery
            {
                RequestId = request.RequestId,
                FileTypes = request.FileTypes,
            };
        }
    }

    internal sealed class SupportedFileTypesQueryHandler : DtoRequestHandler<SupportedFileTypesQuery, SupportedFileTypesResponse>
    {
        public SupportedFileTypesQueryHandler(IRevitTask revitTask) : base(revitTask)
        {
        }

        protected override async Task<SupportedFileTypesResponse> RevitHandle(Autodesk.Revit.UI.UIApplication uiApp, SupportedFileTypesQuery request, CancellationToken cancellationToken)
        {
            // Throws ArgumentException if VersionNumber is not an integer, before any file type is
            // checked.
            RevitVersion thisRevitVersion = RevitVersion.CurrentRevit(uiApp.Application.VersionNumber, uiApp.Application.VersionName);

            // No asynchronous work happens here; awaiting an already completed task returns at
            // once.
            await Task.CompletedTask;

            // A null FileTypes makes Select throw ArgumentNullException. With Revit 2022, "2021"
            // and "2022" are supported, "2023" is not, and "2019 R2" is not either because it
            // holds two numbers. ToArray runs the checks now, not when Result is later read.
            return new SupportedFileTypesResponse
            {
                RequestId = request.RequestId,
                Result = request.FileTypes.Select(x => new SupportedFileTypeViewModel
                    {
                        FileType = x,
                        IsSupported = thisRevitVersion.IsCompatible(x),
                    })
                    .ToArray(),
            };
        }
    }

    public sealed class SupportedFileTypesRequest
    {
        public string RequestId { get; set; }

        /// <summary>
        /// Declared as an array, which the query exposes as IReadOnlyList&lt;string&gt;.
        /// </summary>
        public string[] FileTypes { get; set; }
    }

    public sealed class SupportedFileTypesResponse
    {
        public string RequestId { get; set; }

        public IReadOnlyList<SupportedFileTypeViewModel> Result { get; set; }
    }

    public sealed class SupportedFileTypeViewModel
    {
        public string FileType { get; set; }

        public bool IsSupported { get; set; }
    }
}
