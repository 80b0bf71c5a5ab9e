/*
 * Shows a picture box and an auto-sized label side by side, exposing the label's text and the
 * picture's image as this control's Text and Image.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Torrora.UI.Components
{
    public partial class CustomIconicLabel : UserControl
    {
        public CustomIconicLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text of the label
        /// </summary>
        public override string Text
        {
            get
            {
                return mLabel.Text;
            }
            set
            {
                // The label and this control both grow and shrink with their content, so new text
                // resizes the whole control.
                mLabel.Text = value;
            }
        }
        
        /// <summary>
        /// Image of the label
        /// </summary>
        public Image Image
        {
            get
            {
                return mImage.Image;
            }
            set
            {
                mImage.Image = value;
            }
        }
    }
}
