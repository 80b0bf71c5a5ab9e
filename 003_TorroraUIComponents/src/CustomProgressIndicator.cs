/*
 * Animates a logo by pulsing its alpha. While running, a Windows Forms timer fires on the UI
 * thread about every 33 ms. Each tick steps an alpha value back and forth between the low and high
 * bounds, builds the current color from FadeColor with that alpha, and repaints. StopAnimation
 * halts the timer and paints in StaticColor again. The bounds and step are read on every tick, so
 * changing them takes effect during a run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class CustomProgressIndicator : CustomControl
    {
        private readonly Timer _timer;
        private Color _currentColor;
        private Color _fadeColor;
        private int _interpolation;
        private int _interpolationHigh;
        private int _interpolationLow;
        private int _interpolationStep;
        private bool _positive;
        private Color _staticColor;

        private IContainer components = null;
        /// <summary>
        /// Create the progress indicator.
        /// </summary>
        public CustomProgressIndicator()
        {
            InitializeComponent();
            FadeColor = UniteColors.Blue;
            StaticColor = UniteColors.Silver;

            InterpolationHigh = 255;
            InterpolationLow = 100;
            InterpolationStep = 10;

            _timer = new Timer(components);
            _timer.Interval = 33;
            _timer.Tick += TimerTick;
        }

        /// <summary>
        /// Maximum value to interpolate to.
        /// </summary>
        public int InterpolationHigh
        {
            get { return _interpolationHigh; }
            set { _interpolationHigh = value; }
        }

        /// <summary>
        /// Minimum value to interpolate down to.
        /// </summary>

        public int InterpolationLow
        {
            get { return _interpolationLow; }
            set { _interpolationLow = value; }
        }

        /// <summary>
        /// Interpolatation amount between frames.
        /// </summary>
        public int InterpolationStep
        {
            get { return _interpolationStep; }
            set { _interpolationStep = value; }
        }

        /// <summary>
        /// Color of the UniteProgressIndicator when it's not animating.
        /// </summary>
        public Color StaticColor
        {
            get { return _staticColor; }
            set
            {
                _staticColor = value;
                // This also resets the painted color. When idle it shows at the next repaint, but
                // while animating the next tick overwrites it.
                _currentColor = value;
            }
        }

        /// <summary>
        /// Color of the UniteProgressIndicator when it's animating.
        /// </summary>
        public Color FadeColor
        {
            get { return _fadeColor; }
            set { _fadeColor = value; }
        }

        /// <summary>
        /// Starts the fade animation.
        /// </summary>
        public void StartAnimation()
        {
            // Each start resumes from the low bound. The first tick always turns the direction
            // upward from there.
            _interpolation = _interpolationLow;
            _timer.Start();
        }

        /// <summary>
        /// Stops the fade animation.
        /// </summary>
        public void StopAnimation()
        {
            _currentColor = _staticColor;
            _timer.Stop();
            Invalidate();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            Interpolate();
            Invalidate();
        }

        private void Interpolate()
        {
            // The low test is checked first, so at the bottom the value always turns upward. With
            // 100, 255 and 10, the first tick gives 110. The value then rises to 250, where 250+10
            // reaches 255 and it turns down, and falls back to 110, where 110-10 reaches 100.
            if (_interpolation - _interpolationStep <= _interpolationLow)
            {
                _positive = true;
            }
            else if (_interpolation + _interpolationStep >= _interpolationHigh)
            {
                _positive = false;
            }

            if (_positive)
            {
                _interpolation += _interpolationStep;
            }
            else
            {
                _interpolation -= _interpolationStep;
            }

            // Color.FromArgb requires an alpha from 0 to 255, so the bounds and step must keep the
            // value in that range.
            _currentColor = Color.FromArgb(_interpolation, _fadeColor);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            var g = pe.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Draws the logo outline over the whole client rectangle with anti-aliasing, in the
            // static color when idle and the faded color while animating.
            GraphicHelper.DrawBlackBerryLogoPath(g, ClientRectangle, _currentColor);
        }

    /// <summary>
    ///     Clean up any resources being used.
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
