/*
 * Slides the shown control out sideways while the new one slides in from the other side, both
 * moving by the container's display width.
 */
using System.Windows.Forms;

namespace Torrora.UI.Components.Animation
{
    public class HorizontalSlideAnimation : ControlAnimation
    {
        public HorizontalSlideAnimation(Timer timer) : base(timer)
        {
        }

        protected override void Step(double progress)
        {
            int width = From.Width;
            int offset = (int)(width * progress);
            int direction = Forward ? 1 : -1;
            To.Visible = true;
            To.BringToFront();
            From.Left = -direction * offset;
            To.Left = direction * (width - offset);
        }
    }
}
