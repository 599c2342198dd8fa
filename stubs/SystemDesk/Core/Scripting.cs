// Stand-in for the host SystemDesk's Python execution service (torneTec.SystemDesk.Core.Scripting). This machine
// runs no IronPython: a script file must exist and is "run" by the host-side stand-in of that script (by module
// name, see Modules); the functions the file defines (def name(...)) are the ones GetMethod finds.
using System.Reflection;
using System.Text.RegularExpressions;

namespace torneTec.SystemDesk.Core.Scripting
{
    public interface IPythonExecutionService
    {
        PythonExecutionOptions CreateExecutionOptions();

        PythonScript LoadPythonScript(string pythonFile, PythonExecutionOptions options);
    }

    public class PythonExecutionOptions
    {
        public ICollection<string> SearchPaths { get; } = new List<string>();

        public ICollection<Assembly> RequiredAssemblies { get; } = new List<Assembly>();
    }

    public class PythonScript
    {
        private readonly Func<object> createModule;
        private object module;

        internal PythonScript(string file, ISet<string> functions, Func<object> createModule)
        {
            File = file;
            Functions = functions;
            this.createModule = createModule;
        }

        public string File { get; }

        /// <summary>The functions the script file defines.</summary>
        public ISet<string> Functions { get; }

        /// <summary>Runs the module's top level.</summary>
        public void Execute() => module = createModule();

        /// <summary>A function of the executed module as delegate T.</summary>
        public T GetMethod<T>(string name) where T : class
        {
            if (module == null || !Functions.Contains(name))
            {
                throw new MissingMethodException($"{Path.GetFileName(File)}: name '{name}' is not defined");
            }
            return (T)(object)Delegate.CreateDelegate(typeof(T), module, name);
        }

        public string FormatException(Exception exception)
            => $"Traceback (most recent call last):\n  File \"{File}\"\n{exception.GetType().Name}: {exception.Message}";
    }

    public class PythonExecutionService : IPythonExecutionService
    {
        /// <summary>The host-side stand-ins of the scripts this service can run, by module name.</summary>
        public static Dictionary<string, Func<object>> Modules { get; } = new Dictionary<string, Func<object>>
        {
            ["torneTec_A2L"] = () => new torneTec.SystemDesk.Tools.A2LGenerator.A2LGeneratorScript()
        };

        public PythonExecutionOptions CreateExecutionOptions() => new PythonExecutionOptions();

        public PythonScript LoadPythonScript(string pythonFile, PythonExecutionOptions options)
        {
            if (!File.Exists(pythonFile))
            {
                throw new FileNotFoundException($"Python script not found: {pythonFile}", pythonFile);
            }
            var moduleName = Path.GetFileNameWithoutExtension(pythonFile);
            if (!Modules.TryGetValue(moduleName, out var createModule))
            {
                throw new NotSupportedException($"No module '{moduleName}' can run here (stand-in Python service).");
            }
            var functions = new HashSet<string>(Regex.Matches(File.ReadAllText(pythonFile), @"^def\s+(\w+)\s*\(", RegexOptions.Multiline)
                .Cast<Match>().Select(m => m.Groups[1].Value));
            return new PythonScript(pythonFile, functions, createModule);
        }
    }
}
