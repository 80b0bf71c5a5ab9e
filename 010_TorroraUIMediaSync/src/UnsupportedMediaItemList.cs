/*
 * Dialog listing the files a sync could not transfer, grouped by reason. Each reason gets one
 * top-level tree node, and each file gets a child node showing its friendly name and holding its
 * full path in Tag, which is shown as a tooltip on hover. On load the title is chosen from the
 * sync's media source. FilesNotTransferred is then walked, and each entry is sent by its concrete
 * type to AddUnsupported or AddSyncError. Group nodes are keyed by the reason enum's name, and
 * their text ends with a running count of their children.
 */
using System;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.Components;
using Torrora.Media;
using Torrora.Media.Sync;
using Torrora.Media.Transport;

namespace Torrora.UI.MediaSync
{
    /// <summary>
    /// A form that show the items that were not synched to the device and the reasons why
    /// </summary>
    public class UnsupportedMediaItemList : CustomDrawnForm
    {
        #region Private Fields

        /// <summary>
        /// Owns the tooltip created in InitializeComponent and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The <see cref="SyncResult"/> to use
        /// </summary>
        private readonly SyncResult mSyncResult;
        
        /// <summary>
        /// <see cref="TreeView"/> containing the unsupported songs.
        /// </summary>
        private TreeView tvSongList;

        /// <summary>
        /// Our custom Ok <see cref="Button"/>.
        /// <see cref="btnOk_Click"/>
        /// </summary>
        private Button btnOk;

        /// <summary>
        /// <see cref="ToolTip"/> to help display full file paths.
        /// </summary>
        private ToolTip tvToolTip;

        #endregion

        /// <summary>
        /// Initialize an instance of <see cref="UnsupportedMediaItemList" />.
        /// </summary>
        public UnsupportedMediaItemList(SyncResult result)
        {
            // The result is stored before the designer code runs but read only in the Load
            // handler, so it must be non-null by the time the form is shown.
            mSyncResult = result;
            InitializeComponent();
        }

        #region Event Handlers

        /// <summary>
        /// Loads the unsupported songs into the tvSongList.
        /// </summary>
        /// <param name="sender"> The object raising the event.</param>
        /// <param name="e"> The event arguments.</param>
        private void BBMusicSyncUnsupportedSongList_Load(object sender, EventArgs e)
        {
            InitializeStrings();
            // Entries that are neither UnTransferredFile nor SyncErrorFile are skipped.
            foreach (FileNotTransferred unsupportFile in mSyncResult.FilesNotTransferred)
            {
                if (unsupportFile is UnTransferredFile)
                {
                    UnTransferredFile usf = unsupportFile as UnTransferredFile;
                    AddUnsupported(usf);
                }
                else
                {
                    // The as cast yields null for any other type, which the check below drops.
                    SyncErrorFile syncFile = unsupportFile as SyncErrorFile;
                    if (null != syncFile)
                    {
                        AddSyncError(syncFile);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a file that failed to sync
        /// </summary>
        /// <param name="syncFile">The <see cref="SyncErrorFile"/> to add.</param>
        private void AddSyncError(SyncErrorFile syncFile)
        {
            DataTransportStatus.StatusMessage failReason = syncFile.ErrorReason;
            TreeNode mainNode = null;
            
            // Nodes are keyed by the status enum name, so each distinct error reason gets its own
            // group, yet every such group shows the same SynchronizationErrorsLabel text.
            if (tvSongList.Nodes.ContainsKey(failReason.ToString()) == false)
            {
                mainNode = tvSongList.Nodes.Add(failReason.ToString(), Language.SynchronizationErrorsLabel);
            }
            else
            {
                mainNode = tvSongList.Nodes[failReason.ToString()];
            }

            TreeNode leafNode = new TreeNode();
            leafNode.Text = syncFile.FriendlyName;
            leafNode.Tag = syncFile.FilePath;
            if (null != mainNode)
            {
                mainNode.Nodes.Add(leafNode);
                // The old count is stripped before the new one is appended. For "Errors (2)" the
                // '(' is at index 7, Substring(0, 6) gives "Errors" without the trailing space,
                // and the text becomes "Errors (3)". On the first file there is no '(', so IndexOf
                // returns -1 and " (1)" is simply appended.
                int iStartUpdateNodeText = mainNode.Text.IndexOf('(');
                if (iStartUpdateNodeText > 0 )
                {
                    mainNode.Text = mainNode.Text.Substring(0, iStartUpdateNodeText - 1);
                }
                mainNode.Text += " (" + mainNode.Nodes.Count + ")";
            }
        }

        /// <summary>
        /// Adds one untransferred file under the group for its MediaItemStatus, creating the group
        /// on first use and updating its count.
        /// </summary>
        private void AddUnsupported(UnTransferredFile usf)
        {
            MediaItemStatus failReason = usf.UntransferredReason;
            string nodeType;

            //These are known failure types.
            switch( failReason )
            {
                case MediaItemStatus.DRMFailure:
                    nodeType = Language.DRMLabel;
                    break;
                case MediaItemStatus.DeviceFull:
                    nodeType = Language.DriveOutOfSpace;
                    break;
                case MediaItemStatus.FileTooLarge:
                // FileTooLarge and UnsupportedType share a label but not a key, so both can appear
                // as separate groups with the same text.
                case MediaItemStatus.UnsupportedType:
                    nodeType = Language.UnsupportedTypeLabel;
                    break;
                case MediaItemStatus.FileNotFound:
                    nodeType = Language.NotFoundLabel;
                    break;
                case MediaItemStatus.UNCError:
                    nodeType = Language.UNCPathLabel;
                    break;
                // Reasons without a localized label show the enum name itself.
                default:
                    nodeType = failReason.ToString();
                    break;
            }

            TreeNode mainNode = null;
            // Keyed by the enum name, so every file with the same status lands in one group.
            if (tvSongList.Nodes.ContainsKey(failReason.ToString()) == false)
            {
                mainNode = tvSongList.Nodes.Add(failReason.ToString(), nodeType);
            }
            else
            {
                mainNode = tvSongList.Nodes[failReason.ToString()];
            }

            TreeNode leafNode = new TreeNode();
            leafNode.Text = usf.FriendlyName;
            leafNode.Tag = usf.FilePath;
            if (null != mainNode)
            {
                mainNode.Nodes.Add(leafNode);
                // The count is rebuilt from the label each time rather than stripped from the old
                // text; the third file not found, for example, gives the label followed by " (3)".
                mainNode.Text = string.Format("{0} ({1})", nodeType, mainNode.Nodes.Count);
            }
         }

        /// <summary>
        /// Initializes all strings for this form based on the sync source.
        /// </summary>
        protected void InitializeStrings()
        {
            // Document syncs get the not-imported title, and every other source the
            // not-transferred title; the button text is the same in both branches.
            if (mSyncResult.SyncMediaSource == MediaSource.Documents)
            {
                Text = Language.FilesNotImportedLabel;
                btnOk.Text = Language.OK;
            }
            else
            {
                Text = Language.FilesNotTransferredLabel;
                btnOk.Text = Language.OK;
            }
        }

        /// <summary>
        /// Handles a click on the Ok button, closing this dialog.
        /// </summary>
        /// <param name="sender"> The object raising the event.</param>
        /// <param name="e"> The event arguments.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The designer code also gives this button DialogResult.Cancel and makes it both the
            // accept and the cancel button, so Enter and Esc close the dialog too.
            Close();
        }

        /// <summary>
        /// Shows a tooltip of the full path of the unsupported file.
        /// </summary>
        /// <param name="sender"> The object raising the event.</param>
        /// <param name="e"> The event arguments.</param>
        private void OnShowToolTip(object sender, MouseEventArgs e)
        {
            // Get the node at the current mouse pointer location. 
            TreeNode oNode = tvSongList.GetNodeAt(e.X, e.Y);

            // Set a ToolTip only if the mouse pointer is actually 
            // paused on a node.
            if (oNode != null)
            {
                // Make sure tree text is set to tag.
                if (oNode.Tag != null)
                {
                    /* Check to see if the tooltip text is different
                    * than the node text. If it is, update the tooltip
                    * text. */
                    if (oNode.Tag.ToString() != tvToolTip.GetToolTip(tvSongList))
                    {
                        // Text is set only when the node's path differs from the current tooltip,
                        // so repeated mouse moves over one node do not reassign the same text.
                        tvToolTip.SetToolTip(tvSongList, oNode.Tag.ToString());
                    }
                }
                else
                {
                    // Group nodes have no Tag, so hovering over one clears the tooltip.
                    tvToolTip.SetToolTip(tvSongList, "");
                }
            }
            else
            {
                // Pointer is not over a node so clear the ToolTip.
                tvToolTip.SetToolTip(tvSongList, "");
            }
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form is disposed whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvSongList = new System.Windows.Forms.TreeView();
            this.btnOk = new System.Windows.Forms.Button();
            this.tvToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tvSongList
            // 
            this.tvSongList.Location = new System.Drawing.Point(12, 12);
            this.tvSongList.Name = "tvSongList";
            this.tvSongList.Size = new System.Drawing.Size(408, 290);
            this.tvSongList.TabIndex = 0;
            this.tvSongList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnShowToolTip);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Location = new System.Drawing.Point(337, 316);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(83, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // UnsupportedMediaItemList
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(432, 351);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tvSongList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnsupportedMediaItemList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BBMusicSyncUnsupportedSongList_Load);
            this.ResumeLayout(false);
 
        }
        #endregion

        #endregion

    }
}
