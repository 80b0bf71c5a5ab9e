/*
 * Hosts CustomTabPage children, paints their headers itself in a strip along the top, and lays the
 * pages out in the area below it. Adding or removing a page keeps the private _tabs list in step
 * with Controls, re-measures every header to one shared slot width and recomputes the page area;
 * the first page added becomes selected. Mouse clicks and moves are mapped to a header by dividing
 * x by the slot width. Selecting a page brings it to the front of the z-order and raises
 * SelectedTabChanged. Painting, the print flag and the animation flag share one lock, so z-order
 * changes and header drawing happen together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public class CustomTabControl : CustomControl
    {
        /// <summary>
        /// Pages in the order they were added; OnControlAdded and OnControlRemoved keep it matching
        /// Controls, and every index used by selection, hit testing and drawing refers to this
        /// list.
        /// </summary>
        private readonly List<Control> _tabs;
        /// <summary>
        /// Guards _animating and _printing and is held for the whole of OnPaint, so a flag change
        /// from WndProc or OnAnimationCompleted can't land halfway through a paint.
        /// </summary>
        private readonly object _paintLock = new object();
        /// <summary>
        /// While true, OnPaint leaves the selected page's z-order alone; OnAnimationCompleted
        /// clears it.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// Icons indexed by CustomTabPage.ImageIndex; each is drawn as a square of side _tabHeight
        /// at the left of its header.
        /// </summary>
        private List<Image> _images;
        /// <summary>
        /// Message number WndProc watches for; on it, the next paint sends the selected page to the
        /// back once.
        /// </summary>
        private const int WmPrint = 0x317;
        private int _tabHeight;
        /// <summary>
        /// Shared width of every header slot before margins, set only by CalculateTabDimensions to
        /// the widest measured header.
        /// </summary>
        private int _tabWidth;
        /// <summary>
        /// Horizontal and Vertical totals are added to each slot's width and to the strip's height;
        /// Left and Top offset the icon and text inside a slot.
        /// </summary>
        private Padding _tabMargin;
        /// <summary>
        /// Set by WndProc on a print message and cleared by the next OnPaint, which then sends the
        /// selected page to the back instead of the front.
        /// </summary>
        private bool _printing;

        public CustomTabControl()
        {
            InitializeComponent();
            _tabs = new List<Control>();
            _tabPageDisplayRectangle = Rectangle.Empty;
            // -1 means no selection; OnControlAdded relies on this to select the first page added.
            _selectedIndex = -1;
            _hoverIndex = -1;
            _selectedTab = null;
            _showTabs = true;
            _tabHeight = 0;
            _tabWidth = 0;
            _tabMargin = new Padding(0, 0, 0, 0);
            _tabBarColor = Color.Black;
            // Alpha 20 of 255 makes the default selected fill a faint white wash over the bar
            // colour.
            _tabSelectedColor = Color.FromArgb(20, 255, 255, 255);
        }

        protected override void WndProc(ref Message m)
        {
            // Only the flag is set here; the message still goes to the base handler, and OnPaint
            // acts on the flag later.
            if (m.Msg == WmPrint)
            {
                lock (_paintLock)
                {
                    _printing = true;
                }
            }
            base.WndProc(ref m);
        }

        #region properties

        #region tab dimesions
        /// <summary>
        /// The height of the tabs
        /// </summary>
        public int TabHeight
        {
            get { return _tabHeight; }

            // Nothing is re-measured here; slot widths and the page area pick up a new height on
            // the next CalculateTabDimensions, Refresh or resize.
            set { _tabHeight = value; }
        }

        public int TabWidth
        {
            // Read-only; computed by CalculateTabDimensions and 0 until a page is added.
            get { return _tabWidth; }
        }
        #endregion

        #region tab visibility
        /// <summary>
        /// Get or set whether the tab bar shall be visible..
        /// </summary>
        public bool ShowTabs
        {
            get { return _showTabs; }

            set { _showTabs = value; }
        }
        #endregion

        #region images

        /// <summary>
        /// A list containing all images that can be displayed on the tabs.
        /// </summary>
        public List<Image> ImageList
        {
            get { return _images; }

            // The list itself is held, so later changes to it show up on the next measure and
            // paint.
            set { _images = value; }
        }

        #endregion

        #region displayRectangle

        public override Rectangle DisplayRectangle
        {
            // Docked pages are laid out in this rectangle, which CalculateDisplayRectangle keeps
            // below the tab strip.
            get { return _tabPageDisplayRectangle; }
        }

        #endregion

        #region selected index and tab

        /// <summary>
        /// Gets or sets the currently selected tab.
        /// </summary>
        /// <exception cref="ArgumentException">If value is negative and tab control contains tabs.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If value is negative or greater than the number of tabs.</exception>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // With no pages, negative values pass both checks and are then ignored; any value
                // of 0 or more throws below, because it is not less than a count of zero.
                if (value < 0 && Controls.Count > 0)
                    throw new ArgumentException("Tried to set selected index to negative value.");
                // Example: with 3 pages, 3 throws and 2 is accepted.
                if (value >= Controls.Count)
                    throw new ArgumentOutOfRangeException("value", "Tried to set selected index to value greater than number of tabs");

                if (Controls.Count > 0)
                {
                    _selectedIndex = value;
                    // Invalidate only queues a repaint, so ShowNextTab's z-order change and event
                    // happen first and the next paint shows the new header.
                    Invalidate();
                    if (!SlideToSelectedTab())
                        ShowNextTab();
                }
            }
        }

        /// <summary>
        /// Gets or sets the currently selected tab.
        /// </summary>
        /// <exception cref="ArgumentNullException">If value is null.</exception>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomTabPage SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                // A page not in this control gives IndexOf -1, which SelectedIndex rejects with
                // ArgumentException while any page exists.
                if (Controls.Count > 0)
                    SelectedIndex = _tabs.IndexOf(value);
            }
        }

        #endregion

        #region tab area

        /// <summary>
        /// Get or set the color of the tab bar
        /// </summary>
        public Color TabColor
        {
            get { return _tabBarColor; }

            set { _tabBarColor = value; }
        }


        /// <summary>
        /// Get or set the the tab bar border color
        /// </summary>
        public Color BorderColor
        {
            get { return _tabBorderColor; }

            set { _tabBorderColor = value; }
        }


        /// <summary>
        /// Get or set the selected tab's color
        /// </summary>
        public Color SelectedTabColor
        {
            get { return _tabSelectedColor; }

            // Used only when TabSelectedTileImage is null, filling the whole widened selected
            // header.
            set { _tabSelectedColor = value; }
        }
        #endregion

        #endregion
        
        # region assets

        #region tab area

        /// <summary>
        /// Gets/ Sets the background image for the tab control tab area ( the area 
        /// behind the tabs )
        /// </summary>
        public Image TabBackgroundImage
        {
            get { return _tabBackgroundImage; }

            // When set, it is tiled across the strip in place of TabColor.
            set { _tabBackgroundImage = value; }
        }

        #endregion

        #region selected tab

        /// <summary>
        /// Gets/Sets the left part of the image for the selected tab. It will be 
        /// drawn with its original size on the left hand side of the selected tab
        /// </summary>
        public Image TabSelectedLeftImage
        {
            get { return _tabSelectedLeft; }

            // Skipped for the header at index 0, both as a drawn cap and as a narrowing of the
            // tile area.
            set { _tabSelectedLeft = value; }
        }

        /// <summary>
        /// Gets/Sets the tileable middle part of the image for the selected tab.
        /// </summary>
        public Image TabSelectedTileImage
        {
            get { return _tabSelectedTile; }

            // When set, it is tiled between the left and right caps; when null, SelectedTabColor
            // fills the header instead.
            set { _tabSelectedTile = value; }
        }

        /// <summary>
        /// Gets/Sets the right part of the image for the selected tab. It will be 
        /// drawn with its original size on the right hand side of the selected tab
        /// </summary>
        public Image TabSelectedRightImage
        {
            get { return _tabSelectedRight; }

            // Also picked by DrawBottomEdge when the last header is selected.
            set { _tabSelectedRight = value; }
        }

        #endregion

        #region not selected tab

        /// <summary>
        /// Gets/Sets the left part of the image for a not selected tab. It will be 
        /// drawn with its original size on the left hand side of the selected tab
        /// </summary>
        public Image TabLeft
        {
            get { return _tabLeft; }

            set { _tabLeft = value; }
        }

        /// <summary>
        /// Gets/Sets the tileable middle part of the image for a not selected tab.
        /// </summary>
        public Image TabTile
        {
            get { return _tabTile; }

            // Tiled inside each unselected header between the caps; when it is null, unselected
            // headers get no fill of their own and the strip background shows through.
            set { _tabTile = value; }
        }

        /// <summary>
        /// Gets/Sets the right part of the image for a not selected tab. It will be 
        /// drawn with its original size on the right hand side of the selected tab
        /// </summary>
        public Image TabRight
        {
            get { return _tabRight; }

            // Drawn at the right edge of each unselected header; its last pixel column also fills
            // the strip beyond the final header.
            set { _tabRight = value; }
        }

        #endregion

        #region font and color


        /// <summary>
        /// Gets/Sets the tab font
        /// </summary>
        public Font TabFont
        {
            get { return _tabFont; }

            // Used both to measure headers and to draw their text, so after a change a Refresh is
            // needed to re-measure slot widths.
            set { _tabFont = value; }
        }

        /// <summary>
        /// Gets/Sets the font color for the selected tab.
        /// </summary>
        public Color TabSelectedFontColor
        {
            get { return _tabSelectedFontColor; }

            set { _tabSelectedFontColor = value; }
        }

        /// <summary>
        /// Gets/Sets the font color for the hovered tab.
        /// </summary>
        public Color TabHoverFontColor
        {
            get { return _tabHoverFontColor; }

            // Applied only to an unselected header under the mouse.
            set { _tabHoverFontColor = value; }
        }

        /// <summary>
        /// Gets/Sets the font color for the not selected tab.
        /// </summary>
        public Color TabFontColor
        {
            get { return _tabFontColor; }

            set { _tabFontColor = value; }
        }

        public Padding TabMargin
        {
            get { return _tabMargin; }

            // Hit testing and drawing use a new value at once, but the page area only after the
            // next re-measure or resize.
            set { _tabMargin = value; }
        }

        #endregion
        #endregion

        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            // Clearing the flag under the lock lets the next paint reorder pages again; the
            // selected page is then shown and the change event raised.
            lock (_paintLock)
            {
                _animating = false;
            }
            ShowNextTab();
        }

        /// <summary>
        /// Starts the Animation from the shown page to the selected one; OnAnimationCompleted then
        /// shows the page. Nothing slides without an animation, a shown page or while hidden.
        /// </summary>
        private bool SlideToSelectedTab()
        {
            Control next = _tabs[_selectedIndex];
            if (Animation == null || _selectedTab == null || _selectedTab == next || !Visible)
                return false;

            lock (_paintLock)
            {
                _animating = true;
            }
            Animation.Completed -= OnAnimationCompleted;
            Animation.Completed += OnAnimationCompleted;
            Animation.Start(this, _selectedTab, next, _tabs.IndexOf(_selectedTab) < _selectedIndex);
            return true;
        }

        private void ShowNextTab()
        {
            // Earlier pages keep their visibility; the chosen one shows because it is moved to the
            // front of the z-order, where as a filled dock it covers the rest.
            _selectedTab = _tabs[_selectedIndex] as CustomTabPage;
            if(_selectedTab != null)
            {
                _selectedTab.Visible = true;
                _selectedTab.BringToFront();
                // Raised on every call, including when the property reselects the same index.
                OnSelectedTabChanged();
            }
        }

        #region control collection

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Every added page is made visible; which one is seen is decided by z-order, not by
            // visibility.
            e.Control.Visible = true;
            // Added before the selection below so that ShowNextTab can index the new page.
            _tabs.Add(e.Control);
            CalculateTabDimensions();
            // Only the first page added, or the first after all pages were removed, is selected
            // automatically.
            if (_selectedIndex == -1)
            {
                SelectedIndex = 0;
            }

        }

        public override void Refresh()
        {
            // Re-measures first so that font or text changes are reflected in the redraw forced by
            // the base Refresh.
            CalculateTabDimensions();
            base.Refresh();
        }

        private void CalculateTabDimensions()
        {
            // Reset so the width can shrink when a wide header is removed or renamed.
            _tabWidth = 0;
            for (int i = 0; i < _tabs.Count; ++i)
            {
                CustomTabPage ctp = _tabs[i] as CustomTabPage;
                int imageIndex = ctp.ImageIndex;
                Size textSize = TextRenderer.MeasureText(_tabs[i].Text, TabFont);
                // _maxTextSize is replaced only by a size at least as large in both dimensions; it
                // sets the shared vertical text offset in DrawTabContent.
                if (textSize.Width >= _maxTextSize.Width && textSize.Height >= _maxTextSize.Height)
                {
                    _maxTextSize = textSize;
                }
                int newWidth;
                // Because of the range check, an out-of-range ImageIndex adds no icon room here.
                if (imageIndex > -1 && ImageList != null && imageIndex < ImageList.Count)
                {
                    // Example: text 60 wide with TabHeight 20 and a valid icon gives a slot width
                    // of 80.
                    newWidth = TabHeight + textSize.Width;
                }
                else
                {
                    newWidth = textSize.Width;
                }
                if (newWidth > _tabWidth)
                    _tabWidth = newWidth;
            }
            // The page area depends on the strip height, so it is recomputed together with the
            // widths.
            CalculateDisplayRectangle();
            Invalidate();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            int removedIndex = _tabs.IndexOf(e.Control);
            _tabs.Remove(e.Control);
            CalculateTabDimensions();
            // Resetting to -1 after the last removal lets the next added page be selected
            // automatically.
            if (Controls.Count <= 0)
            {
                _selectedIndex = -1;
            }
            else if (removedIndex != -1 && removedIndex < _selectedIndex)
            {
                _selectedIndex--;
            }
            else if (removedIndex != -1 && removedIndex == _selectedIndex)
            {
                SelectedIndex = Math.Min(_selectedIndex, _tabs.Count - 1);
            }
        }

        #endregion

        #region mouse events

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int hitIndex = TabHitTest(e.X, e.Y);
            // The call is ignored when the click is outside the strip or past the last header
            // (-1), or when it hits the selected header, so no repeat SelectedTabChanged is
            // raised.
            if (hitIndex != -1 && hitIndex != _selectedIndex)
            {
                SelectedIndex = hitIndex;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int hoverIndex = TabHitTest(e.X, e.Y);
            if (hoverIndex == SelectedIndex)
                hoverIndex = -1;
            // Hover over the selected header is not recorded, and a repaint happens only when the
            // hovered header changes.
            if (hoverIndex != _hoverIndex)
            {
                _hoverIndex = hoverIndex;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears hover so that the last hovered header goes back to TabFontColor.
            if (_hoverIndex != -1)
            {
                _hoverIndex = -1;
                Invalidate();
            }
        }

        private int TabHitTest(int x, int y)
        {
            // The slot-width check keeps the division below from dividing by zero before anything
            // is measured; y must lie between the vertical margin total and the strip bottom.
            if (_tabWidth + _tabMargin.Horizontal > 0 && y >= _tabMargin.Vertical && y <= _tabHeight + _tabMargin.Vertical)
            {
                // Example: _tabWidth 80 and horizontal margin 10 give 90-pixel slots; x = 200
                // gives index 2, which is kept only if at least three pages exist.
                int currentIndex = x / (_tabWidth + _tabMargin.Horizontal);
                if (currentIndex < _tabs.Count)
                {
                    return currentIndex;
                }
            }
            return -1;
        }

        #endregion

        /// <summary>
        /// Swaps in the collection below, so only CustomTabPage children can be added.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new ControlCollection(this);
        }

        /// <summary>
        /// Requires a CustomTabControl owner and accepts only CustomTabPage children; anything else
        /// throws before the base collection is changed.
        /// </summary>
        public class ControlCollection : Control.ControlCollection
        {
            private readonly CustomTabControl _owner;

            public ControlCollection(Control owner)
                : base(owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                _owner = owner as CustomTabControl;

                if (_owner == null)
                    throw new ArgumentException("Tried to set non-CustomTabControl as owner.", "owner");
            }

            public override void Add(Control value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                var newTabPage = value as CustomTabPage;
                if (newTabPage == null)
                    throw new ArgumentException("Tried to set non-CustomTabPage as child control", "value");

                base.Add(value);
            }
        }

        #region drawing

        #region tab background
        private void DrawTabBackground(Graphics graphics)
        {
            Brush b;
            if (TabBackgroundImage != null)
            {
                b = new TextureBrush(TabBackgroundImage);
            }
            else
            {
                b = new SolidBrush(TabColor);
            }

            // Covers the full control width and the strip height, _tabHeight plus vertical
            // margins; the brush is disposed after this single fill.
            var backRegion = new Rectangle(0, 0, Width, _tabHeight + _tabMargin.Vertical);
            graphics.FillRectangle(b, backRegion);
            b.Dispose();
        }
        #endregion 

        private void DrawTabContent(Graphics graphics, int index, Color color)
        {
            // An ImageIndex inside _images draws that icon; any other value draws text only.
            var ctp = _tabs[index] as CustomTabPage;
            int imageIndex = ctp.ImageIndex;
            //if text and image
            if (imageIndex > -1 && _images != null && imageIndex < _images.Count)
            {
                // The icon is a square of side _tabHeight at the slot's left margin, and the text
                // starts right after it.
                graphics.DrawImage(_images[imageIndex], index * (_tabWidth + _tabMargin.Horizontal) + _tabMargin.Left, _tabMargin.Top, _tabHeight, _tabHeight);
                using (Brush b = new SolidBrush(color))
                {
                    // The vertical offset centres the tallest measured text in the strip:
                    // _tabHeight 30 and text height 18 give 6 plus the top margin.
                    graphics.DrawString(_tabs[index].Text, TabFont ?? Font, b,
                        index * (_tabWidth + _tabMargin.Horizontal) + _tabMargin.Left + _tabHeight,
                        (_tabHeight - _maxTextSize.Height) / 2 + _tabMargin.Top);
                }
            }
            else
            {
                using (Brush b = new SolidBrush(color))
                {
                    var textSize = TextRenderer.MeasureText(_tabs[index].Text, TabFont);

                    // Without an icon, text is centred in the full slot including margins: index
                    // 1, _tabWidth 80, horizontal margin 10 and text width 40 give 90 + 45 - 20 =
                    // 115.
                    var tabCenter = (_tabWidth + _tabMargin.Horizontal) / 2;
                    var tabStart = index * (_tabWidth + _tabMargin.Horizontal);
                    var textCenter = textSize.Width / 2;
                    var x = tabStart + tabCenter - textCenter;

                    graphics.DrawString(_tabs[index].Text, TabFont ?? Font, b, x,
                        (_tabHeight - _maxTextSize.Height) / 2 + _tabMargin.Top);
                }
            }
        }

        private void DrawSelectedTab(Graphics graphics, Rectangle region, int index)
        {
            // The first header gets no left cap, and its tile area is not narrowed for one.
            bool firstTab = index == 0;
            //Background
            if (TabSelectedTileImage != null)
            {
                // Narrowing this copy for the caps leaves region intact for placing the caps
                // below.
                var backgroundRegion = new Rectangle(region.X, region.Y, region.Width, region.Height);
                if (TabSelectedLeftImage != null && !firstTab)
                {
                    backgroundRegion.X += TabSelectedLeftImage.Width;
                    backgroundRegion.Width -= TabSelectedLeftImage.Width;
                }
                if (TabSelectedRightImage != null)
                {
                    backgroundRegion.Width -= TabSelectedRightImage.Width;
                }
                // A TextureBrush tiles from the Graphics origin, so the pattern lines up across
                // the strip rather than restarting per header.
                using (Brush b = new TextureBrush(TabSelectedTileImage))
                {
                    graphics.FillRectangle(b, backgroundRegion);
                }
            }
            else
            {
                using (Brush b = new SolidBrush(_tabSelectedColor))
                {
                    graphics.FillRectangle(b, region);
                }
            }

            //left
            if (TabSelectedLeftImage != null && !firstTab)
            {
                var sourceRegion = new Rectangle(region.X, region.Y, TabSelectedLeftImage.Width, region.Height);
                graphics.DrawImage(TabSelectedLeftImage, sourceRegion);
            }
            //right
            if (TabSelectedRightImage != null)
            {
                // The right cap sits flush with the region's right edge at its own width and is
                // stretched to the region's height.
                var sourceRegion = new Rectangle(region.X + region.Width - TabSelectedRightImage.Width, region.Y,
                    TabSelectedRightImage.Width, region.Height);
                graphics.DrawImage(TabSelectedRightImage, sourceRegion);
            }

            DrawTabContent(graphics, index, TabSelectedFontColor);
        }

        /// <summary>
        /// Unselected headers are drawn first and the selected one last, so its widened area
        /// overlaps the header to its left.
        /// </summary>
        private void DrawTabs(Graphics graphics)
        {
            int numTabs = _tabs.Count;
            Rectangle selected = Rectangle.Empty;
            int totalTabWidth = 0;

            //Tabs first
            for (int i = 0; i < numTabs; ++i)
            {
                // Each slot is _tabWidth plus horizontal margins wide and spans the whole strip
                // height; slots sit side by side from x = 0.
                Rectangle region = new Rectangle(i * (_tabWidth + _tabMargin.Horizontal), 0, _tabWidth + _tabMargin.Horizontal, _tabHeight + _tabMargin.Vertical);
                totalTabWidth += region.Width;

                // The selected slot is only recorded here and drawn after the loop.
                if (i == _selectedIndex)
                {
                    selected = region;
                }
                else
                {
                    //Background
                    if (TabTile != null)
                    {
                        var tileRegion = new Rectangle(region.X, region.Y, region.Width, region.Height);
                        if (TabLeft != null)
                        {
                            tileRegion.X += TabLeft.Width;
                            tileRegion.Width -= TabLeft.Width;
                        }
                        if (TabRight != null)
                        {
                            tileRegion.Width -= TabRight.Width;
                        }
                        using (Brush b = new TextureBrush(TabTile))
                        {
                            graphics.FillRectangle(b, tileRegion);
                        }

                    }

                    if (TabLeft != null)
                    {
                        var leftRegion = new Rectangle(region.X, region.Y, TabLeft.Width, region.Height);
                        graphics.DrawImage(TabLeft, leftRegion);
                    }

                    if (TabRight != null)
                    {
                        var imageRegion = new Rectangle(region.X + region.Width - TabRight.Width, region.Y, TabRight.Width, region.Height);
                        graphics.DrawImage(TabRight, imageRegion);
                    }

                    if (i != _hoverIndex)
                    {
                        DrawTabContent(graphics, i, TabFontColor);
                    }
                    else
                    {
                        DrawTabContent(graphics, i, TabHoverFontColor);
                    }
                }
            }

            // Stays Empty when nothing is selected, as with _selectedIndex -1.
            if (selected != Rectangle.Empty)
            {
                // Widened 5 pixels to the left so the selected header reaches over its neighbour's
                // edge; its text still uses the unwidened slot position.
                var adjustedRegion = new Rectangle(selected.X - 5, selected.Y, selected.Width + 5, selected.Height);
                DrawSelectedTab(graphics, adjustedRegion, SelectedIndex);
            }
            DrawBottomEdge(graphics, totalTabWidth);
        }

        //last tab: draw just part of the right hand side image
        private void DrawBottomEdge(Graphics graphics, int totalTabWidth)
        {
            // Both right caps are needed, since either one may be chosen depending on whether the
            // last header is selected.
            if (_tabRight != null && _tabSelectedRight != null)
            {
                Image imageToUse = _tabRight;
                if (_tabs.Count - 1 == _selectedIndex)
                {
                    imageToUse = _tabSelectedRight;
                }

                // The brush uses only the rightmost pixel column of the cap, tiled sideways, so
                // the last header's edge continues to the control's right side.
                using (Brush b = new TextureBrush(imageToUse, new Rectangle(imageToUse.Width - 1, 0, 1, imageToUse.Height)))
                {
                    var top = _tabHeight + _tabMargin.Vertical;
                    var width = ClientRectangle.Width - totalTabWidth;
                    // Bottom-aligned with the strip: a 40-pixel strip and a 40-pixel image start
                    // at y = 0, and a shorter image starts lower.
                    var backRegion = new Rectangle(totalTabWidth, top - imageToUse.Height, width, imageToUse.Height);
                    graphics.FillRectangle(b, backRegion);
                }
            }
        }
        #endregion
        
        #region drawing routines
        protected override void OnPaint(PaintEventArgs pe)
        {
            // In the designer nothing is painted.
            if (DesignMode)
                return;

            Graphics g;
            lock (_paintLock)
            {
                // Z-order is changed only when no animation runs and a page is selected; after a
                // print message the page is sent back once and the flag cleared, otherwise it is
                // brought forward on every paint.
                if (!_animating && _selectedTab != null)
                {
                    if (_printing)
                    {
                        _selectedTab.SendToBack();
                        _printing = false;
                    }
                    else
                    {
                        _selectedTab.BringToFront();
                    }
                }
                g = pe.Graphics;
                if (ShowTabs)
                {
                    DrawTabBackground(g);
                    DrawTabs(g);
                }
            }
        }
        #endregion

        #region visibility

        protected override void OnSizeChanged(EventArgs e)
        {
            // Recomputed before the base handler runs layout, so docked pages fill the new
            // DisplayRectangle.
            CalculateDisplayRectangle();
            base.OnSizeChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // When shown, only the selected page stays visible and is brought to the front; a page
            // hidden here becomes visible again when ShowNextTab selects it.
            InvokeHandler(() =>
            {
                if (Visible)
                {
                    for (int i = 0; i < _tabs.Count; ++i)
                    {
                        bool visible = (i == _selectedIndex);
                        _tabs[i].Visible = visible;
                        if (visible)
                            _tabs[i].BringToFront();
                    }
                }
            });
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Example: Height 300, _tabHeight 30 and vertical margin 10 give a page area from y = 40
        /// with height 260; with tabs hidden, pages take the whole control.
        /// </summary>
        private void CalculateDisplayRectangle()
        {
            _tabPageDisplayRectangle.X = 0;
            _tabPageDisplayRectangle.Width = Width;
            if (ShowTabs)
            {
                _tabPageDisplayRectangle.Y = _tabHeight + _tabMargin.Vertical;
                _tabPageDisplayRectangle.Height = Height - _tabPageDisplayRectangle.Y;
            }
            else
            {
                _tabPageDisplayRectangle.Y = 0;
                _tabPageDisplayRectangle.Height = Height;
            }
        }

        #endregion

        #region update 
        public event EventHandler SelectedTabChanged;

        private void OnSelectedTabChanged()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call can't cause a null reference.
            EventHandler eh = SelectedTabChanged;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }
        #endregion

        #region private fields

        /// <summary>
        /// -1 when there are no pages.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// -1 when no unselected header is under the mouse.
        /// </summary>
        private int _hoverIndex;
        private CustomTabPage _selectedTab;
        private bool _showTabs;
        private Color _tabBarColor;
        private Color _tabBorderColor;
        private Color _tabSelectedColor;
        private Color _tabSelectedFontColor;
        private Color _tabHoverFontColor;
        private Color _tabFontColor;
        /// <summary>
        /// Returned by DisplayRectangle and rewritten by CalculateDisplayRectangle.
        /// </summary>
        private Rectangle _tabPageDisplayRectangle;
        /// <summary>
        /// Largest text size met while measuring, used to place header text vertically.
        /// </summary>
        private Size _maxTextSize;

        #endregion

        #region asset fields

        #region tab area

        private Font _tabFont;

        private Image _tabBackgroundImage;

        #endregion

        #region selected tab

        private Image _tabSelectedLeft;

        private Image _tabSelectedTile;

        private Image _tabSelectedRight;

        #endregion

        #region not selected tab

        private Image _tabLeft;

        private Image _tabTile;

        private Image _tabRight;

        #endregion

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
