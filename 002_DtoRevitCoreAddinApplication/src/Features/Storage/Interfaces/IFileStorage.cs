/*
 * Wraps file operations that build temp paths, change extensions, read names and encode files as
 * base64. Delete and save report their outcome as a bool instead of a return value.
 */
namespace Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;

public interface IFileStorage
{
    string GetTempFilePath(string fileName);
    string GetTempFilePathWithExtension(string fileName, string extension);
    string ChangeExtension(string filePath, string extension);
    string GetFileName(string filePath);
    string ToBase64(string filePath);
    bool TryDelete(string filePath);
    bool TrySave(string filePath, byte[] file);
}
