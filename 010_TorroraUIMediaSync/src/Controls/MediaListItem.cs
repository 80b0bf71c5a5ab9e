/*
 * Base control for one row of a MediaView. SubscribeToEvents makes clicks and hover on any nested
 * control surface as this control's own Click, MouseEnter and MouseLeave. MediaView therefore
 * needs to listen on the item alone and gets the item as sender. Enabled hides Control.Enabled;
 * its setter only recolours the text, which MediaView relies on to undo selection colouring.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Torrora.Application.Utilities.Events;
using Torrora.UI.Components;

namespace Torrora.UI.MediaSync.Controls
{
    /// <summary>
    /// Control representend an item in a list. Supports selection.
    /// </summary>
    public class MediaListItem : Torrora.UI.Components.CustomControl
    {
        private EventHandler checkChanged;

        public MediaListItem()
        {
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
       }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false and ignores writes here; a subclass must override it to hold a checked
        /// state.
        /// </summary>
        public virtual bool Checked
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// This property can only be overriden. Use this property instead of the Enabled property!
        /// </summary>
        public virtual bool Enabled
        {
            // Always returns true in this base class. Reassigning the value therefore re-runs the
            // setter with the stored state of the subclass, if it has one.
            get
            {
                return true;
            }
            set
            {
                if (value)
                {
                    ForeColor = Theme.Colors.MediaListItemMainText;
                }
                else
                {
                    ForeColor = Theme.Colors.DisabledTextColor;
                }
            }
        }

        /// <summary>
        /// Call this after the child controls exist; calling it twice attaches every handler twice.
        /// </summary>
        protected void SubscribeToEvents()
        {
            foreach (Control control in this.GetNestedControls())
            {
                control.Click += OnClick;
                control.MouseEnter += OnMouseEnter;
                control.MouseLeave += OnMouseLeave;
            }
        }

        public event EventHandler CheckChanged
        {
            // Synchronized accessors lock the instance while the delegate field is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { checkChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { checkChanged -= value; }
        }

        protected virtual void OnCheckChanged(object sender, EventArgs e)
        {
            this.Raise(this.checkChanged, e);
        }

        /// <summary>
        /// Calling the protected overload raises the item's own event, with the item rather than
        /// the child control as sender.
        /// </summary>
        protected void OnClick(object sender, EventArgs e)
        {
            OnClick(e);
        }

        protected void OnMouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        protected void OnMouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }
    }
}
