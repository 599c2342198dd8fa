// Components whose parts lead to WPF types (views, view models) cannot even be loaded on Mono: the example
// tries to create their parts like the host does and says in one line why a component cannot start here.
using torneTec.SystemDesk.ComponentFoundation;

namespace Host
{
    internal static partial class Program
    {
        private static void StartWpfComponent(List<ComponentBase> components, string name, Func<ComponentBase> create)
        {
            try
            {
                var component = create();
                component.CreateParts();
                components.Add(component);
            }
            catch (Exception e) when (e is TypeLoadException || e is FileNotFoundException || e is TypeInitializationException)
            {
                Console.WriteLine($"cannot start here: {name} needs WPF ({e.GetType().Name}: {e.Message})");
            }
        }
    }
}
