/*
 * Carries an integer slider value in event arguments, set by the constructor and writable through
 * Value.
 */
using System;

namespace Torrora.UI.Components
{
    public class SliderEventArgs : EventArgs
    {
        private int mValue;

        public int Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public SliderEventArgs(int value)
        {
            mValue = value;
        }
    }
}
