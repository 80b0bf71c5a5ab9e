/*
 * Draws a themed drop-down picker. The control keeps its own item list and selected index, and
 * shows the selected item's text in a label. When the pointer enters, it swaps the background, the
 * arrow image and the text colour. A left click opens the nested ChoiceForm, a borderless list
 * placed just below the control. Picking an entry there calls ChangeSelectedValue, which updates
 * the index and raises SelectionChanged. Item changes are made under a lock on _items and end in
 * Invalidate, because the label text is only refreshed in OnPaint.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using Torrora.UI.Components.Properties;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class CustomComboBox : CustomControl
    {
        #region Data Members

        private readonly Image DefaultHoverDropDownImage = Properties.Resources.downarrow;
        private readonly Image DefaultHoverImage = MediaSync.Theme.Resources.bluegloss;
        private readonly Color DefaultHoverTextColor = Color.Black;
        private readonly Image DefaultNormalDropDownImage = Properties.Resources.downarrow;
        private readonly Image DefaultNormalImage = MediaSync.Theme.Resources.whitegloss;
        private readonly Color DefaultNormalTextColor = Color.Black;
        public readonly Image WhiteDropDownImage = Properties.Resources.downarrow_white;
        
        /// <summary>
        /// Holds the items in insertion order. It is also the lock object for every read or write
        /// of the list and of _selectedIndex.
        /// </summary>
        private readonly ArrayList _items;
        /// <summary>
        /// Set while a popup is open, and until the release of a press on this control that closed
        /// it. It is cleared by RevertToNormalState, by ChangeSelectedValue and by a second pass
        /// through ShowOptions.
        /// </summary>
        private bool _expanded;
        private Image _normalBackgroundImage;
        private Image _normaldropDownImage;
        
        private Color _normalTextColor;
        /// <summary>
        /// -1 means nothing is selected; otherwise it is an index into _items.
        /// </summary>
        private int _selectedIndex;
        private bool _sorted;

        private IContainer components;
        private TableLayoutPanel _tblOuter;
        private PictureBox _icon;
        private Label _txtSelection;

        #endregion

        public CustomComboBox()
        {
            // Runs before SubscribeToEvents, so the table, icon and label already exist when the
            // handlers are attached to them.
            InitializeComponent();

            _items = new ArrayList();

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);

            _selectedIndex = -1;
            _expanded = false;

            // Only the normal images and colour are applied at once by their setters; the hover
            // values are stored and used only by HandleMouseEnter.
            NormalBackgroundImage = DefaultNormalImage;
            HoverBackgroundImage = DefaultHoverImage;
            NormalDropDownImage = DefaultNormalDropDownImage;
            HoverDropDownImage = DefaultHoverDropDownImage;
            NormalTextColor = DefaultNormalTextColor;
            HoverTextColor = DefaultHoverTextColor;
            
            SubscribeToEvents();
        }

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image NormalBackgroundImage
        {
            set
            {
                // Keeps the image so RevertToNormalState can restore it, then shows it straight
                // away as the current background.
                _normalBackgroundImage = value;

                InvokeHandler(delegate
                {
                    BackgroundImage = _normalBackgroundImage;
                });
            }
            get { return _normalBackgroundImage; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image HoverBackgroundImage { set; get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image NormalDropDownImage
        {
            set
            {
                _normaldropDownImage = value;

                InvokeHandler(delegate
                {
                    _icon.Image = _normaldropDownImage;
                });
            }
            get { return _normaldropDownImage; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image HoverDropDownImage { set; get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color HoverTextColor { set; get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color NormalTextColor
        {
            get
            {
                return _normalTextColor;
            }
            set
            {
                _normalTextColor = value;

                InvokeHandler(delegate
                {
                    _txtSelection.ForeColor = _normalTextColor;
                });
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Sorted
        {
            get
            {
                return _sorted;
            }
            set
            {
                _sorted = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            // Read-only here, and derived from Enabled on every read, so any value assigned
            // through the base class is never returned.
            get { return Enabled ? Colors.ButtonTextColor : Colors.DisabledTextColor; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            set
            {
                // Invalidate follows so a swap between normal and hover images repaints at once.
                base.BackgroundImage = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                // Always reports Stretch, whatever was assigned to the base property.
                return ImageLayout.Stretch;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICollection Items
        {
            get
            {
                // Returns a new ArrayList each time, so callers and ChoiceForm work on a snapshot
                // that later AddItem or RemoveItem calls do not change.
                return new ArrayList(_items);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object this[int index]
        {
            get
            {
                // An index out of range gives null rather than an exception, so a stored null item
                // and a bad index look the same to the caller.
                if (index >= 0 && index < _items.Count)
                {
                    return _items[index];
                }
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
        {
            get
            {
                // Guards against an index left stale by list changes; with nothing selected the
                // result is null.
                if (_selectedIndex < 0 || _selectedIndex >= _items.Count)
                {
                    return null;
                }
                return _items[_selectedIndex];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Values outside 0..Count-1, including -1, are ignored silently, and setting the
                // index raises no SelectionChanged.
                if (value >= 0 && value < _items.Count)
                {
                    _selectedIndex = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Events

        public event SelectionChanged SelectionChanged;

        #endregion

        #region Public

        public void AddItem(object item)
        {
            lock (_items)
            {
                _items.Add(item);
                // The first item added becomes the selection automatically; later additions leave
                // the selection alone.
                if (_items.Count == 1)
                {
                    _selectedIndex = 0;
                }
                Invalidate();
            }
        }

        public void RemoveItem(object item)
        {
            lock (_items)
            {
                // ArrayList.Remove drops only the first equal item. If the item is absent, nothing
                // is removed.
                _items.Remove(item);
                // Clamps a selection that now points past the end. With 3 items and index 2,
                // removing any one leaves Count 2, so the index becomes 1. If the list becomes
                // empty, the index becomes Count - 1, which is -1. Removing an item before the
                // selection keeps the same index, so the next item is shown.
                if (_selectedIndex >= 0 && _selectedIndex >= _items.Count)
                {
                    _selectedIndex = _items.Count - 1;
                }
                Invalidate();
            }
        }

        public void Clear()
        {
            lock (_items)
            {
                _items.Clear();
                _selectedIndex = -1;
                Invalidate();
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (_items)
            {
                // The label text is set here at paint time from the current index, which is why
                // every list change ends in Invalidate.
                _txtSelection.Text = _selectedIndex != -1 ? _items[_selectedIndex].ToString() : string.Empty;
            }
            base.OnPaint(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Capture is set on hover, so moves keep arriving after the pointer leaves the
            // control. This check is what brings back the normal look.
            if (!ClientRectangle.Contains(e.Location))
            {
                RevertToNormalState();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only the left button opens or toggles the popup, and only on release.
                ShowOptions();
            }
            base.OnMouseUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Protected
        
        /// <summary>
        /// This handler is attached to the control and to every child, so entering the label or the
        /// icon counts as entering the combo box.
        /// </summary>
        protected void HandleMouseEnter(object sender, EventArgs e)
        {
            // Comparing against the hover image skips the swap when it is already shown. Note that
            // this also skips the swap if the normal and hover images are the same object.
            if (BackgroundImage != HoverBackgroundImage)
            {
                BackgroundImage = HoverBackgroundImage;
                _icon.Image = HoverDropDownImage;
                _txtSelection.ForeColor = HoverTextColor;
                // Capture routes later mouse moves here even outside the bounds, so OnMouseMove
                // can detect the exit.
                Capture = true;
            }
        }

        #endregion

        #region Private

        private void RevertToNormalState()
        {
            // Restores all three normal values and releases capture. It also clears _expanded,
            // because it runs as well when the popup loses focus.
            BackgroundImage = NormalBackgroundImage;
            _icon.Image = NormalDropDownImage;
            _txtSelection.ForeColor = NormalTextColor;
            Capture = false;
            _expanded = false;
        }
        
        private void SubscribeToEvents()
        {
            // Walks the control tree with an explicit stack, so nested children at any depth get
            // the handler and double buffering. Controls added after construction are not reached.
            var stack = new Stack<Control>();

            stack.Push(this);
            
            while (stack.Count > 0)
            {
                var control = stack.Pop();
                control.MouseEnter += HandleMouseEnter;
                SetDoubleBuffered(control);

                foreach (Control subControl in control.Controls)
                {
                    stack.Push(subControl);    
                }
            }
        }
        
        private void ChangeSelectedValue(object selectedValue)
        {
            lock (_items)
            {
                _expanded = false;
                // IndexOf finds the first equal item, so with duplicate items the earlier one is
                // selected.
                var newIndex = _items.IndexOf(selectedValue);

                // The event fires only when the old index was valid and the new one differs.
                // Re-picking the current item, or picking when nothing was selected, leaves
                // everything unchanged.
                if (_selectedIndex >= 0 && _selectedIndex < _items.Count && _selectedIndex != newIndex)
                {
                    _selectedIndex = newIndex;

                    // notify event subscribers
                    var delegates = SelectionChanged;
                    if (delegates != null)
                    {
                        // The handlers run at once on the calling thread, the UI thread for a
                        // pick in the popup.
                        delegates(this, SelectedValue);
                    }
                }
            }
        }

        private void SetDoubleBuffered(Control control)
        {
            // DoubleBuffered is a non-public Control property, so it is reached by reflection. If
            // it is not found, the control is left as it was.
            var doubleBufferPropertyInfo = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField);

            if (doubleBufferPropertyInfo != null)
            {
                doubleBufferPropertyInfo.SetValue(control, true, null);
            }
        }
        
        private void ShowOptions()
        {
            // When the flag says a popup is open, this click only clears the flag and opens
            // nothing.
            if(_expanded)
            {
                _expanded = false;
            }
            else
            {
                var choiceForm = new ChoiceForm(this);
                // When the popup loses focus, the hover look is reset. _expanded stays set only
                // while the pointer is on this control, as when a press on it took the focus, so
                // that press's release closes the popup instead of opening a new one.
                choiceForm.Deactivate += delegate
                {
                    RevertToNormalState();
                    _expanded = ClientRectangle.Contains(PointToClient(MousePosition));
                };
                choiceForm.Show(this);
                _expanded = true;
            }
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CustomComboBox));
            _tblOuter = new TableLayoutPanel();
            _icon = new PictureBox();
            _txtSelection = new Label();
            _tblOuter.SuspendLayout();
            ((ISupportInitialize)(_icon)).BeginInit();
            SuspendLayout();
            // 
            // _tblOuter
            // 
            _tblOuter.AutoSize = true;
            _tblOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblOuter.BackColor = Color.Transparent;
            _tblOuter.ColumnCount = 2;
            _tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblOuter.ColumnStyles.Add(new ColumnStyle());
            _tblOuter.Controls.Add(_icon, 1, 0);
            _tblOuter.Controls.Add(_txtSelection, 0, 0);
            _tblOuter.Dock = DockStyle.Fill;
            _tblOuter.Location = new Point(0, 0);
            _tblOuter.Name = "_tblOuter";
            _tblOuter.RowCount = 1;
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblOuter.Size = new Size(187, 22);
            _tblOuter.TabIndex = 0;
            // 
            // _icon
            // 
            _icon.Anchor = AnchorStyles.Right;
            _icon.Image = Properties.Resources.downarrow;
            _icon.Location = new Point(165, 3);
            _icon.Margin = new Padding(6, 3, 6, 3);
            _icon.Name = "_icon";
            _icon.Size = new Size(16, 16);
            _icon.SizeMode = PictureBoxSizeMode.AutoSize;
            _icon.TabIndex = 0;
            _icon.TabStop = false;
            // 
            // _txtSelection
            // 
            _txtSelection.Anchor = AnchorStyles.Left;
            _txtSelection.AutoEllipsis = true;
            _txtSelection.AutoSize = true;
            _txtSelection.Location = new Point(6, 3);
            _txtSelection.Margin = new Padding(6, 0, 6, 0);
            _txtSelection.Name = "_txtSelection";
            _txtSelection.Size = new Size(147, 16);
            _txtSelection.TabIndex = 1;
            _txtSelection.Text = "Your choice goes here...";
            _txtSelection.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // CustomComboBox
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            BackgroundImageLayout = ImageLayout.Stretch;
            Controls.Add(_tblOuter);
            DoubleBuffered = true;
            Name = "CustomComboBox";
            Size = new Size(187, 22);
            _tblOuter.ResumeLayout(false);
            _tblOuter.PerformLayout();
            ((ISupportInitialize)(_icon)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// A borderless, taskbar-less popup holding a ListBox. It reads items and the selection
        /// from the parent combo box and writes the choice back through ChangeSelectedValue.
        /// </summary>
        class ChoiceForm : Form
        {
            private readonly ListBox _list;
            private readonly CustomComboBox _parent;

            public ChoiceForm(CustomComboBox parent)
            {
                _parent = parent;
                _list = new ListBox();

                base.BackColor = Color.White;
                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;

                CalculatePosition();
                InitializeListBox();
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                // Losing activation, for example from a click elsewhere, closes the popup without
                // changing the selection.
                Close();
            }
            
            private void CalculatePosition()
            {
                var point = _parent.PointToScreen(new Point(0, 0));
                // Caps the height at five font heights. For example, with Font.Height 13,
                // GetHeight 12.8 and 3 items: 12.8 is truncated to 12 before multiplying, giving
                // min(65, 36) = 36 pixels. With no items the height is 0.
                var maxHeight = Font.Height * 5;
                var height = Math.Min(maxHeight, (int)Font.GetHeight() * _parent.Items.Count);
                
                // Places the popup directly under the control, left-aligned and the same width, in
                // screen coordinates.
                Top = point.Y + _parent.Height;
                Left = point.X;
                Height = height;
                Width = _parent.Width;
            }
            
            private void InitializeListBox()
            {
                _list.Dock = DockStyle.Fill;
                _list.BorderStyle = BorderStyle.None;
                // Without integral height, the list fills the exact form height computed above
                // instead of snapping to whole rows.
                _list.IntegralHeight = false;

                foreach (var elem in _parent.Items)
                {
                    _list.Items.Add(elem);
                }
                // Sorting is set after the items are added, so the list may reorder them. The
                // selection is therefore looked up by value in the list, not by the parent's
                // index.
                _list.Sorted = _parent._sorted;

                if (_parent.SelectedValue != null)
                {
                    _list.SelectedIndex = _list.Items.IndexOf(_parent.SelectedValue);
                }

                Controls.Add(_list);

                // attach event handlers
                _list.KeyUp += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        SelectItemAndClose();
                    }
                };
                
                _list.MouseClick += delegate(object sender, MouseEventArgs e)
                {
                    SelectItemAndClose();
                };
            }
            
            private void SelectItemAndClose()
            {
                // The chosen item is passed by value, and the parent finds its own index for it.
                // Close comes after, and Invalidate last, so the parent repaints with the new
                // label text.
                _parent.ChangeSelectedValue(_list.Items[_list.SelectedIndex]);
                Close();
                _parent.Invalidate();
            }
        }

        #endregion
    }
}
