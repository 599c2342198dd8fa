// Stand-in for the host SystemDesk's special helpers and assembly resolver (torneTec.SystemDesk.Core.Special,
// Core.Reflection): the model query helper the plug-in calls and the folders the host loads assemblies from (the
// stand-in host loads no assemblies from them).
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Core.Special
{
    public static class ModelQueryExtensions
    {
        /// <summary>The elements of type T in the element's subtree, down to <paramref name="depth"/> levels.</summary>
        public static IEnumerable<T> GetTypeFromSubtree<T>(this IBaseElement element, int depth = int.MaxValue)
            => ModelFactory.Descendants(element, depth).OfType<T>();
    }
}

namespace torneTec.SystemDesk.Core.Reflection
{
    public static class AssemblyResolver
    {
        /// <summary>Adds a folder in which the host looks for assemblies that fail to load.</summary>
        public static void AddAssemblyLocation(string path)
        {
        }
    }
}
