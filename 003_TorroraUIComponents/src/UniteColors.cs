/*
 * The two opaque palette colours of the progress indicator (the same values as the app's wizard
 * palette).
 */
using System.Drawing;

namespace Torrora.UI.Components
{
    public static class UniteColors
    {
        public static Color Blue { get { return Color.FromArgb(255, 0, 83, 135); } }

        public static Color Silver { get { return Color.FromArgb(255, 143, 143, 140); } }
    }
}
