/*
 * Provides the base form for the themed dialogs. On load it runs the InitializeStrings and
 * InitializeTheme hooks before raising Load. If HasRoundCorner is set, it clips the window to a
 * rounded rectangle on every resize. Its Font always reads as the theme default, while setting
 * Font pushes the value onto the direct child controls. It also places child forms either at this
 * form's location or centred over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class CustomForm : CustomDrawnForm
    {
        private int _cornerX;
        private int _cornerY;
        private bool _hasRoundCorner;

        public CustomForm() : base()
        {
            CornerX = 5;
            CornerY = 5;
            HasRoundCorner = false;

            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect, // x-coordinate of upper-left corner
            int nTopRect, // y-coordinate of upper-left corner
            int nRightRect, // x-coordinate of lower-right corner
            int nBottomRect, // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        public override Font Font
        {
            // Always returns the theme default, whatever was last assigned.
            get { return Fonts.DefaultFont; }
            set
            {
                // The value is not stored; it goes only to direct children, so nested controls
                // inherit it only through their parent's font.
                foreach (Control control in Controls)
                {
                    control.Font = value;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Both hooks run before base.OnLoad raises Load, so Load handlers see the localised
            // strings and the themed fonts.
            InitializeStrings();
            InitializeTheme();

            base.OnLoad(e);
        }

        [DefaultValue(5)]
        public int CornerX
        {
            set { _cornerX = value; }
            get { return _cornerX; }
        }

        [DefaultValue(5)]
        public int CornerY
        {
            set { _cornerY = value; }
            get { return _cornerY; }
        }

        [DefaultValue(false)]
        public bool HasRoundCorner
        {
            // Takes effect only on the next resize, because the region is built only in OnResize.
            set { _hasRoundCorner = value; }
            get { return _hasRoundCorner; }
        }
        
        protected virtual void InitializeTheme()
        {
            Font = Fonts.DefaultFont;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            
            if (_hasRoundCorner)
            {
                // The region is rebuilt from the new client size on every resize. With the default
                // corners, the ellipse is 5 by 5.
                ControlHelper.SetRegion(this, CreateRoundRectRgn(0, 0, ClientRectangle.Width, ClientRectangle.Height, _cornerX, _cornerY));
            }
        }

        protected virtual void InitializeStrings()
        {
            // do nothing. Let sub-classes do their job here
        }
        
        protected void SetDefaultFormProperties(Form form, bool centered)
        {
            // Copies this form's right-to-left setting to the child and switches it to a manual
            // start position, so the location set next is used.
            form.RightToLeft = RightToLeft;
            form.StartPosition = FormStartPosition.Manual;

            if(centered)
            {
                SetStartingLocationCentering(form);
            }
            else
            {
                SetStartingLocationTopLeft(form);
            }
        }
        
        private void SetStartingLocationTopLeft(Form form)
        {
            form.Location = Location;
        }
        
        private void SetStartingLocationCentering(Form childForm)
        {
            // Centres the child on this form. With this form at X 100 and width 400, and a child
            // width of 200, X = 100 + 200 - 100 = 200. A result left of the screen origin is
            // clamped to 0. The same rule applies to Y.
            Point p = new Point();
            p.X = Location.X + Size.Width / 2 - childForm.Size.Width / 2;

            if (p.X < 0)
            {
                p.X = 0;
            }
            else if (p.X + childForm.Size.Width < Location.X)
            {
                p.X = Location.X;
            }

            p.Y = Location.Y + Size.Height / 2 - childForm.Size.Height / 2;

            if (p.Y < 0)
            {
                p.Y = 0;
            }
            else if (p.Y + childForm.Size.Height < Location.Y)
            {
                p.Y = Location.Y;
            }
            childForm.Location = p;
        }
    }
}
