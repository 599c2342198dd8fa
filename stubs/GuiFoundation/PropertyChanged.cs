// Stand-in for the host SystemDesk's GUI foundation (torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged):
// the view-model base with property change notification and per-property errors. Free of WPF.
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged
{
    public abstract class BasePropertyChanged : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, (string Message, Severity Severity)> errors = new Dictionary<string, (string, Severity)>();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public int ErrorCount => errors.Count;

        public bool HasErrors => errors.Count > 0;

        public IEnumerable GetErrors(string propertyName)
            => propertyName != null && errors.TryGetValue(propertyName, out var error) ? new[] { error.Message } : Array.Empty<string>();

        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
            => OnPropertyChanged(((MemberExpression)property.Body).Member.Name);

        protected void AddError(string propertyName, string message, Severity severity)
        {
            errors[propertyName] = (message, severity);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void DeleteError(string propertyName)
        {
            if (errors.Remove(propertyName))
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
    }
}
