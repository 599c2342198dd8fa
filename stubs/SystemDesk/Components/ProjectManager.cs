// Stand-in for the host SystemDesk's project manager (torneTec.SystemDesk.Components.ProjectManager*):
// holds the active in-memory project that the host (here: the example or a test) opens.
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.ProjectManager
{
    public interface IPropertiesView
    {
        IDisposable ClearPropertiesViewTemporarily();
    }

    public interface IProjectManager
    {
        IProject ActiveProject { get; set; }

        IPropertiesView PropertiesView { get; }
    }
}

namespace torneTec.SystemDesk.Components
{
    using torneTec.SystemDesk.Components.ProjectManager;

    public static class ProjectManagerComponentAccess
    {
        public static IProjectManager ProjectManager { get; } = new StandInProjectManager();

        private sealed class StandInProjectManager : IProjectManager, IPropertiesView
        {
            public IProject ActiveProject { get; set; }

            public IPropertiesView PropertiesView => this;

            public IDisposable ClearPropertiesViewTemporarily() => new NoOpScope();
        }
    }
}
