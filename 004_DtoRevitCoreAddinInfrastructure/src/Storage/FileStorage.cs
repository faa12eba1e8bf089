/*
 * Wraps System.IO path and file operations for the application layer. Permission and I/O failures
 * become a DtoDomainException carrying a storage error code and the underlying message. Other
 * failures in the Try methods are reported as a false return instead. Temporary paths are built
 * inside the user's temp folder.
 */
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.Storage;
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using System;
using System.IO;
using System.Security;

namespace Dto.Revit.Core.Addin.Infrastructure.Storage
{
    internal sealed class FileStorage : IFileStorage
    {
        public string GetTempFilePath(string fileName)
        {
            try
            {
                // Example: report.pdf becomes the temp folder joined with report.pdf, while a
                // rooted fileName replaces the temp folder, as Path.Combine does.
                return Path.Combine(Path.GetTempPath(), fileName);
            }
            catch (SecurityException e)
            {
                throw new DtoDomainException(
                    errorCode: StorageErrorCodes.InsufficientPermissions,
                    errorMessage: $"{StorageErrorCodes.InsufficientPermissionsMessage} Revit error: {e.Message}",
                    innerException: e
                );
            }
        }

        public string GetTempFilePathWithExtension(string fileName, string extension)
        {
            var filePath = GetTempFilePath(fileName);
            // Example: fileName drawing with extension dwg gives drawing.dwg in the temp folder;
            // an existing extension is replaced.
            return ChangeExtension(filePath, extension);
        }

        public string ChangeExtension(string filePath, string extension)
        {
            return Path.ChangeExtension(filePath, extension);
        }
        
        public string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        public string ToBase64(string filePath)
        {
            // The whole file is read into memory, and the Base64 text is about four thirds of its
            // byte size.
            var bytesFromFile = File.ReadAllBytes(filePath);
            return Convert.ToBase64String(bytesFromFile);
        }

        public bool TryDelete(string filePath)
        {
            try
            {
                // File.Delete does not throw for a missing file, so true does not prove a file
                // existed.
                File.Delete(filePath);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing directory or a locked file, yields false rather
                // than an exception.
                return false;
            }
        }

        public bool TrySave(string filePath, byte[] file)
        {
            try
            {
                // Creates the file or overwrites an existing one.
                File.WriteAllBytes(filePath, file);
                return true;
            }
            catch (SecurityException e)
            {
                throw new DtoDomainException(
                    errorCode: StorageErrorCodes.InsufficientPermissions,
                    errorMessage: $"{StorageErrorCodes.InsufficientPermissionsMessage} Revit error: {e.Message}",
                    innerException: e
                );
            }
            catch (IOException e)
            {
                throw new DtoDomainException(
                    errorCode: StorageErrorCodes.TargetDocumentInaccessible,
                    errorMessage: $"{StorageErrorCodes.TargetDocumentInaccessibleMessage} Revit error: {e.Message}",
                    innerException: e
                );
            }
            catch (Exception)
            {
                // Example: access denied arrives as UnauthorizedAccessException, which is not an
                // IOException, so it ends here and returns false rather than a domain exception.
                return false;
            }
        }
    }
}
