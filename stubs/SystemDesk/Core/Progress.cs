// Stand-in for the host SystemDesk's progress dialogs (torneTec.SystemDesk.Core.Progress): progress bars are
// opened, advanced and closed; the stand-in host prints the title and each text step.
namespace torneTec.SystemDesk.Core.Progress
{
    public class ProgressBarSettings
    {
        public string Title { get; private set; }

        /// <summary>
        /// Only the title is kept. The range, step, cancel and indeterminate arguments and the
        /// owner are dropped.
        /// </summary>
        public static ProgressBarSettings Create(string title, double minimum, double maximum, double step, bool canCancel, bool isIndeterminate, object owner)
            => new ProgressBarSettings { Title = title };
    }

    public class ProgressBarSet
    {
    }

    public static class ProgressDialogManager
    {
        public static ProgressBarSet OpenProgressBar(ProgressBarSettings settings)
        {
            Console.WriteLine($"progress: {settings.Title}");
            return new ProgressBarSet();
        }

        /// <summary>
        /// Numeric progress is discarded in this stub.
        /// </summary>
        public static void ReportProgress(ProgressBarSet progressBarSet, double value)
        {
        }

        public static void ReportProgress(ProgressBarSet progressBarSet, string text)
        {
            Console.WriteLine($"progress: {text}");
        }

        public static void CloseProgressBar(ProgressBarSet progressBarSet)
        {
        }
    }
}
