/*
 * Exercises the custom WinForms controls by building each one, driving it directly or on a shown
 * host form, and checking its state or the pixels it draws. Pump runs the message loop in 10 ms
 * steps until a condition holds or the step limit runs out, so tests that depend on timers,
 * animations or handle creation call it before asserting. Host puts a control on a 400 by 300 form
 * at a chosen screen position and waits for its handle. Call reaches protected or private methods
 * by reflection, Item builds a one-colour storage item and Argb reads a pixel as a comparable
 * integer. The last test queries the X server directly to read a form's window-manager hints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.Components.Animation;
using Torrora.UI.Components.ImageDecoration;
using Xunit;

namespace Tests.Controls
{
    public class ControlsTests
    {
        /// <summary>
        /// Runs at most 500 rounds of DoEvents plus a 10 ms sleep, so it gives up after roughly
        /// five seconds without failing; the assertion that follows each call reports whether the
        /// condition was reached. DoEvents lets queued messages and WinForms timer ticks run on
        /// this thread.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The form is placed manually so a test knows where the control lies on screen. Callers
        /// dispose the returned form with using, and disposing a form also disposes the controls it
        /// holds.
        /// </summary>
        private static Form Host(Control control, int x = 0, int y = 0)
        {
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(x, y), Size = new Size(400, 300) };
            form.Controls.Add(control);
            form.Show();
            Pump(() => form.IsHandleCreated);
            return form;
        }

        /// <summary>
        /// The method is looked up on the given type, not on the target's runtime type, so
        /// typeof(Control) reaches the protected OnClick even on a subclass, and Invoke still
        /// dispatches to any override. An unknown name makes GetMethod return null and the call
        /// throw NullReferenceException; exceptions thrown inside the method arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static void Call(object target, Type type, string method, params object[] args)
        {
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Both gradient colours are the same, so the item paints as one flat colour and a single
        /// sampled pixel can be compared with it.
        /// </summary>
        private static StorageProgressItem Item(double value, Color color)
        {
            return new StorageProgressItem { Value = value, ItemGradientStartColor = color, ItemGradientEndColor = color };
        }

        /// <summary>
        /// ToArgb is compared because Color equality also looks at whether a colour is named, so
        /// Color.Red and the same colour read back from a bitmap are not Equal, while their ARGB
        /// integers are.
        /// </summary>
        private static int Argb(Bitmap bitmap, int x, int y)
        {
            return bitmap.GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void ButtonShortensTextThatDoesNotFitAndRestoresIt()
        {
            // At a fixed 70 pixel width with AutoEllipsis on, Text reads back shortened and ending
            // in three dots, and what stays before the dots must be a prefix of the full text.
            // Widening to 800 must give back the full text, which requires the control to keep the
            // full text apart from the value Text returns.
            var button = new CustomButton { AutoSize = false, Size = new Size(70, 23), AutoEllipsis = true };
            button.Text = "Synchronize all of the music now";
            Assert.EndsWith("...", button.Text);
            Assert.StartsWith(button.Text.Substring(0, button.Text.Length - 3), "Synchronize all of the music now");
            button.Width = 800;
            Assert.Equal("Synchronize all of the music now", button.Text);

            // An optional image that does not fit is hidden, and shown again once it fits.
            var image = new Bitmap(16, 16);
            // A height of 10 is less than the 16 pixel image, so assigning OptionalImage leaves
            // the base Image unset; raising the height to 40 must put the same image object back.
            // The cast to ButtonBase reads the base Image property.
            button.Height = 10;
            button.OptionalImage = image;
            Assert.Null(((ButtonBase)button).Image);
            button.Height = 40;
            Assert.Same(image, ((ButtonBase)button).Image);
        }

        [Fact]
        public void ButtonGroupMakesTheClickedButtonActive()
        {
            // The handler is raised.Add, so the event passes the group itself as its only
            // argument. Clicking the already active button a second time must raise nothing, which
            // Assert.Single checks.
            var group = new ButtonGroup();
            var first = new CustomButton();
            var second = new CustomButton();
            group.Add(first);
            group.Add(second);
            var raised = new List<ButtonGroup>();
            group.ActiveIndexChanged += raised.Add;

            // OnClick is protected on Control, so it is invoked through Call.
            Call(second, typeof(Control), "OnClick", EventArgs.Empty);
            Call(second, typeof(Control), "OnClick", EventArgs.Empty);

            Assert.Same(second, group.ActiveButton);
            Assert.Equal(1, group.ActiveIndex);
            Assert.Single(raised);
        }

        /// <summary>
        /// Exposes the protected enter and move handlers so the hover test can feed a pointer entry
        /// and moves at chosen client coordinates without a real pointer.
        /// </summary>
        private class ProbeComboBox : CustomComboBox
        {
            public void Enter() { HandleMouseEnter(this, EventArgs.Empty); }
            public void MoveTo(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
        }

        [Fact]
        public void ComboBoxRaisesSelectionChangedForANewItemOnly()
        {
            var combo = new CustomComboBox();
            combo.AddItem("one");
            combo.AddItem("two");
            var values = new List<object>();
            var threads = new List<int>();
            // Each raised value is recorded with the managed thread it arrived on, so the
            // assertions below can check both how many times the event fired and where.
            combo.SelectionChanged += (box, value) => { values.Add(value); threads.Add(Thread.CurrentThread.ManagedThreadId); };

            // ChangeSelectedValue is not public, hence reflection. The second call repeats the
            // value already selected and must not raise the event again.
            Call(combo, typeof(CustomComboBox), "ChangeSelectedValue", "two");
            Call(combo, typeof(CustomComboBox), "ChangeSelectedValue", "two");

            // The handlers have run, on the picking thread, before the pick returns.
            Assert.Equal(new object[] { "two" }, values);
            Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads);
            // Index 1 follows from the add order: "one" at 0, "two" at 1.
            Assert.Equal(1, combo.SelectedIndex);
            Assert.Equal("two", combo.SelectedValue);
        }

        [Fact]
        public void ComboBoxKeepsItsHoverLookUntilThePointerLeaves()
        {
            // The combo sits at (150, 100) on a form placed at (100, 90). Client point (5, 5) is
            // inside it, and Width + 5 is five pixels past its right edge, so the second move must
            // count as the pointer leaving and restore the normal image.
            var combo = new ProbeComboBox { Location = new Point(150, 100) };
            using (Host(combo, 100, 90))
            {
                combo.Enter();
                combo.MoveTo(5, 5);
                Assert.Same(combo.HoverBackgroundImage, combo.BackgroundImage);
                combo.MoveTo(combo.Width + 5, 5);
                Assert.Same(combo.NormalBackgroundImage, combo.BackgroundImage);
            }
        }

        [Fact]
        public void TabControlSlidesToTheSelectedPageThenRaisesTheChange()
        {
            // TabHeight 24 reserves the tab strip above the pages, which is why the selected page
            // later sits at Top 24 and exactly fills DisplayRectangle.
            var tabs = new CustomTabControl { Dock = DockStyle.Fill, TabHeight = 24, TabFont = SystemFonts.DefaultFont };
            var first = new CustomTabPage { Text = "Music" };
            var second = new CustomTabPage { Text = "Pictures" };
            tabs.Controls.Add(first);
            tabs.Controls.Add(second);
            // A 33 ms timer over a 250 ms duration gives about 250 / 33 ≈ 8 ticks, well inside
            // Pump's limit.
            tabs.Animation = new HorizontalSlideAnimation(new System.Windows.Forms.Timer { Interval = 33 }) { Duration = 250 };
            using (Host(tabs))
            {
                int changed = 0;
                tabs.SelectedTabChanged += (s, e) => changed++;
                // Setting SelectedIndex only starts the slide: no change is raised yet,
                // SelectedTab is still the first page, and the second page is placed to the right
                // (Left > 0), ready to slide in.
                tabs.SelectedIndex = 1;

                Assert.Equal(0, changed);
                Assert.Same(first, tabs.SelectedTab);
                Assert.True(second.Left > 0);
                // Waits for a frame partway through the slide: the first page has moved off to the
                // left while the second is partly inside the control.
                Pump(() => first.Left < 0 && second.Left > 0 && second.Left < tabs.Width);
                Assert.True(first.Left < 0);

                // The change is raised only once the slide has finished, after which the new page
                // has been snapped to the display rectangle.
                Pump(() => changed > 0);
                Assert.Equal(1, changed);
                Assert.Same(second, tabs.SelectedTab);
                Assert.Equal(tabs.DisplayRectangle, second.Bounds);
                Assert.Equal(24, second.Top);

                // Removing the selected page moves SelectedIndex back to 0 at once, while
                // SelectedTab is checked only after pumping messages.
                tabs.Controls.Remove(second);
                Assert.Equal(0, tabs.SelectedIndex);
                Pump(() => tabs.SelectedTab == first);
                Assert.Same(first, tabs.SelectedTab);
            }
        }

        [Fact]
        public void ProgressIndicatorPaintsTheLogoInTheStaticColourWhenStopped()
        {
            // Starting and then stopping leaves the indicator stopped, and in that state the logo
            // is drawn in StaticColor over the white background.
            var indicator = new CustomProgressIndicator { Size = new Size(64, 64), BackColor = Color.White, StaticColor = Color.Red };
            indicator.StartAnimation();
            indicator.StopAnimation();
            using (var bitmap = new Bitmap(64, 64))
            {
                // DrawToBitmap renders the control without showing it. The sample (16, 8) lies
                // inside the first glyph's box, which spans x 8 to 24 and y 0 to 16.
                indicator.DrawToBitmap(bitmap, new Rectangle(0, 0, 64, 64));
                // first glyph: x from 8, y from 0, 16 by 16
                Assert.Equal(Color.Red.ToArgb(), Argb(bitmap, 16, 8));
                // (2, 62), near the bottom-left corner, lies outside the glyphs and keeps the
                // background colour.
                Assert.Equal(Color.White.ToArgb(), Argb(bitmap, 2, 62));
            }
        }

        /// <summary>
        /// The work override returns 6 * 7 = 42 and the completion override stores it in Result, so
        /// a non-zero Result shows that both ran. The test pumps messages until it is set.
        /// </summary>
        private class WorkForm : CustomProgressForm
        {
            public int Result;
            public void Run() { StartWork(); }
            protected override void DoWork(object sender, DoWorkEventArgs e) { e.Result = 6 * 7; }
            protected override void WorkComplete(object sender, RunWorkerCompletedEventArgs e) { Result = (int)e.Result; }
        }

        [Fact]
        public void ProgressFormRunsTheWorkAndReportsItsResult()
        {
            using (var form = new WorkForm())
            {
                form.Show();
                form.Run();
                Pump(() => form.Result != 0);
                Assert.Equal(42, form.Result);
            }
        }

        [Fact]
        public void SliderDrawsEachItemAsItsShareOfTheBaseValueInARoundedRegion()
        {
            // The base value of 1000 spans the whole 200 pixel bar, so 250 maps to 50 pixels and
            // 500 to 100. Red covers x 0 to 50, lime covers 50 to 150 and blue fills the rest; the
            // samples at 25, 60, 140 and 160 each sit away from the edges between those stretches
            // and from the rounded ends.
            var slider = new StorageProgressSlider();
            slider.BaseItem = Item(1000, Color.Blue);
            slider.Items.Add(Item(250, Color.Red));
            slider.Items.Add(Item(500, Color.Lime));
            slider.Size = new Size(200, 20);

            using (var bitmap = new Bitmap(200, 20))
            {
                slider.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 20));
                Assert.Equal(Color.Red.ToArgb(), Argb(bitmap, 25, 10));
                Assert.Equal(Color.Lime.ToArgb(), Argb(bitmap, 60, 10));
                Assert.Equal(Color.Lime.ToArgb(), Argb(bitmap, 140, 10));
                Assert.Equal(Color.Blue.ToArgb(), Argb(bitmap, 160, 10));
            }
        }

        [Fact]
        public void LegendRowsFollowTheirItems()
        {
            // RebuildTable creates the rows from the added items. The later Update must rewrite
            // those rows' labels without another rebuild.
            var legend = new StorageProgressLegend();
            var used = Item(1, Color.Red);
            used.Name = "Used";
            legend.AddItem(used);
            legend.RebuildTable();

            // 512.6 is shown rounded to "513", 0.25 as "25%", and the name gains a trailing colon
            // in its label.
            used.Update(512.6, 0.25, "MB");

            var texts = legend.GetNestedControls().OfType<Label>().Select(l => l.Text).ToList();
            Assert.Equal(new[] { "Used:", "513", "MB", "25%" }, texts);
            // One colour square for the one item.
            Assert.Single(legend.GetNestedControls().OfType<LegendSquare>());
        }

        /// <summary>
        /// A provider whose thumbnails all count as loaded: each index gives a new 4 by 4 bitmap
        /// named "photo N" and tagged with N. Dispose only counts calls, so a test can check that a
        /// replaced provider is released.
        /// </summary>
        private class Provider : IThumbnailProvider
        {
            private readonly int _count;
            public int Disposed;
            public Provider(int count) { _count = count; }
            public event ThumbnailLoaded ThumbnailLoaded;
            public event EventHandler ThumbnailsCleared;
            public int Count { get { return _count; } }
            public void Start(int lowIndex, int highIndex) { }
            public Thumbnail this[int index] { get { return new Thumbnail(new Bitmap(4, 4), "photo " + index) { Tag = index }; } }
            public bool TryGetThumbnail(int index, out Thumbnail thumbnail) { thumbnail = this[index]; return true; }
            public bool IsThumbnailLoaded(int index) { return true; }
            public void Dispose() { Disposed++; }
        }

        [Fact]
        public void ThumbnailViewListsTheProvidersThumbnailsAfterThePlaceholder()
        {
            var view = new ThumbnailView { DefaultImage = new Bitmap(8, 8), Dock = DockStyle.Fill };
            using (Host(view))
            {
                // Show with a three-thumbnail provider makes the virtual list three rows long.
                view.Show(new Provider(3));
                Assert.Equal(3, view.VirtualListSize);

                // Row 2 is built from provider[2], so its tool tip and Tag come from that
                // Thumbnail.
                ListViewItem item = view.Items[2];
                Assert.Equal("photo 2", item.ToolTipText);
                Assert.Equal(2, item.Tag);
                // slot 0 holds the placeholder; a loaded row is built once and reused
                Assert.InRange(item.ImageIndex, 1, view.LargeImageList.Images.Count - 1);
                Assert.Same(item, view.Items[2]);
                // The image list uses the class's default thumbnail size, not the 4 by 4
                // thumbnails or the 8 by 8 placeholder.
                Assert.Equal(new Size(ThumbnailView.DefaultThumbnailWidth, ThumbnailView.DefaultThumbnailHeight), view.LargeImageList.ImageSize);
            }
        }

        [Fact]
        public void ThumbnailGroupsNeedAProviderAndShowAtMostEightThumbnails()
        {
            // The group constructor rejects a null provider straight away.
            Assert.Throws<ArgumentNullException>(() => new ThumbnailGroup(null, "2024"));

            var summary = new PictureGroupSummaryItem();
            using (Host(summary))
            {
                var provider = new Provider(12);
                // A group of 12 thumbnails shows only 8. Replacing the provider with one of 3
                // shows 3 and disposes the previous provider exactly once.
                summary.Bind(new ThumbnailGroup(provider, "Holidays"));
                Assert.Equal("Holidays", summary.Text);
                Assert.Equal(8, summary.ThumbnailCount);

                summary.ThumbnailProvider = new Provider(3);
                Assert.Equal(3, summary.ThumbnailCount);
                Assert.Equal(1, provider.Disposed);
            }
        }

        [Fact]
        public void NotificationDialogLoadsThroughTheFormBaseAndClosesAfterItsStages()
        {
            // Small fade and display values keep each stage short, so the whole show, fade and
            // close sequence ends within Pump's limit and leaves the dialog disposed.
            var dialog = new NotificationDialog(new Label { Text = "Synchronized" }) { FadeRate = 0.5, FadeFramesDelay = 1, DisplayTime = 20 };
            bool loaded = false;
            dialog.Load += (s, e) => loaded = true;
            dialog.Show();
            Pump(() => loaded);
            Assert.True(loaded);
            Pump(() => dialog.IsDisposed);
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void DecoratorFramesThumbnailsWithABorder()
        {
            // A solid black 20 by 10 picture. The framed result keeps the same size, so the border
            // is drawn over the outer pixels: the corner (0, 0) and the right edge (19, 5) turn
            // white while the centre (10, 5) stays black.
            var picture = new Bitmap(20, 10);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.Black);
            }
            var framed = (Bitmap)new ImageDecorator(new BorderImageStyler()).Decorate(picture);

            Assert.Equal(picture.Size, framed.Size);
            Assert.Equal(Color.White.ToArgb(), Argb(framed, 0, 0));
            Assert.Equal(Color.White.ToArgb(), Argb(framed, 19, 5));
            Assert.Equal(Color.Black.ToArgb(), Argb(framed, 10, 5));
        }

        [Fact]
        public void TileBackgroundRepeatsItsImageAlongTheTopOverItsColour()
        {
            // A 4 by 5 red tile on a blue panel. Tile copies start at x 0, 4, 8 … 44, so x 45
            // falls in the twelfth copy, and y 2 lies within its 5 rows; y 10 is below the tile
            // strip and shows the background colour.
            var tile = new Bitmap(4, 5);
            using (Graphics g = Graphics.FromImage(tile))
            {
                g.Clear(Color.Red);
            }
            var panel = new CustomHorizontalTileBackground { Size = new Size(50, 20), CustomBackgroundColor = Color.Blue, CustomBackgroundImage = tile };
            using (var bitmap = new Bitmap(50, 20))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 50, 20));
                Assert.Equal(Color.Red.ToArgb(), Argb(bitmap, 45, 2));
                Assert.Equal(Color.Blue.ToArgb(), Argb(bitmap, 45, 10));
            }
        }

        [Fact]
        public void OverlayPanelCoversItsContentWhileDisabled()
        {
            // Disabling swaps the content for a cover panel, found as the one child panel that is
            // not Content. With SolidOverlay set, the cover's background image is filled with the
            // overlay colour, sampled at the centre (50, 40) of the 100 by 80 panel.
            var overlay = new OverlayPanel { Size = new Size(100, 80), SolidOverlay = true, SolidOverlayColor = Color.Red };
            using (Host(overlay))
            {
                overlay.Enabled = false;
                Panel cover = overlay.Controls.OfType<Panel>().Single(p => p != overlay.Content);
                Assert.False(overlay.Content.Visible);
                Assert.True(cover.Visible);
                Assert.Equal(Color.Red.ToArgb(), Argb((Bitmap)cover.BackgroundImage, 50, 40));

                // Enabling reverses the swap.
                overlay.Enabled = true;
                Assert.True(overlay.Content.Visible);
                Assert.False(cover.Visible);
            }
        }

        [Fact]
        public void StackPanelMakesRoomForTheScrollBarWhenItsChildrenOverflow()
        {
            // One 100 pixel child plus 3 + 3 margin needs 106 pixels, which is under the 151 pixel
            // height, so no padding is added. A second child brings the total to 212, over 150, so
            // the right padding grows to the scroll bar width. Each add is followed by a size
            // change, which makes the panel lay itself out again.
            var stack = new StackPanel { Size = new Size(200, 150) };
            stack.Controls.Add(new Panel { Height = 100, Margin = new Padding(3) });
            stack.Size = new Size(200, 151);
            Assert.Equal(0, stack.Padding.Right);

            stack.Controls.Add(new Panel { Height = 100, Margin = new Padding(3) });
            stack.Size = new Size(200, 150);
            Assert.Equal(SystemInformation.VerticalScrollBarWidth, stack.Padding.Right);
        }

        [Fact]
        public void MessageBoxReportsTheClickedLabel()
        {
            // The buttons are found among the nested controls by text. "Cancel" is the second
            // label given, so clicking it sets the zero-based ButtonIndex to 1.
            using (var box = new CustomMessageBox("Retry", "The device was removed.", "Retry", "Cancel"))
            {
                box.Show();
                CustomButton cancel = box.GetNestedControls().OfType<CustomButton>().Single(b => b.Text == "Cancel");
                Call(cancel, typeof(Control), "OnClick", EventArgs.Empty);
                Assert.Equal(1, box.ButtonIndex);
            }
        }

        private class RoundForm : CustomForm
        {
        }

        [Fact]
        public void FormWithRoundCornersClipsItsCorners()
        {
            // ClientSize is set after the corner settings, so the region is built with 20 by 20
            // corners: (1, 1) is cut away by the top-left curve while the centre (100, 50) stays
            // inside.
            using (var form = new RoundForm { HasRoundCorner = true, CornerX = 20, CornerY = 20 })
            {
                form.ClientSize = new Size(200, 100);
                Assert.False(form.Region.IsVisible(1, 1));
                Assert.True(form.Region.IsVisible(100, 50));
            }
        }

        /// <summary>
        /// Raw Xlib calls, so this test needs an X11 display and libX11 that can be loaded.
        /// </summary>
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XGetWMHints(IntPtr display, IntPtr window);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// Opens its own display connection, reads the hints and closes the connection; a null
        /// hints pointer counts as not urgent. The hints structure starts with its flags word, a C
        /// long read here as 64 bits, and the method tests the bit with value 256.
        /// </summary>
        private static bool Urgent(Form form)
        {
            // the hints live on the form's top-level window, the parent of its client window
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            IntPtr hints = XGetWMHints(display, Parent(display, form.Handle));
            bool urgent = hints != IntPtr.Zero && (Marshal.ReadInt64(hints) & 256) != 0;
            XCloseDisplay(display);
            return urgent;
        }

        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);

        /// <summary>
        /// XQueryTree also returns the root and a list of children with its count; only the parent
        /// is used.
        /// </summary>
        private static IntPtr Parent(IntPtr display, IntPtr window)
        {
            IntPtr root, parent, children;
            uint count;
            XQueryTree(display, window, out root, out parent, out children, out count);
            return parent;
        }

        [Fact]
        public void WindowFlashMarksTheWindowUntilStopped()
        {
            // The form covers the whole primary screen and must be the foreground window before
            // flashing. FlashAllUntilFocus must then set the tested hint bit, and Stop must clear
            // it.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty, Size = Screen.PrimaryScreen.Bounds.Size })
            {
                form.Show();
                Pump(() => form.IsHandleCreated);
                Assert.Equal(form.Handle.ToInt32(), WindowExtensions.GetForegroundWindow());

                WindowExtensions.FlashWindow(form, WindowFlashOptions.FlashAllUntilFocus);
                Assert.True(Urgent(form));
                WindowExtensions.FlashWindow(form, WindowFlashOptions.Stop);
                Assert.False(Urgent(form));
            }
        }
    }
}
