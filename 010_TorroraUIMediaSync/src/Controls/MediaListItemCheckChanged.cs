using System.Collections.Generic;
using System.Windows.Forms;
using Torrora.Media.Music;
using System.Security.Permissions;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Controls;

namespace Torrora.UI.MediaSync.Controls
{
    /// <summary>
    /// Media List Item Checked Changed Event Handler.
    /// </summary>
    /// <param name="source">Control instance.</param>
    public delegate void MediaListItemCheckChanged(MediaListItem source);

}
