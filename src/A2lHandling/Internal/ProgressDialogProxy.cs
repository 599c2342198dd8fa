/*
 * Wraps one progress bar, opened through ProgressDialogManager, behind a single lazily created
 * shared instance. Callers open the bar with ShowDialog, send updates with ReportProgress and end
 * it with CloseDialog. The bar handle and the indeterminate flag are instance fields, so only the
 * most recently opened bar is tracked.
 */
using torneTec.SystemDesk.Core.Progress;
using System.Windows;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal
{
	internal class ProgressDialogProxy
	{
		private static ProgressDialogProxy singleton;
		private ProgressBarSet progressBarSet;
		private bool progressIsIndeterminate;

		public static ProgressDialogProxy Singleton => singleton ?? (singleton = new ProgressDialogProxy());

		private ProgressDialogProxy()
		{
		}

		public void ShowDialog(string title, bool isIndeterminate)
		{
			progressIsIndeterminate = isIndeterminate;
			var settings = ProgressBarSettings.Create(title, 0, 100, 1, false, isIndeterminate, null);
			progressBarSet = ProgressDialogManager.OpenProgressBar(settings);
		}

		public void CloseDialog()
		{
			((UIElement)BarKeeperComponentAccess.BarKeeper.ApplicationWindow.ApplicationMainWindow).Focus();
			ProgressDialogManager.ReportProgress(progressBarSet, 100);
			ProgressDialogManager.CloseProgressBar(progressBarSet);
			progressBarSet = null;
		}

		public void ReportProgress(double progressValue, string progressText = null)
		{
			// An indeterminate bar gets no value or text updates. The flag comes from the last
			// ShowDialog call.
			if (!progressIsIndeterminate)
			{
				ProgressDialogManager.ReportProgress(progressBarSet, progressValue);
				if (progressText != null)
				{
					ProgressDialogManager.ReportProgress(progressBarSet, progressText);
				}
			}
		}
	}
}
