/*
 * Routes four non-client window messages to protected virtual hooks whose default just passes the
 * message on to the base window procedure. Derived forms override a hook to take over that
 * message. It also offers two helpers that run a delegate on the form's UI thread, without waiting
 * or by waiting.
 */
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public class CustomDrawnForm : Form
    {
        protected override void WndProc(ref Message m)
        {
            // Messages other than the four listed fall through to the base window procedure
            // unchanged.
            switch (m.Msg)
            {
                case 0x0085://WM_NCPAINT
                    WndProcOnNCPaint(ref m); 
                    break;
                case 0x0086://WM_NCACTIVATE
                    WndProcOnNCActivate(ref m); 
                    break;
                case 0x00A0://WM_NCMOUSEMOVE
                    WndProcOnNCMouseMove(ref m); 
                    break;
                case 0x02A2://WM_NCMOUSELEAVE
                    // The message commented as WM_NCMOUSELEAVE is sent to the OnNCMouseLeave hook.
                    WndProcOnNCMouseLeave(ref m); 
                    break;
                default: 
                    base.WndProc(ref m); 
                    break;
            }
        }

        protected void InvokeHandler(MethodInvoker method)
        {
            // Off the UI thread, BeginInvoke queues the delegate and returns at once. On the UI
            // thread, or while the form has no window (as .NET's InvokeRequired; Mono says true
            // once a closed dialog's window is gone, and BeginInvoke then throws), it runs inline.
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        protected void InvokeSyncHandler(MethodInvoker method)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the delegate has run on the UI thread.
                Invoke(method);
            }
            else
            {
                method();
            }
        }

        private void WndProcOnNCPaint(ref Message m)
        {
            OnNCPaint(ref m);
        }

        private void WndProcOnNCActivate(ref Message m)
        {
            OnNCActivate(ref m);
        }

        private void WndProcOnNCMouseMove(ref Message m)
        {
            OnNCMouseMove(ref m);
        }

        private void WndProcOnNCMouseLeave(ref Message m)
        {
            OnNCMouseLeave(ref m);
        }

        protected virtual void OnNCPaint(ref Message m)
        {
            // Default behaviour: the base class handles the message as if it had never been
            // intercepted.
            base.WndProc(ref m);
        }

        protected virtual void OnNCActivate(ref Message m)
        {
            base.WndProc(ref m);
        }

        protected virtual void OnNCMouseMove(ref Message m)
        {
            base.WndProc(ref m);
        }

        protected virtual void OnNCMouseLeave(ref Message m)
        {
            base.WndProc(ref m);
        }
    }
}
