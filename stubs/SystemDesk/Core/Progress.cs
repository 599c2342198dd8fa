// Stand-in for the host SystemDesk's progress dialogs (torneTec.SystemDesk.Core.Progress): progress bars are
// opened, advanced and closed; the stand-in host prints each step.
namespace torneTec.SystemDesk.Core.Progress
{
    public class ProgressBarSettings
    {
        public string Title { get; private set; }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public double Step { get; private set; }

        public bool CanCancel { get; private set; }

        public bool IsIndeterminate { get; private set; }

        public object Owner { get; private set; }

        public static ProgressBarSettings Create(string title, double minimum, double maximum, double step, bool canCancel, bool isIndeterminate, object owner)
            => new ProgressBarSettings { Title = title, Minimum = minimum, Maximum = maximum, Step = step, CanCancel = canCancel, IsIndeterminate = isIndeterminate, Owner = owner };
    }

    public class ProgressBarSet
    {
        internal ProgressBarSet(ProgressBarSettings settings)
        {
            Settings = settings;
        }

        public ProgressBarSettings Settings { get; }

        public double Value { get; internal set; }

        public bool IsClosed { get; internal set; }
    }

    public static class ProgressDialogManager
    {
        public static ProgressBarSet OpenProgressBar(ProgressBarSettings settings)
        {
            Console.WriteLine($"progress: {settings.Title}");
            return new ProgressBarSet(settings);
        }

        public static void ReportProgress(ProgressBarSet progressBarSet, double value)
        {
            progressBarSet.Value = value;
        }

        public static void ReportProgress(ProgressBarSet progressBarSet, string text)
        {
            Console.WriteLine($"progress: {text}");
        }

        public static void CloseProgressBar(ProgressBarSet progressBarSet)
        {
            progressBarSet.IsClosed = true;
        }
    }
}
