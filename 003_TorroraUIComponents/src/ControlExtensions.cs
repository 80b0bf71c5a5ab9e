/*
 * Extension helpers for controls: double buffering (a non-public Control property, set by
 * reflection), walking nested controls and ancestors, and sending a window message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public static class ControlExtensions
    {
        // "user32" rather than "user32.dll": under Mono this call stays with Mono's own user32
        // emulation, which the config's user32.dll map (for the calls Mono lacks) would bypass.
        [DllImport("user32")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        public static void SetDoubleBuffering(this Control control, bool value = true)
        {
            PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                property.SetValue(control, value, null);
            }
        }

        /// <summary>
        /// Every control below this one, at any depth, parents before their children.
        /// </summary>
        public static IEnumerable<Control> GetNestedControls(this Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control nested in child.GetNestedControls())
                {
                    yield return nested;
                }
            }
        }

        /// <summary>
        /// The nearest parent of type T, or null.
        /// </summary>
        public static T GetAncestor<T>(this Control control) where T : Control
        {
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
            {
                var ancestor = parent as T;
                if (ancestor != null)
                {
                    return ancestor;
                }
            }
            return null;
        }
    }
}
