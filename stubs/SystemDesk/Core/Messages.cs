// Stand-in for the host SystemDesk's message system (torneTec.SystemDesk.Core): messages are printed
// one line each (severity, module numbers, code, parameters) and kept in MessageLog.
using System.Text;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.MessageHelper;

namespace torneTec.SystemDesk.Core.Enumerations
{
    public enum LinkType { None, Entity, URL }
}

namespace torneTec.SystemDesk.Core.MessageHelper
{
    public class ParameterLinkItem
    {
        public object Target { get; private set; }
        public string Value { get; private set; }

        public static ParameterLinkItem Create(LinkType linkType, object value) => Create(linkType, value, value?.ToString());

        public static ParameterLinkItem Create(LinkType linkType, object target, string value)
            => new ParameterLinkItem { Target = target, Value = value };

        public override string ToString() => Value;
    }
}

namespace torneTec.SystemDesk.Core
{
    public enum Severity
    {
        No_Severity, SevTrace, SevInfo, SevQuestion, SevWarning, SevError, Error_Fatal, Step, Debug, Verbose,
        Info = SevInfo, Warning = SevWarning, Error = SevError,
        High = SevError
    }

    public enum DialogFormat { DialogNone, DialogOK, DialogYesNo, DialogOKNeverShowAgain, DialogOKCancelNeverShowAgain }

    public class RawMessage
    {
        public string ModuleName { get; set; }
        public int MainModuleNumber { get; set; }
        public int SubModuleNumber { get; set; }
        public int MessageCode { get; set; }
        public Severity Severity { get; set; }
        public List<ParameterLinkItem> Parameters { get; } = new List<ParameterLinkItem>();
        public List<RawMessage> Children { get; } = new List<RawMessage>();

        public DialogFormat DialogFormat { get; set; }

        public static RawMessage CreateMessage(string moduleName, int mainModuleNumber, int subModuleNumber, int messageCode, Severity severity, DialogFormat dialogFormat = DialogFormat.DialogNone)
            => new RawMessage { ModuleName = moduleName, MainModuleNumber = mainModuleNumber, SubModuleNumber = subModuleNumber, MessageCode = messageCode, Severity = severity, DialogFormat = dialogFormat };

        public void AddParameter(ParameterLinkItem parameter) => Parameters.Add(parameter);

        public void AddParameter(LinkType linkType, string value) => Parameters.Add(ParameterLinkItem.Create(linkType, value));

        public void AddParameter(LinkType linkType, object target, string value) => Parameters.Add(ParameterLinkItem.Create(linkType, target, value));

        public void AddChild(RawMessage child)
        {
            if (child != null)
            {
                Children.Add(child);
            }
        }

        public SubmittedMessageAdapter Submit()
        {
            MessageLog.Add(this);
            Print(this, SubmittedMessageAdapter.ContextDepth);
            return new SubmittedMessageAdapter(this);
        }

        private static void Print(RawMessage message, int depth)
        {
            var line = new StringBuilder(new string(' ', 2 * depth));
            line.Append($"[{message.Severity}] {message.MainModuleNumber}/{message.SubModuleNumber}/{message.MessageCode}");
            if (message.Parameters.Count > 0)
            {
                line.Append(": ").Append(string.Join(" | ", message.Parameters.Select(p => p?.Value)));
            }
            Console.WriteLine(line);
            message.Children.ForEach(child => Print(child, depth + 1));
        }

        /// <summary>Every message submitted so far, in order.</summary>
        public static List<RawMessage> MessageLog { get; } = new List<RawMessage>();

        public override string ToString() => $"{Severity} {MainModuleNumber}/{SubModuleNumber}/{MessageCode} {string.Join(" | ", Parameters)}";
    }

}

namespace torneTec.SystemDesk.Core.MessageHelper
{
    public class SubmittedMessageAdapter
    {
        internal static int ContextDepth;

        /// <summary>The adapters set as context, innermost last.</summary>
        private static readonly List<SubmittedMessageAdapter> Contexts = new List<SubmittedMessageAdapter>();

        /// <summary>The messages submitted while this adapter was a context.</summary>
        private readonly List<RawMessage> submittedInContext = new List<RawMessage>();

        public SubmittedMessageAdapter(RawMessage message)
        {
            Message = message;
            Contexts.ForEach(context => context.submittedInContext.Add(message));
        }

        public RawMessage Message { get; }

        /// <summary>True if the message or one submitted while it was a context is an error.</summary>
        public bool AnyError => new[] { Message }.Concat(submittedInContext).Any(m => m.Severity == Severity.SevError || m.Severity == Severity.Error_Fatal);

        public void SetAsContext()
        {
            ContextDepth++;
            Contexts.Add(this);
        }

        public void RemoveContext()
        {
            ContextDepth = Math.Max(0, ContextDepth - 1);
            Contexts.Remove(this);
        }

        /// <summary>The button that closed the dialog of <see cref="Display"/>.</summary>
        public DialogResultCode DialogResult { get; private set; }

        /// <summary>The button a displayed dialog is answered with (none set: Yes, or OK).</summary>
        private DialogResultCode? defaultButton;

        /// <summary>Shows the message as a dialog. No user here: it is answered with its default button (Yes, or OK).</summary>
        public SubmittedMessageAdapter Display()
        {
            DialogResult = defaultButton ?? (Message.DialogFormat == DialogFormat.DialogYesNo ? DialogResultCode.Yes : DialogResultCode.OK);
            Console.WriteLine($"  (dialog answered: {DialogResult})");
            return this;
        }

        public SubmittedMessageAdapter SetDefaultButton(DialogResultCode button)
        {
            defaultButton = button;
            return this;
        }
    }
}

namespace torneTec.SystemDesk.Core
{
    public enum DialogResultCode { None, OK, Cancel, Yes, No }
}
