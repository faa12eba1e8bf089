using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Common;

/// <summary>
/// DTO base message.
/// </summary>
public sealed class DtoMessage : IDtoMessage
{
    /// <summary>
    /// RequestId has no default, so it stays null until the sender sets it.
    /// </summary>
    public string RequestId { get; set; }
}
