/*
 * Answers the embedded media player's questions about its host. The service type is always the
 * string Remote, and the application name is the running process's name. Requests for a scriptable
 * object or a custom UI file are declined with E_NOTIMPL and null outputs.
 * RemoteWindowsMediaPlayer creates one instance for each matching QueryService call and hands it
 * to COM as IWMPRemoteMediaServices. ClassInterfaceType.None exposes only that interface.
 */
namespace Torrora.UI.MediaSync.Controls.Com
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Described host information for the Windows Media Player control
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    internal class MediaPlayerHostInfo : IWMPRemoteMediaServices
    {
        /// <summary>
        /// Gets the service type.
        /// </summary>
        /// <returns>Service Type</returns>
        public string GetServiceType()
        {
            return "Remote";
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <returns>The application name</returns>
        public string GetApplicationName()
        {
            // ProcessName gives the current process's name without its file extension.
            return Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Gets the scriptable object.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dispatch">The dispatch.</param>
        /// <returns>Results</returns>
        public HResults GetScriptableObject(out string name, out object dispatch)
        {
            name = null;
            dispatch = null;
            return HResults.E_NOTIMPL;
        }

        /// <summary>
        /// Gets the custom UI mode.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>Results</returns>
        public HResults GetCustomUIMode(out string file)
        {
            file = null;
            return HResults.E_NOTIMPL;
        }
    }
}
