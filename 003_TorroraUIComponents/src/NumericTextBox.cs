/*
 * Drops key presses other than digits, navigation keys and a few editing keys.
 */
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    /// <summary>
    /// Represents a <see cref="TextBox"/> which accepts digits only.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Restriction of entered characters.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A digit key is accepted only when no modifier is held; Shift, Ctrl or Alt
            // (including AltGr) with a digit is rejected.
            bool isDigit = ((Keys.D0 <= e.KeyCode && e.KeyCode <= Keys.D9) || (Keys.NumPad0 <= e.KeyCode && e.KeyCode <= Keys.NumPad9)) && (e.Modifiers == Keys.None);
            bool ctrlA = (e.KeyCode == Keys.A) && e.Modifiers == Keys.Control;
            bool skipSuppression = (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control) || (e.KeyCode == Keys.X && e.Modifiers == Keys.Control) || (e.KeyCode == Keys.C && e.Modifiers == Keys.Control) || (e.KeyCode == Keys.V && e.Modifiers == Keys.Control) || (e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back);
            bool navigation = (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.End);
            bool allowKey = true;

            // allowKey is cleared for every other key, which cancels the press. Ctrl+A selects
            // all text here and is then swallowed as well. Allowed keys,
            // including Ctrl+Z, X, C and V, Delete and Backspace, go on to the base handler.
            if (!isDigit && !skipSuppression && !navigation)
            {
                if (ctrlA)
                {
                    SelectAll();
                }

                allowKey = false;
            }

            if (!allowKey)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }
    }
}
