/*
 * Builds the add-in's ribbon from configuration. A single tab is created if needed, then each
 * configured button gets or creates its panel and receives a push button whose command type is
 * found by class name in this assembly. ImageProvider turns icon names into bitmaps loaded from
 * embedded resources.
 */
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Domain.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Contexts;
using System.Windows.Media.Imaging;

namespace Dto.Revit.Core.Addin.Entrypoint.Services
{
  public class DtoRibbonService
  {
    /// <summary>
    /// The company, tab and default panel names share one value; the company constant is not used
    /// in this class.
    /// </summary>
    private const string DTO_COMPANY_NAME = "NORTHWIND";
    private const string DTO_TAB_NAME = "NORTHWIND";
    private const string DTO_PANEL_NAME = "NORTHWIND";
    private readonly IConfiguration configuration;
    private readonly UIControlledApplication revitApplication;

    private readonly ImageProvider imageProvider = new ImageProvider();

    public DtoRibbonService(IConfiguration configuration, UIControlledApplication revitApplication)
    {
      this.configuration = configuration;
      this.revitApplication = revitApplication;
    }

    /// <summary>
    /// Buttons with a blank RibbonSection go to the default panel. Entries naming the same section
    /// share one panel, because the panel is fetched or created again for each button.
    /// </summary>
    public void AddButtonsToRibbon()
    {
      this.revitApplication.TryCreateRibbonTab(DTO_TAB_NAME);

      foreach (var button in this.configuration.RibbonButtons)
      {
        var buttonRibbonPanelName = string.IsNullOrWhiteSpace(button.RibbonSection) ? DTO_PANEL_NAME : button.RibbonSection;
        var ribbonPanel = this.revitApplication.GetOrCreateRibbonPanel(DTO_TAB_NAME, buttonRibbonPanelName);
        this.AddRibbonButton(ribbonPanel, button.Command);
      }

    }

    private void AddRibbonButton(RibbonPanel ribbonPanel, string commandName)
    {
      // The command is matched by simple type name across every type in the executing assembly, so
      // a Command value must equal a class name such as OpenTutorialVideos; if two types share
      // that name, the first one found is used.
      var commandType = Assembly.GetExecutingAssembly().GetTypes().FirstOrDefault((x) => x.Name == commandName);
      // Finding the entry again by command name means duplicate commands all take the first
      // entry's label, tooltip and icons.
      var button = this.configuration.RibbonButtons.FirstOrDefault((x) => x.Command == commandName);

      // An unknown command name or a missing entry skips this button without throwing, and the
      // loop continues with the next one.
      if (button == null || commandType == null)
        return;

      ribbonPanel.AddButton(
        new CreateButtonParameters
        {
          Label = button.Label,
          Tooltip = button.Tooltip,
          CommandType = commandType,
          IconImage = this.imageProvider.GetIcon(button.IconImage),
          TooltipImage = this.imageProvider.GetIcon(button.TooltipImage),
          ContextualHelp = button.ContextualHelpUrl
        });
    }
  }

  /// <summary>
  /// Loads ribbon images from resources embedded in the executing assembly.
  /// </summary>
  sealed class ImageProvider
  {
    private readonly string imagesLocation;

    public ImageProvider()
    {
      var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
      // Resource names are dotted paths: for an assembly named X, an icon name such as icon.png is
      // looked up as X.Assets.Icons.icon.png.
      this.imagesLocation = $"{assemblyName}.Assets.Icons";
    }

    public BitmapImage GetIcon(string name)
    {
      // A blank name yields null, which is passed on as that image.
      if (string.IsNullOrWhiteSpace(name))
        return null;

      var iconsPath = $"{this.imagesLocation}.{name}";
      var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(iconsPath);

      var bitmap = new BitmapImage();
      // BeginInit and EndInit bracket the property setup; the bitmap is built from the stream at
      // EndInit.
      bitmap.BeginInit();
      bitmap.StreamSource = stream;
      bitmap.EndInit();

      return bitmap;
    }

  }
}
