// Stand-in for the Revit API (RevitAPI.dll): shared parameter definitions, category sets and parameter bindings.
namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        internal DefinitionFile(string filename) => Filename = filename;

        public string Filename { get; }
        public DefinitionGroups Groups { get; } = new();
    }

    public class DefinitionGroups
    {
        private readonly List<DefinitionGroup> groups = new();

        public DefinitionGroup this[string name] => groups.FirstOrDefault(x => x.Name == name);

        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup(name);
            groups.Add(group);
            return group;
        }
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name) => Name = name;

        public string Name { get; }
        public Definitions Definitions { get; } = new();
    }

    public class Definitions
    {
        private readonly List<Definition> definitions = new();

        /// <summary>
        /// This stub has no way to add definitions, so this indexer always gives null, unlike
        /// Revit, where Definitions.Create adds them.
        /// </summary>
        public Definition this[string name] => definitions.FirstOrDefault(x => x.Name == name);
    }

    public abstract class Definition
    {
        public abstract string Name { get; }
    }

    public class Settings
    {
        public Categories Categories { get; } = new();
    }

    public class Categories
    {
        public Category this[BuiltInCategory category] => new(category);
    }

    public class CategorySet
    {
        private readonly List<Category> categories = new();

        public bool Insert(Category category)
        {
            if (categories.Any(x => x.Id == category.Id))
                return false;
            categories.Add(category);
            return true;
        }
    }

    public abstract class Binding
    {
    }

    public class InstanceBinding : Binding
    {
        internal InstanceBinding(CategorySet categories) => Categories = categories;

        public CategorySet Categories { get; }
    }

    public class BindingMap
    {
        private readonly Dictionary<string, Binding> bindings = new();

        public bool Insert(Definition key, Binding item)
        {
            if (bindings.ContainsKey(key.Name))
                return false;
            bindings[key.Name] = item;
            return true;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Application
    {
        internal Application()
        {
        }

        public CategorySet NewCategorySet() => new();

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new(categorySet);
    }
}
