// The example host: does what SystemDesk does for the plug-in and no more. It creates the components,
// runs their lifecycle, builds a small demo project in the in-memory model and runs the commands
// named on its command line, in order, through the services the components registered.
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Scripting;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace Host
{
    internal static partial class Program
    {
        /// <summary>The commands of the example: name, number of arguments that follow it, what it does.</summary>
        private static readonly Dictionary<string, (int Arguments, Action<string[]> Run)> Commands = new Dictionary<string, (int, Action<string[]>)>
        {
            { "import", (1, args => Import(args[0])) },
            { "generate", (0, Generate) },
            { "export", (1, args => Export(args[0])) },
            { "export-vecu", (1, args => ExportVEcu(args[0])) },
            { "describe", (1, args => Describe(args[0])) },
            { "mark", (2, args => Mark(args[0], args[1])) },
        };

        /// <summary>
        /// Runs in a fixed order: register the environment and Python services, call CreateParts on
        /// each component, try the WPF component, call PrepareToStart on every started component,
        /// build the project, run the commands, then close. It returns 0 on success and 2 for an
        /// unknown command or missing arguments.
        /// </summary>
        private static int Main(string[] args)
        {
            ServiceProvider.RegisterService<IEnvironmentManager>(new EnvironmentManager(AppDomain.CurrentDomain.BaseDirectory));
            ServiceProvider.RegisterService<IPythonExecutionService>(new PythonExecutionService());
            var components = new List<ComponentBase>
            {
                new McSupportDataGenerationComponent(),
                new VariableDescriptionServicesComponent(),
            };
            foreach (var component in components)
            {
                component.CreateParts();
            }
            // StartWpfComponent adds the component to the list only if its parts could be created,
            // so only then is it included in the PrepareToStart loop below.
            StartWpfComponent(components, nameof(VariableEditorComponent), () => new VariableEditorComponent());
            foreach (var component in components)
            {
                component.PrepareToStart();
                Console.WriteLine($"started: {component.GetType().Name}");
            }

            // The project is made active before DemoProject.Build, because Build reads
            // ActiveProject.
            var project = new Project("Demo", Path.Combine(Environment.CurrentDirectory, "Demo.sdp"));
            ProjectManagerComponentAccess.ProjectManager.ActiveProject = project;
            DemoProject.Build();

            // Example: with the arguments "export a.a2l describe Sensor", index 0 is export, which
            // needs 1 argument, and 4-0-1=3 remain. It runs with ["a.a2l"], index becomes 1, and
            // the loop's increment moves on to "describe".
            for (var index = 0; index < args.Length; index++)
            {
                Console.WriteLine($"> {args[index]}");
                if (!Commands.TryGetValue(args[index], out var command))
                {
                    Console.WriteLine($"unknown command: {args[index]}; known: {string.Join(", ", Commands.Keys)}");
                    return 2;
                }
                if (args.Length - index - 1 < command.Arguments)
                {
                    Console.WriteLine($"{args[index]} needs {command.Arguments} argument(s)");
                    return 2;
                }
                command.Run(args.Skip(index + 1).Take(command.Arguments).ToArray());
                // Skips the consumed arguments; together with the loop increment, index lands on
                // the next command name.
                index += command.Arguments;
            }

            // The closing calls run only for components that implement IProjectCloseAdmin; an
            // early return of 2 skips them.
            foreach (var component in components.OfType<IProjectCloseAdmin>())
            {
                component.ProjectClosing(project.File.Value);
                component.ProjectClosed(project.File.Value);
            }
            return 0;
        }
    }
}
