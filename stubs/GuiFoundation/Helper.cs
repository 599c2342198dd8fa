// Stand-in for the host SystemDesk's GUI foundation helpers (torneTec.SystemDesk.GuiFoundation.Helper):
// context-menu building, data-update brackets for tree lists, argument asserts and the pattern check of names.
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.GuiFoundation.Helper
{
    public static class MenuHelper
    {
        public static MenuItem AddMenuItem(this ItemCollection items, string header, RoutedEventHandler click = null, Image icon = null, string gesture = null)
        {
            var item = new MenuItem { Header = header, InputGestureText = gesture };
            if (icon != null)
            {
                item.Icon = new Image { Source = icon.Source };
            }
            if (click != null)
            {
                item.Click += click;
            }
            items.Add(item);
            return item;
        }

        public static void AddSeparator(this ItemCollection items) => items.Add(new Separator());
    }

    /// <summary>Brackets a data update of a tree list (BeginDataUpdate ... EndDataUpdate).</summary>
    public sealed class BeginEndDataUpdateMonitor : IDisposable
    {
        private readonly TreeListControl control;

        public BeginEndDataUpdateMonitor(TreeListControl control)
        {
            this.control = control;
            control?.BeginDataUpdate();
        }

        public void Dispose() => control?.EndDataUpdate();
    }

    public static class DoAssert
    {
        public static void IfArgumentNull(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    public static class ElementCheckResultHelper
    {
        /// <summary>Checks that the whole text matches the pattern.</summary>
        public static ElementCheckResult StringConfirmsPattern(string text, string pattern)
        {
            var match = Regex.Match(text ?? string.Empty, "^(?:" + pattern + ")$");
            return match.Success ? ElementCheckResult.Ok
                : new ElementCheckResult { Succeeded = false, MessageText = $"'{text}' does not match the pattern {pattern}." };
        }
    }
}
