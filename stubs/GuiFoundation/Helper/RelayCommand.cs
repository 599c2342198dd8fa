// Stand-in for the host's GuiFoundation command helper (torneTec.SystemDesk.GuiFoundation.Helper): an ICommand
// that runs a delegate (ICommand lives in System.dll, so this is WPF-free).
using System.Windows.Input;

namespace torneTec.SystemDesk.GuiFoundation.Helper
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => execute(parameter);
    }
}
