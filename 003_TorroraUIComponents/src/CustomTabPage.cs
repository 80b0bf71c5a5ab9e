/*
 * Provides a page for CustomTabControl: a double-buffered, user-painted container that always
 * fills its parent's display area and can't contain another page. Its ImageIndex picks the header
 * icon from the owning control's ImageList, with -1 meaning no icon, and its Text is the header
 * caption that the control measures and draws.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public class CustomTabPage : ContainerControl
    {
        public CustomTabPage()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Dock is pinned to Fill by the override below, so every page covers the tab control's
            // DisplayRectangle and z-order alone decides which page is seen.
            Dock = DockStyle.Fill;
            _imageIndex = -1;
        }

        #region properties

        #region layout

        /// <summary>
        /// Set to Dock.Fill as we need this for the SelectCustomTabControl to display
        /// its child controls properly
        /// </summary>
        public override DockStyle Dock
        {
            get { return base.Dock; }

            // Any assigned value is ignored and Fill is applied instead.
            set { base.Dock = DockStyle.Fill; }
        }

        #endregion

        #region text

        /// <summary>
        /// Get or set the caption of the tab
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #endregion

        #region imageIndex
        /// <summary>
        /// Get or set the index of the image to display the the tab which belongs
        /// to this tab page.
        /// </summary>
        public int ImageIndex
        {
            get { return _imageIndex; }
            // Stored without a range check; the tab control treats -1 as no icon.
            set { _imageIndex = value; }
        }

        #endregion

        #endregion

        #region control collection

        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new ControlCollection(this);
        }

        /// <summary>
        /// Needs a CustomTabPage owner and accepts any child except another CustomTabPage; both
        /// checks throw before the base collection is touched.
        /// </summary>
        public class ControlCollection : Control.ControlCollection
        {
            private readonly CustomTabPage _owner;

            public ControlCollection(Control owner)
                : base(owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                _owner = owner as CustomTabPage;

                if (_owner == null)
                    throw new ArgumentException("Tried to set non-CustomTabControl as owner.", "owner");
            }

            public override void Add(Control value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                var newTabPage = value as CustomTabPage;
                if (newTabPage != null)
                    throw new ArgumentException("Tried to set CustomTabPage as child control.", "value");

                base.Add(value);
            }
        }
        #endregion

        #region private fields

        private int _imageIndex;
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }
}
