/*
 * A mutable IStorageTickItem that pairs a numeric value with a tick color; a new item starts at
 * value 0 with a transparent color.
 */
using System.Drawing;

namespace Torrora.UI.Components
{
    public class StorageTickItem : IStorageTickItem
    {
        private double _value;
        private Color _tickColor;

        public StorageTickItem()
        {
            _value = 0;
            _tickColor = Color.Transparent;
        }

        public Color TickColor
        {
            get { return _tickColor; }
            set { _tickColor = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
