// Stand-in for the host SystemDesk's bar keeper (torneTec.SystemDesk.Components.BarKeeper*): the MDI windows
// and the ribbon. CreateMdiWindow hands out a new in-memory window (not kept) whose BringToFront raises Activate and
// Close raises MdiWindowClosed; there is no ribbon (no bar items, registered commands are not kept). The application
// window has no main window here (no WPF window system).
using torneTec.SystemDesk.Components.BarKeeper;

namespace torneTec.SystemDesk.Components.BarKeeper
{
    /// <summary>A command that a ribbon bar item runs.</summary>
    public abstract class AbstractCommand
    {
        public abstract void Execute();

        public virtual bool CanExecute() => true;
    }

    public enum RibbonCategoryContext
    {
        VariableEditor
    }

    /// <summary>The keys of the host's ribbon bar items.</summary>
    public static class BarItemKeys
    {
        public const string EditFunctionsBarButtonItem = nameof(EditFunctionsBarButtonItem);
        public const string SelectFunctionsBarButtonItem = nameof(SelectFunctionsBarButtonItem);
        public const string SelectGroupsBarButtonItem = nameof(SelectGroupsBarButtonItem);
        public const string CreateDisplayIdentBarButtonItem = nameof(CreateDisplayIdentBarButtonItem);
        public const string RemoveDisplayIdentBarButtonItem = nameof(RemoveDisplayIdentBarButtonItem);
        public const string ExpandAllVariablesBarButtonItem = nameof(ExpandAllVariablesBarButtonItem);
        public const string CollapseAllVariablesBarButtonItem = nameof(CollapseAllVariablesBarButtonItem);
    }

    /// <summary>An MDI window of the host.</summary>
    public interface IWindow
    {
        object Content { get; set; }

        string Caption { get; set; }

        /// <summary>The window icon (a WPF ImageSource in the host).</summary>
        object WindowIcon { get; set; }

        void BringToFront();

        void Close();

        event EventHandler Activate;

        event EventHandler Deactivate;

        event EventHandler MdiWindowClosed;

        event EventHandler HelpRequested;
    }

    public interface IBarKeeper
    {
        IWindow CreateMdiWindow(string name, string caption, RibbonCategoryContext context);

        void AddCommand(AbstractCommand command, string barItemKey);

        void RemoveCommand(AbstractCommand command, string barItemKey);

        /// <summary>The bar item (a DevExpress BarItem in the host) of the key, or null.</summary>
        object GetBarItem(string barItemKey);

        IApplicationWindow ApplicationWindow { get; }
    }

    /// <summary>The host's application window.</summary>
    public interface IApplicationWindow
    {
        /// <summary>The WPF main window (null here: no window system).</summary>
        System.Windows.Window ApplicationMainWindow { get; }
    }
}

namespace torneTec.SystemDesk.Components
{
    public static class BarKeeperComponentAccess
    {
        public static IBarKeeper BarKeeper { get; } = new StandInBarKeeper();

        private sealed class StandInBarKeeper : IBarKeeper
        {
            public IWindow CreateMdiWindow(string name, string caption, RibbonCategoryContext context) => new StandInWindow { Caption = caption };

            public void AddCommand(AbstractCommand command, string barItemKey)
            {
            }

            public void RemoveCommand(AbstractCommand command, string barItemKey)
            {
            }

            public object GetBarItem(string barItemKey) => null;

            public IApplicationWindow ApplicationWindow { get; } = new StandInApplicationWindow();
        }

        private sealed class StandInApplicationWindow : IApplicationWindow
        {
            public System.Windows.Window ApplicationMainWindow => null;
        }

        private sealed class StandInWindow : IWindow
        {
            public object Content { get; set; }

            public string Caption { get; set; }

            public object WindowIcon { get; set; }

            public void BringToFront() => Activate?.Invoke(this, EventArgs.Empty);

            public void Close() => MdiWindowClosed?.Invoke(this, EventArgs.Empty);

            public event EventHandler Activate;

            public event EventHandler Deactivate;

            public event EventHandler MdiWindowClosed;

            public event EventHandler HelpRequested;
        }
    }
}
