/*
 * Carries an exit code with a ControllerExit notification; MediaSyncMainController raises it with
 * a new instance, so ExitCode holds the enum's default unless set.
 */
namespace Torrora.UI.MediaSync
{
    /// <summary>
    /// Args pass for controller exit event
    /// </summary>
    internal class ControllerExitEventHandlerArgs
    {
        private Program.MusicSyncAppExitCode _exitCode;

        /// <summary>
        /// Gets or sets the exit code.
        /// </summary>
        /// <value>The exit code.</value>
        public Program.MusicSyncAppExitCode ExitCode
        {
            get { return this._exitCode; }
            set { this._exitCode = value; }
        }
    }
}
