/*
 * Logs information and warnings as strings, and errors as exception objects.
 */
using System;

namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface ILogger
{
    void LogInformation(string message);
    void LogWarning(string message);
    void LogError(Exception exception);
}
