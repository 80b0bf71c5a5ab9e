/*
 * Draws a gloss-image button that swaps its background and text color on hover and when it is its
 * ButtonGroup's active button, shows an optional image only while it fits beside the text, and can
 * shorten its text with an ellipsis. The untruncated text is kept in _fullText. Truncation writes
 * shortened strings back through Text, whose setter recognizes them and leaves _fullText alone.
 * Resizes and text changes rerun both the image-fit test and the truncation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    [DesignerCategory("code")]
    public class CustomButton : Button
    {
        private const string Ellipsis = "...";
        private const int EllipsisLength = 3;
        private const int HorizontalTextPadding = 8;
        private readonly Image _defaultActiveImage = Resources.MediaSync_toggleOn;

        // Images
        private readonly Image _defaultHoverGroupImage = Resources.MediaSync_toggleFocus;
        private readonly Image _defaultHoverImage = Resources.bluegloss;
        private readonly Image _defaultNormalImage = Resources.whitegloss;
        private Image _activeBackgroundImage;
        private bool _autoEllipsis;
        private ButtonGroup _buttonGroup;
        private string _fullText;
        private Image _normalBackgroundImage;
        private Image _optionalImage;

        public CustomButton()
        {
            FlatStyle = FlatStyle.Popup;
            AutoSize = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserMouse, true);
            NormalBackgroundImage = _defaultNormalImage;
            HoverBackgroundImage = _defaultHoverImage;
            ActiveBackgroundImage = _defaultActiveImage;
            Font = SystemFonts.DefaultFont;
            // The ForeColor getter reports the disabled color whenever Enabled is false.
            // NormalColor and HoverColor start from this value, so hover leaves the color
            // unchanged until a caller sets them.
            ForeColor = Enabled ? Colors.ButtonTextColor : Colors.DisabledTextColor;
            NormalColor = ForeColor;
            HoverColor = ForeColor;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color HoverColor { private get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color NormalColor { private get; set; }

        public bool AutoEllipsis
        {
            private get { return _autoEllipsis; }
            set
            {
                // Turning the option on snapshots the current text as the full text. Nothing is
                // shortened until the next Text assignment or resize.
                if (value && !_autoEllipsis)
                {
                    _fullText = Text;
                }

                _autoEllipsis = value;
            }
        }
        public override string Text
        {
         get { return base.Text; }
         set
         {
          base.Text = value;

          if (_autoEllipsis)
          {
           // A value ending in the ellipsis whose leading part matches the start of _fullText is
           // treated as a display form, so _fullText is kept. With "Synchronize", setting
           // "Synch..." returns here, while "Sync now" becomes the new full text.
           if (!string.IsNullOrEmpty(_fullText) && value.Length >= EllipsisLength && value.EndsWith(Ellipsis) &&
            _fullText.Length >= value.Length - EllipsisLength &&
            value.Substring(0, value.Length - EllipsisLength).Equals(_fullText.Substring(0, value.Length - EllipsisLength)))
           {
            return;
           }

           _fullText = value;
           TruncateTextIfNecessary();
          }
         }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image OptionalImage
        {
            private get { return _optionalImage; }
            set
            {
                _optionalImage = value;
                DisplayOptionalImage();
            }
        }

        public new Image Image
        {
            private get { return base.Image; }
            set
            {
                base.Image = value;
                // Assigning any other image, null included, clears OptionalImage. Hiding the
                // optional image goes through base.Image, so it stays registered while hidden.
                if (OptionalImage != null && OptionalImage != value)
                {
                    OptionalImage = null;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image NormalBackgroundImage
        {
            private get { return _normalBackgroundImage; }
            set
            {
                _normalBackgroundImage = value;
                InvokeHandler(() => BackgroundImage = _normalBackgroundImage);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image HoverBackgroundImage { private get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Image ActiveBackgroundImage
        {
            get { return _activeBackgroundImage; }
            set
            {
                _activeBackgroundImage = value;
                InvokeHandler(() => { if (IsActive) BackgroundImage = _activeBackgroundImage; });
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return !Enabled ? Colors.DisabledTextColor : base.ForeColor; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            set
            {
                base.BackgroundImage = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return ImageLayout.Stretch; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonGroup ButtonGroup
        {
            set
            {
                _buttonGroup = value;
                // The group hover image replaces only the default hover image. Clearing the group
                // restores the default from the group image, and a custom hover image is kept.
                if (_buttonGroup != null && HoverBackgroundImage == _defaultHoverImage)
                {
                    HoverBackgroundImage = _defaultHoverGroupImage;
                }
                else if (_buttonGroup == null && HoverBackgroundImage == _defaultHoverGroupImage)
                {
                    HoverBackgroundImage = _defaultHoverImage;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActive
        {
            // This is true only when a group names this button its ActiveButton. The setter
            // changes only the background.
            private get { return _buttonGroup != null && _buttonGroup.ActiveButton == this; }
            set { BackgroundImage = value ? ActiveBackgroundImage : NormalBackgroundImage; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A size change can change whether the image fits and how much text fits, so both are
            // re-evaluated.
            if (OptionalImage != null)
            {
                DisplayOptionalImage();
            }
            TruncateTextIfNecessary();
        }

        private void DisplayOptionalImage()
        {
            bool displayImage = ImageFits(OptionalImage);
            base.Image = displayImage ? OptionalImage : null;
        }

        private bool ImageFits(Image image)
        {
            if (image == null)
            {
                return false;
            }

            int imageWidth = image.Width;
            int imageHeight = image.Height;
            int textWidth = TextRenderer.MeasureText(Text, Font).Width;

            // The check is against the current, possibly shortened, text. A 16x16 image, 60 px of
            // text and 4 px padding per side need at least 84x24.
            return Width >= imageWidth + textWidth + Padding.Horizontal && Height >= imageHeight + Padding.Vertical;
        }

        private void TruncateTextIfNecessary()
        {
            if (!AutoEllipsis)
            {
                return;
            }

            // This is a binary search for the longest prefix that fits in Width minus 8. For 20
            // characters where 12 fit: m=10 fits so i=11, m=15 fails so j=14, m=12 fits so i=13,
            // m=13 fails so j=12, which fits.
            int i = 1;
            int j = _fullText.Length;
            int maxWidth = Math.Max(0, Width - HorizontalTextPadding);

            while (TextRenderer.MeasureText(_fullText.Substring(0, j), Font).Width > maxWidth)
            {
                int m = (i + j) / 2;
                Size sizeOfM = TextRenderer.MeasureText(_fullText.Substring(0, m), Font);

                if (sizeOfM.Width > maxWidth)
                {
                    j = m - 1;
                }
                else
                {
                    i = m + 1;
                }
            }

            if (_fullText.Length > j)
            {
                // The ellipsis replaces the last three characters of the fitting prefix, so 12
                // gives 9 characters plus "...". The floor of 4 keeps at least one character.
                j = Math.Max(EllipsisLength + 1, j);
                Text = _fullText.Substring(0, j - EllipsisLength) + Ellipsis;
                if (OptionalImage != null)
                {
                    // The image is hidden but OptionalImage stays, so a later resize can show it.
                    base.Image = null;
                }
            }
            else if (Text != _fullText)
            {
                // When the whole text fits again, it is restored and the optional image is tested
                // again.
                Text = _fullText;
                if (OptionalImage != null)
                {
                    DisplayOptionalImage();
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // The image-fit test depends on the text width, so a text change reruns the resize
            // logic while an image is shown.
            if (Image != null)
            {
                OnResize(EventArgs.Empty);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The swap is skipped when hover is already showing. The hover color applies only to
            // enabled buttons.
            if (BackgroundImage != HoverBackgroundImage)
            {
                BackgroundImage = HoverBackgroundImage;

                if (Enabled)
                {
                    InvokeHandler(() =>
                    {
                        ForeColor = HoverColor;
                        Invalidate();
                    });
                }
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            bool isActive = IsActive;
            BackgroundImage = isActive ? ActiveBackgroundImage : NormalBackgroundImage;

            if (Enabled)
            {
                InvokeHandler(() =>
                {
                    ForeColor = NormalColor;
                    Invalidate();
                });
            }

            base.OnMouseLeave(e);
        }

        private void InvokeHandler(MethodInvoker method)
        {
            // Off the UI thread the delegate is queued and runs later. On the UI thread it runs
            // synchronously.
            if (InvokeRequired)
            {
                BeginInvoke(method);
                return;
            }

            method();
        }
    }
}
