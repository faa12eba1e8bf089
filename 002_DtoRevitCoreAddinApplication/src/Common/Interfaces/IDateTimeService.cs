/*
 * Supplies the current UTC time, so callers don't read the clock directly.
 */
using System;

namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface IDateTimeService
{
    DateTime GetUtcNow();
}
