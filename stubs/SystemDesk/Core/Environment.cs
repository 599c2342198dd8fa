// Stand-in for the host SystemDesk's environment, transactions and assembly resolver (torneTec.SystemDesk.Core,
// Core.Special, Core.Reflection, Core.Enumerations): the installation paths the host reports, undo
// transactions (none here) and the model query helper the plug-in calls.
using System.IO;
using System.Reflection;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum UserTransactionType { None, OpenStack }
}

namespace torneTec.SystemDesk.Core
{
    using torneTec.SystemDesk.Core.Enumerations;

    public static class UserTransactionManager
    {
        /// <summary>Opens an undo transaction; the stand-in host keeps no undo stack.</summary>
        public static IDisposable CreateTransaction(string name, string displayName, UserTransactionType type, bool hidden, bool keepOpen)
            => new Scope();

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

namespace torneTec.SystemDesk.Core.Special
{
    /// <summary>The host's installation paths.</summary>
    public interface IEnvironmentManager
    {
        /// <summary>Installation folder (holds Tools/, Bsw/).</summary>
        string ApplicationRoot { get; }

        /// <summary>Machine-wide program data folder (holds Automation/).</summary>
        string ApplicationProgramData { get; }
    }

    /// <summary>The stand-in host's paths: by default the folder the host program runs from.</summary>
    public class EnvironmentManager : IEnvironmentManager
    {
        public EnvironmentManager(string applicationRoot = null)
        {
            ApplicationRoot = applicationRoot ?? Path.GetDirectoryName(typeof(EnvironmentManager).Assembly.Location);
        }

        public string ApplicationRoot { get; }

        public string ApplicationProgramData => Path.Combine(ApplicationRoot, "ProgramData");
    }

    public static class ModelQueryExtensions
    {
        /// <summary>The elements of type T in the element's subtree, down to <paramref name="depth"/> levels.</summary>
        public static IEnumerable<T> GetTypeFromSubtree<T>(this IBaseElement element, int depth = int.MaxValue)
        {
            var level = new List<IBaseElement> { element };
            for (var index = 0; index <= depth && level.Count > 0; index++)
            {
                foreach (var item in level.OfType<T>())
                {
                    yield return item;
                }
                level = level.SelectMany(e => ModelFactory.Descendants(e).Skip(1).Where(d => d.Owner == e)).ToList();
            }
        }
    }
}

namespace torneTec.SystemDesk.Core.Reflection
{
    public static class AssemblyResolver
    {
        private static readonly List<string> Locations = new List<string>();

        /// <summary>Adds a folder in which the host looks for assemblies that fail to load.</summary>
        public static void AddAssemblyLocation(string path)
        {
            if (!Locations.Contains(path))
            {
                Locations.Add(path);
            }
        }
    }
}
