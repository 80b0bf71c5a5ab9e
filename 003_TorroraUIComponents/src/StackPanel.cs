using System.Windows.Forms;

namespace Torrora.UI.Components {
    public class StackPanel : TableLayoutPanel {
        public StackPanel() {
            AutoScroll = true;
            RowCount = 1;
            ColumnCount = 1;
        }

        /// <summary>
        /// Fix up for auto scroll issue when first scroll goes to
        /// </summary>
        public void ResumeLayout() {
            // This method hides Control.ResumeLayout(), so the scroll refresh runs only when it is
            // called through a StackPanel reference.
            base.ResumeLayout();
            RefreshAutoScroll();
        }

        protected override void OnResize(System.EventArgs eventargs) {
            base.OnResize(eventargs);

            // Sums the full stacked height including margins. For example, two children of height
            // 100 with margins of 3 give 212, which overflows a 200-pixel panel.
            int height = 0;
            foreach (Control ctl in Controls) {
                height += ctl.Margin.Top + ctl.Height + ctl.Margin.Bottom;
            }

            if (height > Height) {
                Padding = new Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
                RefreshAutoScroll();
            } else {
                Padding = new Padding(0);
            }
        }

        private void RefreshAutoScroll() {
            // Turning AutoScroll off and on again makes the panel recompute its scroll range.
            AutoScroll = false;
            AutoScroll = true;
        }
    }
}
