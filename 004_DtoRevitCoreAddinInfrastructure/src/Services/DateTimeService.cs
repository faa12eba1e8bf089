/*
 * Supplies the current UTC time through an interface; the logger uses it to stamp error lines.
 */
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using System;

namespace Dto.Revit.Core.Addin.Infrastructure.Services
{
    public class DateTimeService : IDateTimeService
    {
        public DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
