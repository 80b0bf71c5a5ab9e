/*
 * Declares shared delegates, enums and interfaces used by the components in this namespace. They
 * describe storage usage items, the thumbnail provider contract consumed by ThumbnailView, and
 * byte-unit sizes. ButtonGroup itself keeps one of its CustomButtons active, the last one clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Torrora.Application.Utilities;

namespace Torrora.UI.Components
{
    /// <summary>
    /// The handler receives only the group itself and no index values.
    /// </summary>
    public delegate void ActiveIndexChanged(ButtonGroup group);

    /// <summary>
    /// Four stages declared in the order Pre, Now, Post, Complete, with implicit values 0 to 3, so
    /// ordered comparisons follow that sequence.
    /// </summary>
    public enum AnimationPaintStage
    {
        Pre,
        Now,
        Post,
        Complete,
    }

    /// <summary>
    /// Besides the numeric Value, an item carries separately settable display strings for percent,
    /// value and unit, which are not derived from Value. ItemUpdated is the single change
    /// notification for all of them.
    /// </summary>
    public interface IStorageProgressItem
    {
        /// <summary>
        /// Gets or sets the item gradient start color.
        /// </summary>
        /// <value>The item gradient start color.</value>
        Color ItemGradientStartColor { get; set; }

        /// <summary>
        /// Gets or sets the item gradient end color.
        /// </summary>
        /// <value>The item gradient end color.</value>
        Color ItemGradientEndColor { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        /// <remarks>
        /// Numerical value.
        /// </remarks>
        double Value { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        /// <remarks>
        /// Name.
        /// </remarks>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the display percent.
        /// </summary>
        /// <value>The display percent.</value>
        /// <remarks>
        /// Value as percent.
        /// </remarks>
        string DisplayPercent { get; set; }

        /// <summary>
        /// Gets or sets the display value.
        /// </summary>
        /// <value>The display value.</value>
        /// <remarks>
        /// Value in units.
        /// </remarks>
        string DisplayValue { get; set; }

        /// <summary>
        /// Gets or sets the display unit.
        /// </summary>
        /// <value>The display unit.</value>
        /// <remarks>
        /// Unit name.
        /// </remarks>
        string DisplayUnit { get; set; }

        /// <summary>
        /// Event invoked when any item property is changed.
        /// </summary>
        event EventHandler ItemUpdated;
    }

    /// <summary>
    /// A position value paired with a tick color and no change event, so a consumer must re-read it
    /// to see updates; StorageTickItem implements it.
    /// </summary>
    public interface IStorageTickItem
    {
        /// <summary>
        /// Gets or sets the tick color.
        /// </summary>
        /// <value>The tick color.</value>
        Color TickColor { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        double Value { get; set; }
    }

    /// <summary>
    /// Defines the properties of a thumbnail data provider.
    /// </summary>
    public interface IThumbnailProvider : IDisposable
    {
        /// <summary>
        /// Occurs when the thumbnails in the specified range have loaded.
        /// </summary>
        event ThumbnailLoaded ThumbnailLoaded;
        /// <summary>
        /// Raised when the thumbnails are assigned to null.
        /// </summary>
        event EventHandler ThumbnailsCleared;

        /// <summary>
        /// Gets the count of the thumbnails available from this provider.
        /// </summary>
        /// <value>The count.</value>
        /// <remarks>
        /// Should return 0 if Thumbnails are null.
        /// </remarks>
        int Count { get; }

        /// <summary>
        /// Resumes thumbnail cache loading in the specified index range.
        /// </summary>
        /// <param name="lowIndex">The low index.</param>
        /// <param name="highIndex">The high index.</param>
        void Start(int lowIndex, int highIndex);

        /// <remarks>
        /// Returns null in case of failure.
        /// </remarks>
        Thumbnail this[int index] { get; }

        /// <summary>
        /// Tries the get thumbnail.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="thumbnail">The thumbnail.</param>
        bool TryGetThumbnail(int index, out Thumbnail thumbnail);

        /// <summary>
        /// Determines whether the thumbnail at the specified index is loaded.
        /// </summary>
        /// <param name="index">The index.</param>
        bool IsThumbnailLoaded(int index);
    }

    /// <summary>
    /// Passes the panel together with an integer index for the clicked button, so one handler can
    /// serve several panels.
    /// </summary>
    public delegate void MessageBoxButtonClicked(MessageBoxPanel panel, int indexClicked);

    public delegate void SelectionChanged(CustomComboBox comboBox, object selectedObject);

    /// <summary>
    /// Each member is 1024 times the one before: 2^10, 2^20, 2^30 and 2^40. The long base type is
    /// needed because 2^40 exceeds Int32.MaxValue; for example, 5 * (long)Sizes.BytesInGigabyte is
    /// 5368709120 bytes.
    /// </summary>
    public enum Sizes:long
    {
        BytesInKilobyte = 1024,

        BytesInMegabyte = 1048576,

        BytesInGigabyte = 1073741824,

        BytesInTerabyte = 1099511627776
    }

    /// <summary>
    /// Raised when a <see cref="PictureGroupSummaryItem"/> is expanded or contracted.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
    public delegate void SummaryItemExpanded(PictureGroupSummaryItem item, bool isExpanded);

    /// <summary>
    /// Represents the handler invoked when a thumbnail is clicked.
    /// </summary>
    public delegate void ThumbnailClicked(Thumbnail thumb);

    /// <summary>
    /// ThumbnailView subscribes UpdateImage with this signature. That handler marshals its control
    /// work onto the UI thread, so a provider may raise this from any thread.
    /// </summary>
    public delegate void ThumbnailLoaded(int index);

    /// <summary>
    /// Receives the PictureBox that was selected.
    /// </summary>
    public delegate void ThumbnailSelected(PictureBox box);

    /// <summary>
    /// A set of CustomButtons of which one at a time is active: clicking a button of the group
    /// makes it the ActiveButton and raises ActiveIndexChanged.
    /// </summary>
    public class ButtonGroup
    {
        private readonly List<CustomButton> _buttons = new List<CustomButton>();
        private int _activeIndex = -1;

        public event ActiveIndexChanged ActiveIndexChanged;

        public void Add(CustomButton button)
        {
            _buttons.Add(button);
            button.ButtonGroup = this;
            button.Click += OnButtonClick;
        }

        /// <summary>
        /// Index of the active button in the order added, -1 for none.
        /// </summary>
        public int ActiveIndex
        {
            get { return _activeIndex; }
            set
            {
                if (value < -1 || value >= _buttons.Count)
                    throw new ArgumentOutOfRangeException("value");
                if (value == _activeIndex)
                    return;

                _activeIndex = value;
                for (int i = 0; i < _buttons.Count; i++)
                {
                    _buttons[i].IsActive = i == value;
                }
                ActiveIndexChanged handler = ActiveIndexChanged;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        public CustomButton ActiveButton
        {
            get { return _activeIndex >= 0 ? _buttons[_activeIndex] : null; }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ActiveIndex = _buttons.IndexOf((CustomButton)sender);
        }
    }
}
