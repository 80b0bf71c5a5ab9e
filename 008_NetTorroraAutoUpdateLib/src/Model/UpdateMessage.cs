using System;

namespace Net.Torrora.AutoUpdateLib.Model
{
    /// <summary>
    /// UpdateMessage class defines the event argument that is raised by UpdateManager.
    /// </summary>
    public class UpdateMessage
    {
        private readonly String message;
        private readonly int messageID;

        /// <summary>
        /// UpdateMessage Contructor.
        /// </summary>
        /// <param name="messageID"></param>
        protected internal UpdateMessage(int messageID)
        {
            this.messageID = messageID;
            message = Utils.GetMsg(messageID, "");
        }

        internal UpdateMessage(int messageID, String message)
        {
            this.messageID = messageID;
            this.message = Utils.GetMsg(messageID, message);
        }

        /// <summary>
        /// Gets the numeric value of the message associated with this EventArgs object.
        /// The message text can be obtained from lookup table of numeric ID of messages.
        /// </summary>
        public int MessageID
        {
            get { return messageID; }
        }

        /// <summary>
        /// Gets the text that is associated with the event.
        /// </summary>
        public String Message
        {
            get { return message; }
        }
    }
}
