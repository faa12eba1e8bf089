using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using System;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitServices
{
    /// <summary>
    /// Activates a fallback document so the target can be closed without a save prompt. Disposing
    /// releases both documents.
    /// </summary>
    internal sealed class DocumentCloser : IDisposable
    {
        private readonly Document document;
        private readonly Document fallbackDocumentOnClose;

        public DocumentCloser(Document document, Document fallbackDocumentOnClose)
        {
            this.document = document;
            this.fallbackDocumentOnClose = fallbackDocumentOnClose;
        }

        /// <summary>
        /// Closing runs in finally, so it is attempted even when activating the fallback throws or
        /// the unsaved-local check fails.
        /// </summary>
        public void Close()
        {
            try
            {
                var uiApplication = document.GetUiApp();
                if (fallbackDocumentOnClose.IsModelInCloud)
                {
                    // To avoid prompting 'do you want to save' dialog, switch to fallback document before closing detail drawing document
                    uiApplication.OpenAndActivateDocument(fallbackDocumentOnClose.GetCloudModelPath(), new OpenOptions(), false);
                }
                else
                {
                    // A local target that was never saved stops the switch with FileNotSaved. The
                    // close in finally still runs.
                    if (document.IsNotSavedLocalDocument())
                    {
                        throw new DtoDomainException(DetailDrawingErrorCodes.FileNotSaved, DetailDrawingErrorCodes.FileNotSavedMessage);
                    }

                    // To avoid prompting 'do you want to save' dialog, switch to fallback document before closing detail drawing document
                    DocumentUtils.OpenAndActivateDocument(uiApplication, fallbackDocumentOnClose.PathName);
                }
            }
            finally
            {
                TryToClose();
            }
        }

        /// <summary>
        /// Document is not properly closed when called <see cref="UIApplication.OpenAndActivateDocument(string)"/>. An exception is thrown when trying to close the document although the document is closed.
        /// </summary>
        private bool TryToClose()
        {
            try
            {
                // Passing false discards unsaved changes instead of saving them.
                return document.Close(false);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                // Per the summary, a close that throws because the document is already closed is
                // reported as false.
                return false;
            }
        }

        /// <summary>
        /// Null-conditional calls allow either document to be null.
        /// </summary>
        public void Dispose()
        {
            document?.Dispose();
            fallbackDocumentOnClose?.Dispose();
        }
    }
}
