using Autodesk.Revit.DB;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

// The stand-in model files of tests/Data, opened in a new Revit session.
internal static class Models
{
    /// <summary>
    /// Each call starts a new application, so documents from separate calls share nothing.
    /// </summary>
    public static Document Open(string name) =>
        new RevitApplication().OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));

    /// <summary>
    /// Single throws when no view, or more than one, has the name.
    /// </summary>
    public static View View(this Document document, string name) =>
        new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().Single(x => x.Name == name);
}
