using System.Collections.Generic;
using Torrora.Media.Pictures;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Picture List Selection Change.
    /// </summary>
    /// <param name="pictureList">Picture List.</param>
    /// <param name="isPictureListActive">If selected picture folder is for active picture folder tab.</param>
    public delegate void PictureListSelectionChange(IPictureList pictureList, bool isPictureListActive);

    /// <summary>
    /// Picture List Selector.
    /// </summary>
    public interface IPictureListSelector
	{
        /// <summary>
        /// Picture List Selected.
        /// </summary>
		event PictureListSelectionChange PictureListSelected;

        /// <summary>
        /// Picture List Removed.
        /// </summary>
		event PictureListSelectionChange PictureListRemoved;
	}
}
