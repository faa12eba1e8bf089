/*
 * Exposes the ribbon button list and the add-in environment name, both of which can be set.
 */
using System.Collections.Generic;
using Dto.Revit.Core.Addin.Domain.Configuration;

namespace Dto.Revit.Core.Addin.Application.Common.Interfaces
{
    public interface IConfiguration
    {
        IReadOnlyList<RibbonButton> RibbonButtons { get; set; }
        string RevitAddinEnvironment { get; set; }
    }
}
