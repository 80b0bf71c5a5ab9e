/*
 * Holds the icon, text and link handler of a notification in one object that does not change after
 * it is built. The constructor checks none of its arguments, so any of them may be null and is
 * handed back exactly as it was given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.MediaSync
{
    /// <summary>
    /// Defines a mechanism for identifying the components of a message
    /// </summary>
    public class NotificationInfo
    {
        private readonly Image _icon; //Icon for the message
        private readonly string _message; //Message text
        /// <summary>
        /// Stays null when the message has no link action, because nothing here gives it a default.
        /// </summary>
        private readonly EventHandler _linkHandler; //Handler for events triggered by links embedded in the message

        /// <summary>
        /// Initialize the structure with the given components
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="message"></param>
        /// <param name="linkHandler"></param>
        public NotificationInfo(Image icon, string message, EventHandler linkHandler)
        {
            _icon = icon;
            _message = message;
            _linkHandler = linkHandler;
        }

        /// <summary>
        /// Get the icon used for the message
        /// </summary>
        public Image Icon
        {
            get
            {
                return _icon;
            }
        }

        /// <summary>
        /// Get the message text
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Get the handler for link triggered events
        /// </summary>
        public EventHandler LinkHandler
        {
            get
            {
                return _linkHandler;
            }
        }
    }
}
