/*
 * Managed declarations of COM interfaces used to host an ActiveX control: IOleObject and
 * IOleClientSite for embedding, two shapes of the same service provider interface, and the remote
 * media services interface a player control can query from its host. Each is ComImport with a
 * fixed Guid and InterfaceIsIUnknown, so the runtime calls methods by vtable slot in declaration
 * order; members must never be reordered, removed or inserted. HResults holds the standard COM
 * status codes that PreserveSig methods return, and DVASPECT holds the drawing aspects passed to
 * GetMiscStatus.
 */
using System;
using System.Runtime.InteropServices;

namespace Torrora.UI.MediaSync.Controls.Com
{
    /// <summary>
    /// Predefined HRESULT values
    /// </summary>
    public enum HResults
    {
        /// <summary>
        /// Ok
        /// </summary>
        S_OK = 0x00000000,
        /// <summary>
        /// False
        /// </summary>
        S_FALSE = 0x00000001,
        /// <summary>
        /// No Interface
        /// </summary>
        E_NOINTERFACE = unchecked((int)0x80004002),
        /// <summary>
        /// Not Implemented
        /// </summary>
        E_NOTIMPL = unchecked((int)0x80004001),
    }

    /// <summary>
    /// Dual Format Flags
    /// </summary>
    /// <remarks>Only included frequently used ones.</remarks>
    public enum DVASPECT
    {
        /// <summary>
        /// Contents
        /// </summary>
        Content = 1,
        /// <summary>
        /// Thumbnail
        /// </summary>
        Thumbnail = 2,
        /// <summary>
        /// Icon
        /// </summary>
        Icon = 4,
        /// <summary>
        /// Doc printing
        /// </summary>
        DocPrint = 8
    }

    /// <summary>
    /// Interop for OleObject
    /// http://support.microsoft.com/default.aspx?scid=kb;EN-US;q247170
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000112-0000-0000-C000-000000000046"), ComVisible(true)]
    public interface IOleObject
    {
        /// <summary>
        /// Slot order follows IOleObject exactly, and this method must stay first after the
        /// IUnknown slots the runtime supplies.
        /// </summary>
        void SetClientSite(IOleClientSite pClientSite);

        [return: MarshalAs(UnmanagedType.Interface)]
        IOleClientSite GetClientSite();

        /// <summary>
        /// LPWStr marshals the container names as null-terminated UTF-16 strings.
        /// </summary>
        void SetHostNames(
            [MarshalAs(UnmanagedType.LPWStr)] string szContainerApp,
            [MarshalAs(UnmanagedType.LPWStr)] string szContainerObj);

        void Close(uint dwSaveOption);

        /// <summary>
        /// Monikers are passed as plain object, so no typed moniker interface has to be declared.
        /// </summary>
        void SetMoniker(uint dwWhichMoniker, object pmk);

        [return: MarshalAs(UnmanagedType.Interface)]
        object GetMoniker(uint dwAssign, uint dwWhichMoniker);

        void InitFromData(
            object pDataObject,
            bool fCreation,
            uint dwReserved);

        object GetClipboardData(uint dwReserved);

        /// <summary>
        /// The verb number selects the action the object performs, and the active site is passed as
        /// a COM interface pointer.
        /// </summary>
        void DoVerb(
            uint iVerb,
            uint lpmsg,
            [MarshalAs(UnmanagedType.Interface)] object pActiveSite,
            uint lindex,
            uint hwndParent,
            uint lprcPosRect);

        [return: MarshalAs(UnmanagedType.Interface)]
        object EnumVerbs();

        void Update();

        /// <summary>
        /// PreserveSig hands back the raw HRESULT as an HResults value; without it S_OK and S_FALSE
        /// would both return normally and the caller could not tell them apart.
        /// </summary>
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.U4)]
        HResults IsUpToDate();

        /// <summary>
        /// Without PreserveSig, the runtime turns a failing HRESULT into an exception and returns
        /// the out value as the method result.
        /// </summary>
        Guid GetUserClassID();

        [return: MarshalAs(UnmanagedType.LPWStr)]
        string GetUserType(uint dwFormOfType
            /* [I] USERCLASSTYPE_FULL  full name only
                    USERCLASSTYPE_SHORT short name only
                    USERCLASSTYPE_APPNAME fail if the appname string isn't there
            */
        );

        /// <summary>
        /// Set the extents
        /// </summary>
        /// <param name="dwDrawAspect">Dual Format ID</param>
        /// <param name="psizel">Extent</param>
        void SetExtent(uint dwDrawAspect, [MarshalAs(UnmanagedType.Interface)] object psizel);

        /// <summary>
        /// Get the extensts
        /// </summary>
        /// <param name="dwDrawAspect">ID for the dual format</param>
        /// <returns>The extent</returns>
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetExtent(uint dwDrawAspect);

        /// <summary>
        /// Returns the connection cookie that must later be passed to Unadvise to end this same
        /// subscription.
        /// </summary>
        uint Advise([MarshalAs(UnmanagedType.Interface)] object pAdvSink);

        void Unadvise(uint dwConnection);

        /// <summary>
        /// The container enumerates its advises on the OLE object it manages
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.Interface)]
        object EnumAdvise();

        /// <summary>
        /// The container retrieves certain miscellaneous status bits of the OLE object it manages
        /// </summary>
        /// <param name="dwAspect">The display aspect of the OLE object of interest (Dual Format)</param>
        /// <returns>The status bits that apply to the specified aspect of the object</returns>
        uint GetMiscStatus([MarshalAs(UnmanagedType.U4)]DVASPECT dwAspect);

        /// <summary>
        /// The container sets the color scheme to be used when OLE object activates user interface tools
        /// </summary>
        /// <param name="pLogpal">A pointer to LOGPALETTE retrieved from IOlecontrolSite interface</param>
        void SetColorScheme([MarshalAs(UnmanagedType.Interface)] object pLogpal);
    }

    /// <summary>
    /// Interop for OleClientSite
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000118-0000-0000-C000-000000000046"), ComVisible(true)]
    public interface IOleClientSite
    {
        /// <summary>
        /// IOleClientSite has its own Guid and vtable; the embedded object calls these methods on
        /// its container.
        /// </summary>
        void SaveObject();

        [return: MarshalAs(UnmanagedType.Interface)]
        object GetMoniker(uint dwAssign, uint dwWhichMoniker);

        [return: MarshalAs(UnmanagedType.Interface)]
        object GetContainer();

        void ShowObject();

        /// <summary>
        /// A bool parameter marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        void OnShowWindow(bool fShow);

        void RequestNewObjectLayout();
    }

    /// <summary>
    /// Interop for IOleServiceProvider
    /// </summary>
    [ComImport, Guid("6d5140c1-7436-11ce-8034-00aa006009fa"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComVisible(true)]
    public interface IOleServiceProvider
    {
        /// <summary>
        /// Returns the service as a raw IntPtr, so the runtime does not wrap it and the caller owns
        /// that interface reference.
        /// </summary>
        IntPtr QueryService(
            ref Guid guidService,
            ref Guid riid);
    }

    /// <summary>
    /// BadIOleServiceProvider as discussed in the Secrets of OLE Controls Containment book
    /// </summary>
    [ComImport(), Guid("6d5140c1-7436-11ce-8034-00aa006009fa"), ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface BadIOleServiceProvider
    {
        /// <summary>
        /// Same Guid as IOleServiceProvider, but it returns object, so the runtime wraps the result
        /// and manages its reference count; only the managed return shape differs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        object QueryService(ref System.Guid guidService, ref System.Guid riid);
    }

    /// <summary>
    /// Remote Media Services Interface definition for use with WMP 10
    /// </summary>
    [ComImport(), Guid("CBB92747-741F-44fe-AB5B-F1A48F3B2A59"), ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IWMPRemoteMediaServices
    {
        /// <summary>
        /// A BStr return is converted to a string and the native string is freed by the marshaler.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetServiceType();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetApplicationName();

        /// <summary>
        /// PreserveSig lets an implementation return E_NOTIMPL or another status as an HResults
        /// value instead of throwing, and IDispatch marshals the out object as a dispatch
        /// interface.
        /// </summary>
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.U4)]
        HResults GetScriptableObject([MarshalAs(UnmanagedType.BStr)]out string name,
            [MarshalAs(UnmanagedType.IDispatch)]out object dispatch);

        /// <summary>
        /// Also PreserveSig, so the implementation reports its answer as an HResults value.
        /// </summary>
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.U4)]
        HResults GetCustomUIMode([MarshalAs(UnmanagedType.BStr)]out string file);
    }
}
