/*
 * Plays a transition between two child controls of a container on a Windows Forms timer. Each tick
 * hands Step the fraction of Duration that has passed; the last step is 1, after which Completed
 * is raised. The container's layout is suspended while it plays and resumed at the end.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Torrora.UI.Components.Animation
{
    public abstract class ControlAnimation
    {
        private readonly Timer _timer;
        private readonly Stopwatch _clock = new Stopwatch();
        private Control _container;

        protected ControlAnimation(Timer timer)
        {
            _timer = timer;
            _timer.Tick += OnTick;
        }

        /// <summary>
        /// Length of the animation in milliseconds.
        /// </summary>
        public int Duration { get; set; }

        public bool IsRunning
        {
            get { return _container != null; }
        }

        public event EventHandler Completed;

        protected Control From { get; private set; }

        protected Control To { get; private set; }

        /// <summary>
        /// True when the new control comes from the right (forward), false from the left.
        /// </summary>
        protected bool Forward { get; private set; }

        /// <summary>
        /// Starts moving from one child of the container to another; a running animation is
        /// cut short first, without raising Completed.
        /// </summary>
        public void Start(Control container, Control from, Control to, bool forward)
        {
            if (IsRunning)
            {
                Stop();
            }
            _container = container;
            From = from;
            To = to;
            Forward = forward;
            _container.SuspendLayout();
            Step(0);
            _clock.Restart();
            _timer.Start();
        }

        protected abstract void Step(double progress);

        private void OnTick(object sender, EventArgs e)
        {
            if (!IsRunning)
            {
                return;
            }
            double progress = Duration > 0 ? Math.Min(1.0, _clock.ElapsedMilliseconds / (double)Duration) : 1.0;
            Step(progress);
            if (progress >= 1.0)
            {
                Stop();
                EventHandler handler = Completed;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private void Stop()
        {
            _timer.Stop();
            _clock.Stop();
            Control container = _container;
            _container = null;
            container.ResumeLayout(true);
        }
    }
}
