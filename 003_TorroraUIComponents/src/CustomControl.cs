/*
 * Base of the themed user controls. When the control loads it runs the InitializeStrings and
 * InitializeTheme hooks, as CustomForm does, and it offers two helpers that run a delegate on the
 * control's UI thread, without waiting or by waiting. Animation holds the animation a derived
 * control plays when its content changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torrora.UI.Components.Animation;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class CustomControl : UserControl
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlAnimation Animation { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            InitializeStrings();
            InitializeTheme();

            base.OnLoad(e);
        }

        protected virtual void InitializeStrings()
        {
        }

        protected virtual void InitializeTheme()
        {
            Font = Fonts.DefaultFont;
        }

        protected void InvokeHandler(MethodInvoker method)
        {
            if (InvokeRequired)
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
                Invoke(method);
            }
            else
            {
                method();
            }
        }
    }
}
