/*
 * Holds one storage segment: a raw value, the fraction used, gradient colours and preformatted
 * strings for a legend row. Setting PercentUsed, Value or Name, or calling Update, raises
 * ItemUpdated so listeners can refresh. The colour setters and the Display* setters do not raise
 * it. Update sets the value, percentage and unit at once and raises the event a single time.
 */
using System.Drawing;

namespace Torrora.UI.Components {
    public class StorageProgressItem : IStorageProgressItem {
        /// <summary>
        /// A fraction, not a percentage: 1.5 means 150%. Anything larger is shown as "&gt;150%".
        /// </summary>
        private const double MaximumVisiblePercent = 1.5;

        // start and end gradient colors
        private Color _endColor;

        // item name
        private string _name;

        // value
        private double _percentUsed;

        // color
        private Color _startColor;

        // item value
        private double _value;

        private string _displayUnit;
        private string _displayPercent;
        private string _displayValue;

        public string DisplayValue {
            get {
                return _displayValue;
            }

            set {
                _displayValue = value;
            }
        }

        public string DisplayUnit {
            get {
                return _displayUnit;
            }

            set {
                _displayUnit = value;
            }
        }

        public string DisplayPercent {
            get {
                return _displayPercent;
            }

            set {
                _displayPercent = value;
            }
        }

        public StorageProgressItem() {
            _startColor = Color.White;
            _endColor = Color.Black;
            _value = 0;
            _percentUsed = 0;
            _displayPercent = "0%";
            _displayUnit = "";
            _displayValue = "";
        }

        public double PercentUsed {
            get {
                return _percentUsed;
            }

            set {
                _percentUsed = value;

                // The "0%" format multiplies by 100 and rounds. For example, 0.423 shows as "42%",
                // and 2.0 exceeds the cap and shows as ">150%".
                if (_percentUsed > MaximumVisiblePercent) {
                    _displayPercent = string.Format(">{0:0%}", MaximumVisiblePercent);
                } else {
                    _displayPercent = string.Format("{0:0%}", _percentUsed);
                }

                RaiseItemUpdated();
            }
        }

        public event System.EventHandler ItemUpdated;

        public Color ItemGradientStartColor {
            get {
                return _startColor;
            }

            set {
                _startColor = value;
            }
        }

        public Color ItemGradientEndColor {
            get {
                return _endColor;
            }

            set {
                _endColor = value;
            }
        }

        public double Value {
            get {
                return _value;
            }

            set {
                _value = value;
                RaiseItemUpdated();
            }
        }

        private void RaiseItemUpdated() {
            if (ItemUpdated != null) {
                ItemUpdated(this, System.EventArgs.Empty);
            }
        }

        public string Name {
            get {
                return _name;
            }

            set {
                _name = value;
                RaiseItemUpdated();
            }
        }

        /// <summary>
        /// Writes the backing fields directly instead of going through the properties, so listeners
        /// get one ItemUpdated rather than several. The percentage is expected as a fraction, for
        /// example 0.25 for 25%.
        /// </summary>
        public void Update(double value, double percentage, string symbol) {
            _percentUsed = percentage;

            if (_percentUsed > MaximumVisiblePercent) {
                _displayPercent = string.Format(">{0:0%}", MaximumVisiblePercent);
            } else {
                _displayPercent = string.Format("{0:0%}", _percentUsed);
            }

            _value = value;
            _displayUnit = symbol;
            _displayValue = RoundUnitValue(value).ToString();
            RaiseItemUpdated();
        }

        /// <summary>
        /// Values above 999 are divided by 1024 and kept to one decimal; smaller values are rounded
        /// to whole numbers. For example, 1536 gives 1.5 and 512.6 gives 513. Math.Round rounds
        /// halves to even, so 2.5 gives 2.
        /// </summary>
        private double RoundUnitValue(double value) {
            if (value > 999) {
                value = value / 1024;
                value = System.Math.Round(value, 1);
            } else {
                value = System.Math.Round(value, 0);
            }

            return value;
        }
    }
}
