/*
 * Hooks hover handling onto the form and every nested control, closes the dialog from the close
 * button, and releases the stage timer.
 */
using System;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    partial class NotificationDialog
    {
        private void ProcessControls()
        {
            SubscribeToEvents(this);

            // Each nested control is made double buffered and gets the same MouseOver and MouseOut
            // handlers, so hovering anywhere on the dialog holds it.
            foreach (Control control in this.GetNestedControls())
            {
                control.SetDoubleBuffering();
                SubscribeToEvents(control);
            }
        }

        private void SubscribeToEvents(Control control)
        {
            control.MouseEnter += MouseOver;
            control.MouseLeave += MouseOut;
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            Close();
        }

        private void DisposeTimer()
        {
            // Calling this again when no timer exists does nothing.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
