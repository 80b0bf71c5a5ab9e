/*
 * Draws a storage bar and an optional details legend from values the presenter pushes in through
 * the Update methods. Those methods run their work through InvokeSyncHandler or InvokeHandler, and
 * they write into StorageProgressItem objects that the bar and the legend share, so one update
 * changes both. The details toggle does not change the view directly. It sets the presenter's
 * DetailView, and the DetailsVisible setter then swaps the link text, the expander image and the
 * colour of the sync segment. A locale change reruns InitializeStrings, which sets the labels
 * again and feeds the stored values back through the Update methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
    public partial class MemoryBarPane : CustomControl, IMemoryView
    {
        /// <summary>
        /// A tick drawn on the bar at the actual used amount, kept apart from the stacked segments.
        /// </summary>
        private readonly StorageTickItem _actualUsedSpaceMark;
        private readonly StorageProgressItem _capacity;
        private readonly StorageProgressItem _freeSpace;
        private IMemoryBarPresenter _presenter;
        private bool _detailsVisible;
        private readonly StorageProgressItem _syncSpace;
        private readonly StorageProgressItem _usedSpace;
        /// <summary>
        /// Gradient colours for the sync segment while details are shown; they are kept even while
        /// the legend is hidden so that showing it can apply them.
        /// </summary>
        private Color _syncedItemsColorEnd;
        private Color _syncedItemsColor;

        public MemoryBarPane()
        {
            InitializeComponent();
            _detailsVisible = _lgdMemoryDetails.Visible;
            _syncSpace = new StorageProgressItem();
            _usedSpace = new StorageProgressItem();
            _freeSpace = new StorageProgressItem();
            _capacity = new StorageProgressItem();
            _actualUsedSpaceMark = new StorageTickItem();

            // The items must already exist here, because the bar and the legend hold these exact
            // instances.
            SetupLegendItems();

            // Relabels the pane whenever the application locale changes.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        public void UpdateFreeSpace(double value, double percentage)
        {
            InvokeSyncHandler(() =>
            {
                // The bar item gets the raw value; only the label text below is rounded.
                _freeSpace.Update(value, percentage, DetermineUnitSymbol(value));

                _lblAvailableMemory.Text = string.Format("{0}{1}", Language.AvailableMemoryAfterSync, ": ");
                // Values are taken as MB. For example, 1536 with 0.25 shows as 1.5, the GB symbol,
                // then "(25%)", because 0% multiplies the fraction by 100.
                _lblValue.Text = string.Format("{0}{1} ({2:0%})", RoundUnitValue(value), DetermineUnitSymbol(value),
                                               percentage);
            });
        }

        public void UpdateUsedSpace(double value, double percentage)
        {
            InvokeSyncHandler(() => { _usedSpace.Update(value, percentage, DetermineUnitSymbol(value)); });
        }

        public void UpdateActualSpace(double value)
        {
            InvokeSyncHandler(() => { _actualUsedSpaceMark.Value = value; });
        }

        public void UpdateSyncSpace(double value, double percentage)
        {
            InvokeSyncHandler(() =>
            {
                // The name is asked for again on every update, so an attached presenter can
                // replace the default label.
                _syncSpace.Name = GetSyncSpaceName();
                _syncSpace.Update(value, percentage, DetermineUnitSymbol(value));
            });
        }

        public void UpdateCapacity(double capacity)
        {
            // After SetupLegendItems, BaseItem is _capacity.
            InvokeSyncHandler(() => { _prgMemoryBar.BaseItem.Value = capacity; });
        }

        public void UpdateStatus(bool isOverflow, bool isUpdating)
        {
            // Exactly one of the three status labels ends up visible. "Updating" wins over
            // overflow, and overflow hides the value text.
            InvokeSyncHandler(() =>
                                   {
                                       if (isUpdating)
                                       {
                                           _lblValue.Visible = false;
                                           _lblOverflow.Visible = false;
                                           _lblUpdating.Visible = true;
                                       }
                                       else
                                       {
                                           _lblUpdating.Visible = false;
                                           _lblValue.Visible = !isOverflow;
                                           _lblOverflow.Visible = isOverflow;
                                       }
                                   });
        }

        public void Clear()
        {
            InvokeSyncHandler(() =>
            {
                _prgMemoryBar.BaseItem.Value = 0;
                _usedSpace.Value = 0;
                _syncSpace.Value = 0;
                _freeSpace.Value = 0;
            });
        }

        public void AttachPresenter(IMemoryBarPresenter presenter)
        {
            _presenter = presenter;
        }

        #region Properties

        public bool DetailsVisible
        {
            get { return _lgdMemoryDetails.Visible; }
            set
            {
                // When hidden, the sync segment takes the same colours as the used segment, so the
                // bar shows one combined block. When shown, it takes the colours stored through
                // SyncColorStart and SyncColorEnd.
                _detailsVisible = value;
                InvokeHandler(() =>
                {
                    if (value)
                    {
                        _lnkDetails.Text = Language.HideDetails;
                        _syncSpace.ItemGradientStartColor = _syncedItemsColor;
                        _syncSpace.ItemGradientEndColor = _syncedItemsColorEnd;
                        _imgExpandContract.Image = Theme.Resources.collapser_normal_left;
                        RefreshMemoryView();
                    }
                    else
                    {
                        _lnkDetails.Text = Language.ShowDetails;
                        _syncSpace.ItemGradientStartColor = Colors.MemoryBarUsedColorStart;
                        _syncSpace.ItemGradientEndColor = Colors.MemoryBarUsedColorEnd;
                        _imgExpandContract.Image = Theme.Resources.expander_normal_right;
                    }
                    _lgdMemoryDetails.Visible = value;
                });
                RefreshMemoryView();
            }
        }

        public Color SyncColorStart
        {
            set
            {
                _syncedItemsColor = value;
                // The colour is applied at once only while the legend is visible. Otherwise it
                // waits in the field until DetailsVisible becomes true.
                InvokeHandler(() =>
                {
                    if (_lgdMemoryDetails.Visible)
                    {
                        _syncSpace.ItemGradientStartColor = value;
                    }
                });
            }
        }

        public Color SyncColorEnd
        {
            set
            {
                _syncedItemsColorEnd = value;
                InvokeHandler(() =>
                {
                    if (_lgdMemoryDetails.Visible)
                    {
                        _syncSpace.ItemGradientEndColor = value;
                    }
                });
            }
        }

        #endregion

        #region Utility Methods

        public void RefreshMemoryView()
        {
            InvokeHandler(() => _prgMemoryBar.Invalidate());
        }

        private void SetupLegendItems()
        {
            // This replaces the placeholder item that the designer created for the bar.
            _prgMemoryBar.BaseItem = _capacity;
            _prgMemoryBar.Items.Add(_usedSpace);
            _prgMemoryBar.Items.Add(_syncSpace);
            _prgMemoryBar.Items.Add(_freeSpace);
            _prgMemoryBar.Ticks.Add(_actualUsedSpaceMark);

            // The legend lists sync first, which is not the order of the bar's Items.
            _lgdMemoryDetails.AddItem(_syncSpace);
            _lgdMemoryDetails.AddItem(_usedSpace);
            _lgdMemoryDetails.AddItem(_freeSpace);
        }

        #endregion

        #region Theme/Language Initialization

        protected override void InitializeTheme()
        {
            base.InitializeTheme();

            ForeColor = Colors.MemoryBarLabelColor;

            _lnkDetails.LinkColor = Colors.MemoryBarDetailsLinkColor;
            _lnkDetails.ActiveLinkColor = Colors.MemoryBarDetailsLinkColor;
            // This overrides the designer's TabStop of true.
            _lnkDetails.TabStop = false;
            
            _lblOverflow.ForeColor = Colors.OverflowColor;

            _lblUpdating.ForeColor = Color.White;
            _lblValue.ForeColor = Color.White;

            _imgExpandContract.Image = Theme.Resources.expander_normal_right;

            _usedSpace.ItemGradientStartColor = Colors.MemoryBarUsedColorStart;
            _usedSpace.ItemGradientEndColor = Colors.MemoryBarUsedColorEnd;

            _syncSpace.ItemGradientStartColor = Colors.MemoryBarUsedColorStart;
            _syncSpace.ItemGradientEndColor = Colors.MemoryBarUsedColorEnd;

            _freeSpace.ItemGradientStartColor = Colors.MemoryBarFreeSpaceColorStart;
            _freeSpace.ItemGradientEndColor = Colors.MemoryBarFreeSpaceColorEnd;

            // The capacity background is drawn in one flat colour, because both gradient ends are
            // the same.
            _prgMemoryBar.BaseItem.ItemGradientStartColor = Colors.ConnectingScreensBackgroundColor;
            _prgMemoryBar.BaseItem.ItemGradientEndColor = Colors.ConnectingScreensBackgroundColor;

            _actualUsedSpaceMark.TickColor = Colors.MemoryBarTickColor;
        }

        private string DetermineUnitSymbol(double value)
        {
            // The threshold is 999, not 1024, so 1000 to 1023 MB are already shown in GB. For
            // example, 1000 becomes 1000 / 1024, which rounds to 1.0.
            return value > 999 ? Language.GB : Language.MB;
        }

        private double RoundUnitValue(double value)
        {
            // Must use the same threshold as DetermineUnitSymbol, or the number and its unit
            // symbol disagree.
            if (value > 999)
            {
                value = value/1024;
                value = Math.Round(value, 1);
            }
            else
            {
                value = Math.Round(value, 0);
            }
            return value;
        }

        private string GetSyncSpaceName()
        {
            // Before AttachPresenter, or without a presenter, the localized default label is used.
            return _presenter != null ? _presenter.GetMemoryTitleAndAdjustColors() : Language.PlaylistStorageLabel;
        }

        protected override void InitializeStrings()
        {
            InvokeHandler(() =>
            {
                _lblOverflow.Text = Language.ExceededMemoryWarning;
                _lblUpdating.Text = Language.CalculatingSpace;
                _prgMemoryBar.BaseItem.Name = Language.TotalStorageLabel;
                // Assigning the stored state reruns the setter, which reloads the link text for the
                // new locale.
                DetailsVisible = _detailsVisible;
                _usedSpace.Name = Language.OtherStorageLabel;
                _syncSpace.Name = Language.PlaylistStorageLabel;
                _freeSpace.Name = Language.FreeSpaceLabel;
                _prgMemoryBar.BaseItem.Name = Language.TotalStorageLabel;

                // Stored values go back through the Update methods so that the units and the
                // available-memory text are formatted again in the new language. UpdateSyncSpace
                // may also overwrite the sync name set above.
                UpdateFreeSpace(_freeSpace.Value, _freeSpace.PercentUsed);
                UpdateUsedSpace(_usedSpace.Value, _usedSpace.PercentUsed);
                UpdateSyncSpace(_syncSpace.Value, _syncSpace.PercentUsed);

                // The legend table is rebuilt after every item name has changed.
                _lgdMemoryDetails.RebuildTable();
                RefreshMemoryView();
            });
        }

        #endregion

        #region Event Handlers

        private void DetailsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The request goes to the presenter and is not set on DetailsVisible here, so the
            // presenter decides the new state.
            _presenter.DetailView = !DetailsVisible;
        }

        private void MouseOverExpander(object sender, EventArgs e)
        {
            // The hover image follows the current state: a collapser while details are shown, an
            // expander while they are hidden.
            _imgExpandContract.Image = DetailsVisible ? Theme.Resources.collapser_hover_left : Theme.Resources.expander_hover_right;
        }

        private void MouseLeaveExpander(object sender, EventArgs e)
        {
            // The normal image returns on leave, matching the image the DetailsVisible setter
            // chose.
            _imgExpandContract.Image = DetailsVisible ? Theme.Resources.collapser_normal_left : Theme.Resources.expander_normal_right;
        }

        private void DetailsImageClicked(object sender, MouseEventArgs e)
        {
            _presenter.DetailView = !DetailsVisible;
        }

        #endregion
    }
}
