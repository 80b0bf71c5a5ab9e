/*
 * A check box in the theme's default font.
 */
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class CustomCheckBox : CheckBox
    {
        public CustomCheckBox()
        {
            Font = Fonts.DefaultFont;
        }
    }
}
