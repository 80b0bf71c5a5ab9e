/*
 * Shows a borderless popup that fades in, stays opaque for a set time, fades out, then closes and
 * disposes itself. OnLoad sets the stage to FadeIn and calls StartNextStage, which builds a new
 * timer whose tick handler comes from FadeEffect. Once a stage reaches its target opacity, the
 * handler stores the next stage and calls StartNextStage again, until Done closes the form.
 * Hovering any control sets _manualStaging, so the sequence halts after the current stage.
 * MouseOut resumes the stored stage when no timer is running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    /// <summary>
    /// Represents a small popup window containing custom content which is dismissed automatically after a fade stage is completed.
    /// </summary>
    public sealed partial class NotificationDialog : CustomForm
    {
        /// <summary>
        /// Opacity change per tick: with the defaults 0.01 and 10 ms, a full fade takes about 100
        /// ticks of at least 10 ms each.
        /// </summary>
        public const double DefaultFadeRate = 0.01;
        public const int DefaultFadeFramesDelay = 10;
        public const int DefaultDisplayTime = 3000;

        public Color DefaultGradientStartColor = Color.FromArgb(16, 15, 15);
        public Color DefaultGradientEndColor = Color.FromArgb(100, 99, 99);
        public Color DefaultHeaderColor = Color.DimGray;

        /// <summary>
        /// Holds the timer for the current stage and is replaced on every stage. DisposeTimer sets
        /// it to null, which MouseOut reads as meaning no stage is running.
        /// </summary>
        private Timer _timer;
        private double _fadeRate;
        private int _fadeFramesDelay;

        private int _displayTime;
        private Color _gradientStartColor;
        private Color _gradientEndColor;
        private Color _headerColor;
        private AnimationStage _stage;
        /// <summary>
        /// True while the pointer is over the dialog or one of its controls; a finished stage then
        /// waits instead of starting the next one.
        /// </summary>
        private bool _manualStaging;
        private bool _bringOwnerToFocus;

        private readonly Font _underlineFont;
        private readonly Font _normalFont;

        /// <summary>
        /// Creates an instance of the <see cref="NotificationDialog"/> class.
        /// </summary>
        public NotificationDialog()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            FadeRate = DefaultFadeRate;
            FadeFramesDelay = DefaultFadeFramesDelay;
            DisplayTime = DefaultDisplayTime;
            GradientStartColor = DefaultGradientStartColor;
            GradientEndColor = DefaultGradientEndColor;
            _picClose.MouseEnter += (c, e) => _picClose.BackColor = Color.Gray;
            _picClose.MouseLeave += (c, e) => _picClose.BackColor = Color.Transparent;
            _normalFont = new Font(Font, FontStyle.Regular);
            _underlineFont = new Font(Font, FontStyle.Underline);
        }

        /// <summary>
        /// Creates an instance of the <see cref="NotificationDialog"/> class, hosting a specific <see cref="Control"/> inside. 
        /// </summary>
        /// <param name="hostedControl">The control to host within this notification panel.</param>
        public NotificationDialog(Control hostedControl) : this()
        {
            // Column 1 is the 100% wide middle column, so the hosted control sits between the icon
            // in column 0 and the close button in column 2.
            _tblContent.Controls.Add(hostedControl, 1, 0);
        }

        /// <summary>
        /// Same as the <see cref="PictureBox.Image"/> property.
        /// </summary>
        public Image Icon
        {
            get
            {
                return _picIcon.Image;
            }
            set
            {
                _picIcon.Image = value;
            }
        }

        /// <summary>
        /// How fast the dialog shows and hides while fading.
        /// </summary>
        public double FadeRate
        {
            get
            {
                return _fadeRate;
            }
            set
            {
                // The accepted range is (0, 1]. The fade-out stage negates this value, so it has
                // to stay positive.
                if (value <= 0 || value > 1)
                    throw new ArgumentOutOfRangeException("Value must be greater than 0 and cannot exceed 1");

                _fadeRate = value;
            }
        }

        /// <summary>
        /// How long between each fading iteration.
        /// </summary>
        public int FadeFramesDelay
        {
            get
            {
                return _fadeFramesDelay;
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("Value must be greater than 0");

                _fadeFramesDelay = value;
            }
        }

        /// <summary>
        /// How long to display the content before fading.
        /// </summary>
        public int DisplayTime
        {
            get
            {
                return _displayTime;
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("Value must be greater than 0");

                _displayTime = value;
            }
        }

        /// <summary>
        /// Start color of the background gradient.
        /// </summary>
        public Color GradientStartColor
        {
            get
            {
                return _gradientStartColor;
            }
            set
            {
                _gradientStartColor = value;
            }
        }

        /// <summary>
        /// End color of the background gradient.
        /// </summary>
        public Color GradientEndColor
        {
            get
            {
                return _gradientEndColor;
            }
            set
            {
                _gradientEndColor = value;
            }
        }

        /// <summary>
        /// The header color.
        /// </summary>
        public Color HeaderColor
        {
            get
            {
                return _headerColor;
            }
            set
            {
                _headerColor = value;
            }
        }

        /// <summary>
        /// Override of the OnPaint method.
        /// </summary>
        /// <param name="e">Paint event args.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            LinearGradientBrush brush;

            brush = new LinearGradientBrush(ClientRectangle, GradientStartColor, GradientEndColor, LinearGradientMode.Vertical);
            e.Graphics.FillRectangle(brush, ClientRectangle);
            brush.Dispose();
        }

        /// <summary>
        /// Override of the OnLoad method.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _stage = AnimationStage.FadeIn;
            _manualStaging = false;
            DoubleBuffered = true;
            // Events are hooked here rather than in the constructor, so the control added by the
            // hosting constructor after this() returns is covered too.
            ProcessControls();
            StartNextStage();
            
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Records whether this dialog holds the foreground window, as reported through
            // WindowExtensions. The owner is reactivated only in that case.
            _bringOwnerToFocus = (Owner != null) && (WindowExtensions.GetForegroundWindow() == Handle.ToInt32());
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (_bringOwnerToFocus)
                Owner.Activate();

            // The instance is disposed once closed, so each dialog can be shown only once. The
            // tick handler checks IsDisposed for ticks that arrive afterwards.
            base.Dispose();
        }

        private void StartNextStage()
        {
            // Each stage gets a new timer with its own handler, so the old timer is stopped first
            // and two handlers never change Opacity at once.
            DisposeTimer();

            _timer = new Timer();

            switch (_stage)
            {
                case AnimationStage.FadeIn:
                    _timer.Interval = FadeFramesDelay;
                    _timer.Tick += FadeEffect(0, 1, FadeRate, AnimationStage.Display);
                    break;
                case AnimationStage.Display:
                    _timer.Interval = DisplayTime;
                    // Start and end are both 1 with delta 0, so the first tick, after DisplayTime
                    // ms, finds the target already met and moves on to FadeOut.
                    _timer.Tick += FadeEffect(1, 1, 0, AnimationStage.FadeOut);
                    break;
                case AnimationStage.FadeOut:
                    _timer.Interval = FadeFramesDelay;
                    _timer.Tick += FadeEffect(1, 0, -FadeRate, AnimationStage.Done);
                    break;
                default:
                    Close();
                    return;
            }

            _timer.Enabled = true;
            _timer.Start();
        }

        private EventHandler FadeEffect(double startOpacity, double endOpacity, double delta, AnimationStage endStage)
        {
            // Opacity is set when the handler is built, not on the first tick. Fade-in therefore
            // starts fully transparent, and a resumed fade-out starts fully opaque.
            if (Opacity != startOpacity)
                Opacity = startOpacity;

            bool increaseOpacity = startOpacity <= endOpacity;

            return new EventHandler((c, e) =>
            {
                if (IsDisposed)
                {
                    DisposeTimer();
                    return;
                }

                // For fade-out with delta -0.01: at Opacity 0.005, adding delta would go below 0,
                // so Opacity is clamped to 0 and the handler returns. The next tick fails this
                // test and the stage ends.
                if ((increaseOpacity && Opacity < endOpacity) || (Opacity > endOpacity))
                {
                    if ((increaseOpacity && (Opacity + delta > endOpacity)) ||
                        ((!increaseOpacity && (Opacity + delta < endOpacity))))
                    {
                        Opacity = endOpacity; //adjust opacity limits
                        return;
                    }

                    Opacity += delta;
                    return;
                }

                DisposeTimer();

                _stage = endStage;

                if (!_manualStaging)
                    StartNextStage();
            });
        }

        private void MouseOver(Object sender, EventArgs args)
        {
            // A running fade-in or display timer keeps going while hovered but stops at the end of
            // its stage.
            _manualStaging = true;

            // During fade-out the timer is dropped and the dialog is made opaque again. _stage
            // stays FadeOut, so leaving restarts the fade from 1.
            if (_stage == AnimationStage.FadeOut)
            {
                DisposeTimer();
                Opacity = 1;
            }

            var processed = sender as Control;

            if (processed != null)
            {
                processed.Cursor = Cursors.Hand;
                processed.Font = _underlineFont;
            }
        }

        private void MouseOut(Object sender, EventArgs args)
        {
            _manualStaging = false;

            // Resumes only when no stage is running, that is, when a stage finished or a fade-out
            // was cut short while the pointer was over the dialog.
            if (_timer == null)
                StartNextStage();

            var processed = sender as Control;

            if (processed != null)
            {
                processed.Cursor = Cursors.Default;
                processed.Font = _normalFont;
            }
        }
    }
}
