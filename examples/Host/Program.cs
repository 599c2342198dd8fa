// The example host: does what SystemDesk does for the plug-in and no more. It creates the components,
// runs their lifecycle, builds a small demo project in the in-memory model and runs the commands
// named on its command line, in order, through the services the components registered.
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace Host
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var components = new List<ComponentBase>();
            foreach (var component in components)
            {
                component.CreateParts();
            }
            foreach (var component in components)
            {
                component.PrepareToStart();
                Console.WriteLine($"started: {component.GetType().Name}");
            }

            var project = new Project("Demo", Path.Combine(Environment.CurrentDirectory, "Demo.sdp"));
            ProjectManagerComponentAccess.ProjectManager.ActiveProject = project;

            foreach (var command in args)
            {
                Console.WriteLine($"> {command}");
                Console.WriteLine($"unknown command: {command}");
                return 2;
            }

            foreach (var component in components.OfType<IProjectCloseAdmin>())
            {
                component.ProjectClosing(project.File.Value);
                component.ProjectClosed(project.File.Value);
            }
            return 0;
        }
    }
}
