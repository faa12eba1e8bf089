/*
 * Points the Revit application at a shared parameters file that sits beside this add-in's assembly
 * and opens it, then puts the previously configured file name back when disposed. The original
 * name is captured only in UseSharedParametersFile, so that call must come before Dispose.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.IO;
using System.Reflection;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitSharedParameters
{
    internal sealed class SharedParametersFileProvider : IDisposable
    {
        private readonly Autodesk.Revit.ApplicationServices.Application app;
        private string originalSharedParamFile;

        public SharedParametersFileProvider(Autodesk.Revit.ApplicationServices.Application app)
        {
            this.app = app;
        }

        public DefinitionFile UseSharedParametersFile(string sharedParametersFileName)
        {
            originalSharedParamFile = app.SharedParametersFilename;

            var addinLocation = Assembly.GetExecutingAssembly().Location;
            // If no directory can be derived, the file name is combined with an empty path and is
            // resolved as a relative path.
            var addinPath = Path.GetDirectoryName(addinLocation) ?? "";
            app.SharedParametersFilename = Path.Combine(addinPath, sharedParametersFileName);

            return app.OpenSharedParameterFile();
        }

        public void Dispose()
        {
            app.SharedParametersFilename = originalSharedParamFile;
        }
    }
}
