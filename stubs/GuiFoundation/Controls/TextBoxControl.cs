// Stand-in for the host's GuiFoundation text box (torneTec.SystemDesk.GuiFoundation.Controls.Dialogs): a WPF
// TextBox that can insert text at the caret.
using System.Windows.Controls;

namespace torneTec.SystemDesk.GuiFoundation.Controls.Dialogs
{
    public class TextBoxControl : TextBox
    {
        /// <summary>Replaces the selection by <paramref name="text"/> (inserts at the caret) and puts the caret after it.</summary>
        public void InsertText(string text)
        {
            var start = SelectionStart;
            Text = Text.Remove(start, SelectionLength).Insert(start, text);
            CaretIndex = start + text.Length;
            Focus();
        }
    }
}
