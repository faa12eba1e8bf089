/*
 * Reads a parameter definition from a shared parameters file kept beside the add-in, and binds
 * such a definition to one built-in category of a document. The switch to the add-in's file lasts
 * only for the lookup, because the provider is disposed when GetSharedParameter returns.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitSharedParameters
{
    internal static class SharedParametersService
    {
        public static Definition GetSharedParameter(this Autodesk.Revit.ApplicationServices.Application app, string sharedParameterFilename, string sharedParameterGroup, string sharedParameterName)
        {
            using var sharedParametersFileProvider = new SharedParametersFileProvider(app);
            var sharedParamFile = sharedParametersFileProvider.UseSharedParametersFile(sharedParameterFilename);

            // A missing group is created in the file before the parameter name is looked up inside
            // it.
            return sharedParamFile.Groups.GetOrCreate(sharedParameterGroup).Definitions[sharedParameterName];
        }

        public static bool AddProjectSharedParameter(this Document document, BuiltInCategory categoryId, Definition sharedParameter)
        {
            var app = document.Application;
            var categorySet = app.Create.NewCategorySet();
            var category = document.Settings.Categories[categoryId];
            categorySet.Insert(category);

            // An instance binding attaches the parameter to each element of the category, not to
            // its element types.
            var binding = app.Create.NewInstanceBinding(categorySet);

            return document.ParameterBindings.Insert(
                sharedParameter,
                binding);
        }
    }
}
