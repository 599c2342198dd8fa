// Stand-in for the maker's torneTec.Common.MessageHandler library (not available here): the message type the
// A2L parser reports with and that MessageConverter turns into host messages. Only the members the project uses.
namespace torneTec.Common.MessageHandler
{
    public enum Severity
    {
        None,
        Error,
        FatalError,
        Info,
        Warning,
        Step,
        Verbose,
        Debug
    }

    public interface IParameterListItem
    {
        string Value { get; }
    }

    public class BaseMessage
    {
        public BaseMessage(int mainModuleNumber, int subModuleNumber, int messageCode, Severity severity, params string[] parameters)
        {
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            MessageCode = messageCode;
            Severity = severity;
            Parameters = parameters.Select(value => (IParameterListItem)new ParameterListItem(value)).ToList();
        }

        public int MainModuleNumber { get; }

        public int SubModuleNumber { get; }

        public int MessageCode { get; }

        public Severity Severity { get; }

        public IList<BaseMessage> Children { get; } = new List<BaseMessage>();

        public IReadOnlyList<IParameterListItem> Parameters { get; }

        private sealed class ParameterListItem : IParameterListItem
        {
            public ParameterListItem(string value)
            {
                Value = value;
            }

            public string Value { get; }
        }
    }
}
