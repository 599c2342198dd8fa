// Stand-in for the host's GuiFoundation property-changed bases (torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged):
// view-model bases raising PropertyChanged and keeping validation errors per property (WPF-free).
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace torneTec.SystemDesk.GuiFoundation.Helper.PropertyChanged
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>A view-model base whose errors per property WPF bindings show (IDataErrorInfo, INotifyDataErrorInfo).</summary>
    public class BasePropertyChanged : NotifyPropertyChanged, IDataErrorInfo, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public int ErrorCount => errors.Values.Sum(list => list.Count);

        public bool HasErrors => ErrorCount > 0;

        public string Error => string.Join(Environment.NewLine, errors.Values.SelectMany(list => list));

        public string this[string columnName] => errors.TryGetValue(columnName ?? string.Empty, out var list) ? string.Join(Environment.NewLine, list) : null;

        public IEnumerable GetErrors(string propertyName)
            => errors.TryGetValue(propertyName ?? string.Empty, out var list) ? list : Enumerable.Empty<string>();

        protected void AddError(string propertyName, string error)
        {
            if (!errors.TryGetValue(propertyName, out var list))
            {
                errors[propertyName] = list = new List<string>();
            }
            if (!list.Contains(error))
            {
                list.Add(error);
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        protected void DeleteError(string propertyName)
        {
            if (errors.Remove(propertyName))
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>An error of the given severity (the stand-in keeps the message only).</summary>
        protected void AddError(string propertyName, string error, torneTec.SystemDesk.Core.Severity severity) => AddError(propertyName, error);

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

        protected void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
            => OnPropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);

        /// <summary>Deletes the errors of all properties.</summary>
        protected void DeleteError()
        {
            foreach (var propertyName in errors.Keys.ToList())
            {
                DeleteError(propertyName);
            }
        }
    }
}
