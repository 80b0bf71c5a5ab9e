/*
 * Holds a day number and a visibility flag as two plain get/set properties.
 */
namespace Torrora.UI.Components
{
    class DayItem
    {
        private int mDate;

        public int Date
        {
            get { return mDate; }
            set { mDate = value; }
        }

        private bool mVisible;

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
    }
}
