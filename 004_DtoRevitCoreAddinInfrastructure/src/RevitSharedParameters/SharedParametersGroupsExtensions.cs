/*
 * Looks up a shared-parameter group by name and creates it in the file when the lookup finds
 * nothing.
 */
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitSharedParameters
{
    internal static class SharedParametersGroupsExtensions
    {
        public static DefinitionGroup GetOrCreate(this DefinitionGroups groups, string groupName)
        {
            var group = groups[groupName];
            if (group is not null)
            {
                return group;
            }

            return groups.Create(groupName);
        }
    }
}
