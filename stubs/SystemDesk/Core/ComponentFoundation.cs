// Stand-in for the host SystemDesk's component foundation and service registry
// (torneTec.SystemDesk.ComponentFoundation, torneTec.SystemDesk.Core): the host creates components,
// calls their lifecycle and looks services up by interface.
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Core
{
    public static class ServiceProvider
    {
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        public static void RegisterService<T>(T service) => Services[typeof(T)] = service;

        public static T TryGetService<T>() where T : class => Services.TryGetValue(typeof(T), out var service) ? (T)service : null;
    }

    public interface IProjectCloseAdmin
    {
        void ProjectClosing(string path);

        void ProjectClosed(string path);

        RawMessage ProjectAllowClosing(string path);
    }

    public interface IUndoRedo
    {
        void UndoStarted();

        void UndoFinished(string undoStepName);

        void RedoStarted();

        void RedoFinished(string redoStepName);
    }

    public interface IHelpContext
    {
        void Show();
    }

    public static class HelpManager
    {
        /// <summary>
        /// Always null in this stub, so callers get no help context to show.
        /// </summary>
        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int contextId) => null;
    }

    /// <summary>A scope that changes nothing in the stand-in host (stand-in infrastructure, not a host type).</summary>
    internal sealed class NoOpScope : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace torneTec.SystemDesk.ComponentFoundation
{
    public abstract class ComponentBase
    {
        /// <summary>Called by the host: the component creates its parts and registers them as services.</summary>
        public void CreateParts() => CreateAndPublishParts();

        protected abstract void CreateAndPublishParts();

        public virtual void PrepareToStart()
        {
        }

        protected TPart CreateIncludedComponentPart<TPart, TInterface>()
            where TPart : TInterface, new()
        {
            var part = new TPart();
            ServiceProvider.RegisterService<TInterface>(part);
            return part;
        }
    }
}
