/*
 * Carries the outcome of one update event. Each single-argument constructor fills one slot (job,
 * message, schema, payload or progress percentage), and the exception constructor fills the
 * exception plus its failure reason. The slots not filled stay null or zero, so a handler reads
 * the property that matches the event it subscribed to. The five-argument constructor can set
 * several object slots at once.
 */
using System;

namespace Net.Torrora.AutoUpdateLib.Model
{
    /// <summary>
    /// The event arguments that the UpdateManager will fire off.  Listen for this "OnMessage" event to handle reporting of events from UpdateManager in your desktop UI.
    /// </summary>
    public class UpdateManagerEventArgs : EventArgs
    {
        /// <summary>
        /// Why an update step failed. Only the exception constructor sets it, so every other
        /// instance reports Error404, the enum's default value.
        /// </summary>
        public enum FailureReason
        {
            Error404,
            ErrorNoPayloadDetails,
            ErrorSchemaParseFailed,
            ErrorDownloadInProgress,
            ErrorCancelled,
            ErrorInvaliduri
        }

        private readonly UpdateJob _updateJob;
        private readonly UpdateMessage _updateMessage;
        private readonly UpdateException _updateException;
        private readonly UpdateSchema _updateSchema;
        private readonly UpdatePayload _updatePayload;
        /// <summary>
        /// Download progress percentage. It is zero from every constructor except the int one.
        /// </summary>
        private readonly int _updatePercentage;

        private readonly FailureReason _failure;

        /// <summary>
        /// Sets the given objects together, while Failure stays at its default and Percent stays at
        /// zero.
        /// </summary>
        protected internal UpdateManagerEventArgs(UpdateJob job, UpdateMessage message, UpdateException ex, UpdateSchema schema, UpdatePayload payload)
        {
            _updateJob = job;
            _updateMessage = message;
            _updateException = ex;
            _updateSchema = schema;
            _updatePayload = payload;
            _updatePercentage = 0;
        }

        protected internal UpdateManagerEventArgs(UpdateJob job)
        {
            _updateJob = job;
            _updateMessage = null;
            _updateException = null;
            _updateSchema = null;
            _updatePayload = null;
            _updatePercentage = 0;
        }

        protected internal UpdateManagerEventArgs(UpdateMessage message)
        {
            _updateJob = null;
            _updateMessage = message;
            _updateException = null;
            _updateSchema = null;
            _updatePayload = null;
            _updatePercentage = 0;
        }

        /// <summary>
        /// The only constructor that records a FailureReason; HTTPDownloader uses it for every
        /// DownloaderException event.
        /// </summary>
        protected internal UpdateManagerEventArgs(UpdateException ex, FailureReason failureReason)
        {
            _updateJob = null;
            _updateMessage = null;
            _updateException = ex;
            _updateSchema = null;
            _updatePayload = null;
            _failure = failureReason;
            _updatePercentage = 0;

        }

        protected internal UpdateManagerEventArgs(UpdateSchema schema)
        {
            _updateJob = null;
            _updateMessage = null;
            _updateException = null;
            _updateSchema = schema;
            _updatePayload = null;
            _updatePercentage = 0;
        }

        protected internal UpdateManagerEventArgs(UpdatePayload payload)
        {
            _updateJob = null;
            _updateMessage = null;
            _updateException = null;
            _updateSchema = null;
            _updatePayload = payload;
            _updatePercentage = 0;
        }

        /// <summary>
        /// Used for DownloadProgress events, with all object properties left null.
        /// </summary>
        protected internal UpdateManagerEventArgs(int percent)
        {
            _updateJob = null;
            _updateMessage = null;
            _updateException = null;
            _updateSchema = null;
            _updatePayload = null;
            _updatePercentage = percent;
        }

        public UpdateJob UpdateJob
        {
            get { return _updateJob; }
        }

        public UpdateMessage UpdateMessage
        {
            get { return _updateMessage; }
        }

        /// <summary>
        /// Meaningful only when UpdateException is set; otherwise it returns Error404 as the enum
        /// default.
        /// </summary>
        public FailureReason Failure
        {
            get { return _failure; }
        }

        public UpdateException UpdateException
        {
            get { return _updateException; }
        }

        public UpdateSchema UpdateSchema
        {
            get { return _updateSchema; }
        }

        public UpdatePayload UpdatePayload
        {
            get { return _updatePayload; }
        }
        public int Percent
        {
            get { return _updatePercentage; }
        }
    }
}
