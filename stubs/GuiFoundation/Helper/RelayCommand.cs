// Stand-in for the host's GuiFoundation command helpers (torneTec.SystemDesk.GuiFoundation.Helper): ICommands
// that run a delegate (ICommand lives in System.dll, so these are WPF-free).
using System.Windows.Input;

namespace torneTec.SystemDesk.GuiFoundation.Helper
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter is T t ? t : default) ?? true;

        public void Execute(object parameter) => execute(parameter is T t ? t : default);
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
