/*
 * Shows a three-line error message, a heading, a subheading and a description, whose text comes
 * from caller-supplied LocalizedStringProvider delegates rather than fixed strings. Assigning any
 * of the three properties stores its delegate and reruns InitializeStrings, which calls every
 * stored delegate and writes the results into the matching labels. InitializeTheme sets the pane's
 * fonts and colours from Fonts and Colors, except in design mode.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
    public partial class PictureFileErrorPane : CustomControl
    {
        #region Fields (3)

        /// <summary>
        /// Delegates are kept instead of strings so each InitializeStrings call can evaluate them
        /// again and pick up the current text.
        /// </summary>
        private LocalizedStringProvider _headingTextProvider;
        private LocalizedStringProvider _subHeadingTextProvider;
        private LocalizedStringProvider _descriptionTextProvider;

        #endregion Fields 

        #region Constructors (1)

        public PictureFileErrorPane()
            : base()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (3)

        public LocalizedStringProvider HeadingText
        {
            get { return _headingTextProvider; }
            set
            {
                _headingTextProvider = value;
                // Refreshes all three labels, not just this one. Assigning HeadingText then
                // SubHeadingText first shows the heading and blanks the other two, then calls the
                // heading delegate again and fills the subheading.
                InitializeStrings();
            }
        }

        public LocalizedStringProvider SubHeadingText
        {
            get { return _subHeadingTextProvider; }
            set
            {
                _subHeadingTextProvider = value;
                InitializeStrings();
            }
        }

        public LocalizedStringProvider DescriptionText
        {
            get { return _descriptionTextProvider; }
            set
            {
                _descriptionTextProvider = value;
                InitializeStrings();
            }
        }

        #endregion Properties 

        #region Methods (2)

        // Protected Methods (2) 

        protected override void InitializeStrings()
        {
            base.InitializeStrings();
            InvokeHandler(delegate
            {
                // A null provider writes an empty string, replacing the placeholder text set in
                // InitializeComponent instead of leaving it on screen.
                if (_headingTextProvider != null)
                {
                    _lblMainHeading.Text = _headingTextProvider();
                }
                else
                {
                    _lblMainHeading.Text = string.Empty;
                }
                if (_subHeadingTextProvider != null)
                {
                    _lblSubHeading.Text = _subHeadingTextProvider();
                }
                else
                {
                    _lblSubHeading.Text = string.Empty;
                }
                if (_descriptionTextProvider != null)
                {
                    _lblDescription.Text = _descriptionTextProvider();
                }
                else
                {
                    _lblDescription.Text = string.Empty;
                }
            });
        }

        /// <summary>
        /// Initializes the font objects of all the controls in the form
        /// </summary>
        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            // Returns after the base theme step, so the designer keeps the designer-set fonts and
            // colours instead of the Fonts and Colors values.
            if (DesignMode)
            {
                return;
            }

            InvokeHandler(delegate
            {
                // Set on the pane first; labels with no Font of their own inherit it through the
                // table, so only the heading needs an explicit font.
                this.Font = Fonts.DefaultFont;
                _lblMainHeading.Font = Fonts.DefaultFontPlus3;
                _lblMainHeading.ForeColor = Colors.PictureFileErrorHeadingColor;
                _lblSubHeading.ForeColor = Colors.PictureFileTextColor;
                _lblDescription.ForeColor = Colors.PictureFileTextColor;
            });
        }

        #endregion Methods 

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
