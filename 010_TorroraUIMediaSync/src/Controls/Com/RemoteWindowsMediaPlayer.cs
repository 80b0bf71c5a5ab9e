/*
 * Wraps the ActiveX control identified by the class id in the attribute and in the base
 * constructor call, and makes itself that control's OLE client site. Once AxHost creates the
 * control, AttachInterfaces passes this object to it through SetClientSite. After that the control
 * can ask for services through IOleServiceProvider, and a request for the remote media services
 * interface is answered with a fresh MediaPlayerHostInfo. All other client-site calls fail with
 * the not-implemented HRESULT carried by a COMException.
 */
namespace Torrora.UI.MediaSync.Controls.Com
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Torrora.Application.Logging;
    using Torrora.Application.Utilities.Constants;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [AxHost.Clsid("{6bf52a52-394a-11d3-b153-00c04f79faa6}")]
    public class RemoteWindowsMediaPlayer : AxHost, IOleServiceProvider, IOleClientSite
    {
        /// <summary>
        /// Passes the class id to AxHost, which creates the control from it.
        /// </summary>
        public RemoteWindowsMediaPlayer() : base("6bf52a52-394a-11d3-b153-00c04f79faa6")
        {
        }

        /// <summary>
        /// Event signaling that the interfaces have been attached.
        /// </summary>
        public event EventHandler AttachInterfacesComplete;

        #region Interface Implementations

        void IOleClientSite.SaveObject()
        {
            // Not needed. Player doesn't support embedding and linking.

            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        object IOleClientSite.GetMoniker(uint dwAssign, uint dwWhichMoniker)
        {
            // Not needed. Player doesn't support embedding and linking.

            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        /// <summary>
        /// Fails like the other client-site members; COM interop turns the COMException's error
        /// code into the HRESULT the control receives.
        /// </summary>
        object IOleClientSite.GetContainer()
        {
            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        void IOleClientSite.ShowObject()
        {
            // Not needed. Player doesn't support embedding and linking.

            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        void IOleClientSite.OnShowWindow(bool fShow)
        {
            // Not needed. Player doesn't support embedding and linking.

            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        void IOleClientSite.RequestNewObjectLayout()
        {
            // Not needed. Player doesn't support embedding and linking.

            throw new COMException("Not Implemented", (int)HResults.E_NOTIMPL);
        }

        #endregion

        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the created control. Casting it to IOleObject and setting this
                // object as its client site is what lets the control reach QueryService below.
                IOleObject item = (IOleObject)(GetOcx());
                item.SetClientSite(this);

                // Raised with a null sender and null arguments, and only after SetClientSite
                // succeeded. Any exception is logged and not rethrown, so in that case subscribers
                // get no notification.
                if (AttachInterfacesComplete != null)
                    AttachInterfacesComplete(null, null);
            }
            catch(Exception exc)
            {
                LogManager.BBMSLogger.WriteExceptionToLog(exc, LogConstants.LOG_ID_DATASOURCE_ATTACH_ERROR);
            }
        }

        /// <summary>
        /// make sure the guidService is guidWMPRemoteMediaServices 
        /// and riid is IID_IWMPRemoteMediaServices
        /// </summary>
        /// <param name="guidService"></param>
        /// <param name="riid"></param>
        /// <returns></returns>
        IntPtr IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid)
        {
            // A match on the requested interface id gets a new MediaPlayerHostInfo, marshalled as
            // a COM interface pointer for IWMPRemoteMediaServices.
            if (riid == new Guid("cbb92747-741f-44fe-ab5b-f1a48f3b2a59"))
            {
                IWMPRemoteMediaServices mediaPlayerHostInfo = new MediaPlayerHostInfo();
                return Marshal.GetComInterfaceForObject(mediaPlayerHostInfo, typeof(IWMPRemoteMediaServices));
            }

            // Every other interface request fails with the no-interface HRESULT.
            throw new COMException("No Interface", (int)HResults.E_NOINTERFACE);
        }
    }
}
