/*
 * Holds the add-in's settings as settable properties: the ribbon button list and an environment
 * string, exposed through IConfiguration.
 */
using System.Collections.Generic;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Domain.Configuration;

namespace Dto.Revit.Core.Addin.Entrypoint.Configuration;

internal sealed class Configuration : IConfiguration
{
    public IReadOnlyList<RibbonButton> RibbonButtons { get; set; }
    public string RevitAddinEnvironment { get; set; }
}
