/*
 * Holds content in an inner panel that can be swapped for a static overlay. When disabled, the
 * content panel is hidden and a docked Overlay panel shows a bitmap of the content under a
 * translucent gradient, or a plain fill, with an optional image centred on top. The Enabled setter
 * drives the swap, and RefreshBackgroundImage rebuilds the bitmap through
 * CreateSnapshotOfContentPanel, which also places the image. Size changes, or a new Image while
 * disabled, rebuild it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    /// <summary>
    /// Represents a container of controls whose content becomes disabled and having a custom overlayed over it.
    /// </summary>
    public sealed partial class OverlayPanel : UserControl
    {
        private readonly Image _gradientOverlay = Torrora.UI.MediaSync.Theme.Resources.MediaSync_modalStateBackground;
        /// <summary>
        /// Backs the Enabled property declared below. That property hides the inherited
        /// Control.Enabled and only swaps which panel is visible, without disabling child controls.
        /// </summary>
        private bool _enabled;
        private Image _image;
        /// <summary>
        /// Subtracted from the centred position, so positive values move the image left and up.
        /// </summary>
        private Size _imageOffset;
        private PictureBox _pictureBox;
        private bool _solidOverlay;

        /// <summary>
        /// Creates an instance of the <see cref="OverlayPanel"/> class.
        /// </summary>
        public OverlayPanel()
        {
            InitializeComponent();

            Cursor = Cursors.Default;

            _enabled = true;
            _solidOverlay = false;
            _image = null;

            // Takes the back colour at construction; later BackColor changes do not update it.
            SolidOverlayColor = BackColor;
            _imageOffset = new Size(0, 0);
        }

        /// <summary>
        /// The displayed image while inactive.
        /// </summary>
        public Image Image
        {
            set
            {
                _image = value;

                // While enabled the image is only stored; it shows the next time the panel is
                // disabled.
                if (!_enabled)
                    RefreshBackgroundImage();
            }
        }

        /// <summary>
        /// If true, the panel overlay will display in a solid style, otherwise it will use a semi-transparent gradient effect when disabled.
        /// </summary>
        public bool SolidOverlay
        {
            get
            {
                return _solidOverlay;
            }
            set
            {
                _solidOverlay = value;
            }
        }

        private Panel Overlay { get; set; }

        /// <summary>
        /// The panel container which hosts the content.
        /// </summary>
        public Panel Content
        {
            get
            {
                return _pnlContent;
            }
        }

        /// <summary>
        /// If true the the panel behave normally, otherwise it's disabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;

                if (value)
                {
                    _pnlContent.Visible = true;
                    Overlay.Visible = false;
                    // Enabling discards the image, so it has to be set again before the next
                    // disable for one to show.
                    _image = null;
                }
                else
                {
                    // The snapshot is taken while the content panel is still visible, before it is
                    // hidden.
                    RefreshBackgroundImage();
                    _pnlContent.Visible = false;
                    Overlay.Visible = true;
                }
            }
        }

        /// <summary>
        /// The color for the overlay if <see cref="OverlayPanel.SolidOverlay"/> is true.
        /// </summary>
        public Color SolidOverlayColor
        {
            private get;
            set;
        }

        /// <summary>
        /// Optional width,height offset for the rendered image.
        /// </summary>
        public Size ImageOffset
        {
            set
            {
                _imageOffset = value;
            }
        }

        private void RefreshBackgroundImage()
        {
            var previous = Overlay.BackgroundImage;
            Overlay.BackgroundImage = CreateSnapshotOfContentPanel();
            if (previous != null)
                previous.Dispose();
        }

        /// <summary>
        /// When the <see cref="Control.Size"/> of this instance changes.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (!_enabled)
                RefreshBackgroundImage();
        }

        private Bitmap CreateSnapshotOfContentPanel()
        {
            // Sized to the whole control; Overlay is docked to fill it, so both rectangles match.
            var img = new Bitmap(Width, Height);

            if (!_solidOverlay)
            {
                _pnlContent.DrawToBitmap(img, ClientRectangle);

                using (var gfx = Graphics.FromImage(img))
                {
                    // Alpha 191 of 255 leaves about a quarter of the content showing through,
                    // darker at the top and lighter grey at the bottom.
                    using (Brush brush = new LinearGradientBrush(Overlay.ClientRectangle, Color.FromArgb(191, 4, 4, 4), Color.FromArgb(191, 122, 122, 122), LinearGradientMode.Vertical))
                    {
                        gfx.FillRectangle(brush, Overlay.ClientRectangle);
                        UpdatedOverlayImage();
                    }
                }
            }
            else
            {
                using (var gfx = Graphics.FromImage(img))
                {
                    using (Brush brush = new SolidBrush(SolidOverlayColor))
                    {
                        // The solid style draws no content at all, only the colour.
                        gfx.FillRectangle(brush, ClientRectangle);
                        UpdatedOverlayImage();
                    }
                }
            }

            return img;
        }

        private void UpdatedOverlayImage()
        {
            if (_image != null)
            {
                _pictureBox.Visible = false;
                _pictureBox.Image = _image;
                // Centres the image, then shifts it by the offset. For example, a 200x200 overlay,
                // a 40x20 image and offset (10, 5) give (100-20-10, 100-10-5) = (70, 85).
                _pictureBox.Location = new Point((Overlay.Width / 2) - (_image.Width / 2) - _imageOffset.Width, (Overlay.Height / 2) - (_image.Height / 2) - _imageOffset.Height);
                _pictureBox.Visible = true;
            }
            else
            {
                _pictureBox.Visible = false;
            }
        }
    }
}
