/*
 * Lays out a five-column table with one row per IStorageProgressItem: a colour square, "Name:",
 * the value, the unit and the percent. AddItem only records the item and subscribes to it. Rows
 * appear only after RebuildTable, which clears the table and recreates every row from the list.
 * When any item raises ItemUpdated, every row's text is rewritten from the item at the same index,
 * so row i must stay matched to _items[i].
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components {
    public class StorageProgressLegend : CustomControl {
        /// <summary>
        /// List order is row order. Items are never removed and their ItemUpdated handlers are
        /// never detached.
        /// </summary>
        private readonly List<IStorageProgressItem> _items;
        private TableLayoutPanel _tblItems;

        public StorageProgressLegend() {
            Initialize();

            _items = new List<IStorageProgressItem>();

            _tblItems.RowCount = 0;
        }

        /// <summary>
        /// No row is created here, so call RebuildTable after adding items. Adding the same item
        /// twice gives two rows and two subscriptions.
        /// </summary>
        public void AddItem(IStorageProgressItem item) {
            _items.Add(item);

            item.ItemUpdated += HandleItemUpdated;
        }

        private void HandleItemUpdated(object sender, EventArgs e) {
            // Refreshes every row, not just the sender's row. It only walks existing rows, so
            // items added since the last RebuildTable are skipped until the table is rebuilt.
            for (int i = 0; i < _tblItems.RowCount; i++) {
                if (i < _items.Count) {
                    var item = _items[i];

                    // GetControlFromPosition returns null for an empty cell. The try sits inside
                    // the loop, so a failure stops only the current row and later rows are still
                    // updated.
                    try {
                        // Update Name
                        _tblItems.GetControlFromPosition(1, i).Text = string.Format(
                            "{0}{1}", item.Name, ":");

                        // Update Value
                        _tblItems.GetControlFromPosition(2, i).Text = item.DisplayValue;

                        //// Update Unit
                        _tblItems.GetControlFromPosition(3, i).Text = item.DisplayUnit;

                        //// Update Percent
                        _tblItems.GetControlFromPosition(4, i).Text = item.DisplayPercent;
                    }
                        //// Sometimes a threading issue causes null ex
                        //// Better to update and fail then to check something each time.
                    catch (NullReferenceException) {
                    }
                }
            }
        }

        public void RebuildTable() {
            _tblItems.SuspendLayout();

            _tblItems.RowCount = 0;
            for (int i = _tblItems.Controls.Count - 1; i >= 0; i--) {
                _tblItems.Controls[i].Dispose();
            }
            _tblItems.Controls.Clear();
            _tblItems.RowStyles.Clear();

            foreach (IStorageProgressItem progressItem in _items) {
                // RowCount grows before each AddDataToRow call, so RowCount - 1 is always the new
                // row. For example, three items fill rows 0, 1 and 2, each a fixed 20 pixels high.
                _tblItems.RowCount += 1;
                _tblItems.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
                AddDataToRow(progressItem, _tblItems.RowCount - 1);
            }
            _tblItems.ResumeLayout(true);
        }

        /// <summary>
        /// The column indices must match those read back in HandleItemUpdated: 1 is name, 2 is
        /// value, 3 is unit and 4 is percent.
        /// </summary>
        private void AddDataToRow(IStorageProgressItem item, int rowNumber) {
            var colorBox = new LegendSquare(item);
            colorBox.Width = 20;
            colorBox.Height = 20;
            // The square control is 20 by 20 pixels. LegendSquare subtracts 3 from the display
            // size, so the swatch it paints is 15 by 15.
            colorBox.DisplayHeight = 18;
            colorBox.DisplayWidth = 18;
            colorBox.Margin = new Padding(0);
            colorBox.Padding = new Padding(0);
            _tblItems.Controls.Add(colorBox, 0, rowNumber);

            var name = new Label();
            name.AutoSize = true;
            name.Margin = new Padding(0);
            name.Padding = new Padding(0);
            name.Text = string.Format("{0}{1}", item.Name, ":");
            _tblItems.Controls.Add(name, 1, rowNumber);

            var value = new Label();
            value.AutoSize = true;
            value.Text = item.DisplayValue;
            value.Dock = DockStyle.Right;
            value.Margin = new Padding(0);
            value.Padding = new Padding(0);
            // The value, unit and percent labels draw white text, while the name label keeps the
            // default colour.
            value.ForeColor = System.Drawing.Color.White;
            _tblItems.Controls.Add(value, 2, rowNumber);

            var unit = new Label();
            unit.AutoSize = true;
            unit.Text = item.DisplayUnit;
            unit.Dock = DockStyle.Right;
            unit.Margin = new Padding(0);
            unit.Padding = new Padding(0);
            unit.ForeColor = System.Drawing.Color.White;
            _tblItems.Controls.Add(unit, 3, rowNumber);

            var percent = new Label();
            percent.AutoSize = true;
            percent.Text = item.DisplayPercent;
            percent.Margin = new Padding(0);
            percent.Padding = new Padding(0);
            percent.Dock = DockStyle.Right;
            percent.ForeColor = System.Drawing.Color.White;
            _tblItems.Controls.Add(percent, 4, rowNumber);
        }

        private void Initialize() {
            _tblItems = new TableLayoutPanel();

            SuspendLayout();

            // Columns are 10% for the square, three auto-sized text columns, and 24% for the
            // percent. RowCount stays zero until RebuildTable runs.
            _tblItems.ColumnCount = 5;
            _tblItems.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10));
            _tblItems.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tblItems.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tblItems.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tblItems.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24));
            _tblItems.Dock = DockStyle.Fill;
            _tblItems.Location = new System.Drawing.Point(0, 0);
            _tblItems.Name = "_tblItems";
            _tblItems.RowCount = 0;
            _tblItems.TabIndex = 0;
            Controls.Add(_tblItems);
            Name = "StorageProgressLegend";
            ResumeLayout(false);
        }
    }
}
