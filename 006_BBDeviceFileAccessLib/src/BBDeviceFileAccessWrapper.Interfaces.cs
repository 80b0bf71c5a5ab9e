/*
 * Declares the managed side of a native device-monitoring COM component, so .NET code can call it
 * and receive its callbacks. A client gets the monitor interface, reads its version, and walks the
 * connected devices and then each device's storage volumes with foreach. It can also start desktop
 * integration with a PIN. Callbacks arrive through the event interface, which passes device,
 * volume and event-code values typed by the enums below. The delegates mirror those callbacks one
 * for one, and the numeric enum values must match the native component.
 */
namespace BBDeviceFileAccessLib
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With no InterfaceType attribute, the runtime calls this interface through vtable slots in
    /// declaration order, so reordering or inserting members would call the wrong native method.
    /// </summary>
    [ComImport, TypeLibType((short) 0x10c0), Guid("592E13A3-E8B6-46F0-88E1-4733DC14ABB1")]
    public interface IBBDeviceFileAccessMonitor
    {
        /// <summary>
        /// The native BSTR result is converted to a managed string by the interop marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Version();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BBDevices ConnectedDevices();
        /// <summary>
        /// PIN passes as a plain 32-bit unsigned value, and connInfo is marshaled to a BSTR for the
        /// duration of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void InitializeDesktopIntegration([In] uint PIN, [In, MarshalAs(UnmanagedType.BStr)] string connInfo);
    }

    [ComImport, Guid("777ECA85-1752-442D-AD41-79C19F0F7632"), TypeLibType((short) 0x10c0)]
    public interface IBBDeviceInfo
    {
        /// <summary>
        /// Returns the volume collection for one device, which can then be enumerated through
        /// IBBMassStorageVolumes.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BBMassStorageVolumes GetMassStorageVolumes();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetModel();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        MSENCRYPT_STATE GetEncryptionState();
    }

    [ComImport, Guid("0BC0118B-BE2F-4EC7-9AC0-C972717ECB9A"), TypeLibType((short) 0x10c0)]
    public interface IBBDevices : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator id, and the custom marshaler wraps the native
        /// enumerator as an IEnumerator so foreach works. The "new" modifier gives this interface
        /// its own GetEnumerator that hides the one from IEnumerable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        [return: 
            MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("CE7F3D0E-7C99-48F2-9691-76156A5BC407"), TypeLibType((short) 0x10c0)]
    public interface IBBMassStorageVolumes : IEnumerable
    {
        /// <summary>
        /// Same enumerator mapping as in IBBDevices, applied here to volume collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The values are fixed by the native side, so casting an integer received from the component
    /// yields the matching member.
    /// </summary>
    public enum MSENCRYPT_STATE
    {
        MSENCRYPT_ENCRYPTED = 2,
        MSENCRYPT_NOT_ENCRYPTED = 1,
        MSENCRYPT_UNKNOWN = 0
    }

    /// <summary>
    /// Members are listed out of numeric order; only the explicit numbers matter, running 1 to 4.
    /// </summary>
    public enum MSVOLUME_EVENT
    {
        MSVOLUMEEVENT_MEDIA_MOUNTED = 3,
        MSVOLUMEEVENT_MEDIA_REMOVED = 4,
        MSVOLUMEEVENT_VOLUME_ARRIVED = 1,
        MSVOLUMEEVENT_VOLUME_REMOVED = 2
    }

    public enum MSVOLUME_TYPE
    {
        /// <summary>
        /// 255 stands apart from the specific kinds 0 to 2, so code should test for it by equality.
        /// </summary>
        MSVOLUME_ALL = 0xff,
        MSVOLUME_INTERNAL = 1,
        MSVOLUME_REMOVABLE = 2,
        MSVOLUME_UNKNOWN = 0
    }

    public enum WPDEVICE_EVENT
    {
        WPDEVICEEVENT_DEVICE_ARRIVED = 1,
        WPDEVICEEVENT_DEVICE_REMOVED = 2
    }

    /// <summary>
    /// A client implements this interface to receive callbacks, and each callback is identified by
    /// its DispId. Changing a DispId or a signature breaks delivery of that event.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1000), InterfaceType((short) 2), Guid("C84C8D8D-B40C-4889-A5F6-37076A6192BA")]
    public interface _IBBDeviceFileAccessMonitorEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnDeviceAttach([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnDeviceDetach([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void OnDisconnect([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);
        /// <summary>
        /// Because pPassword is out, every implementation must assign it before returning. PIN,
        /// maxAttempts and attempt are supplied by the component for each prompt.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void OnPasswordRequired([In] uint PIN, [In] ushort maxAttempts, [In] ushort attempt, [MarshalAs(UnmanagedType.BStr)] out string pPassword);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnVolumeChange([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice, [In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_EVENT")] BBDeviceFileAccessLib.MSVOLUME_EVENT @event, [In, MarshalAs(UnmanagedType.Interface)] BBMassStorageVolume pVolume);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnWPDeviceChange([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice, [In, ComAliasName("BBDeviceFileAccessLib.WPDEVICE_EVENT")] BBDeviceFileAccessLib.WPDEVICE_EVENT @event);
    }

    /// <summary>
    /// Each delegate copies the matching event method's parameters and marshaling exactly, so
    /// handlers can be bound to the callbacks. ComVisible(false) keeps the delegates from being
    /// exposed to COM.
    /// </summary>
    [Serializable, ComVisible(false)]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);

    [Serializable, ComVisible(false)]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);

    [ComVisible(false), Serializable]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice);

    /// <summary>
    /// As with the interface method, a handler of this delegate must set pPassword on every path.
    /// </summary>
    [Serializable, ComVisible(false)]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler([In] uint PIN, [In] ushort maxAttempts, [In] ushort attempt, [MarshalAs(UnmanagedType.BStr)] out string pPassword);

    [Serializable, ComVisible(false)]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice, [In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_EVENT")] BBDeviceFileAccessLib.MSVOLUME_EVENT @event, [In, MarshalAs(UnmanagedType.Interface)] BBMassStorageVolume pVolume);

    [Serializable, ComVisible(false)]
    public delegate void _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] BBDevice pDevice, [In, ComAliasName("BBDeviceFileAccessLib.WPDEVICE_EVENT")] BBDeviceFileAccessLib.WPDEVICE_EVENT @event);

    /// <summary>
    /// Carries the same names and values as MSENCRYPT_STATE, so a cast between the two keeps the
    /// meaning.
    /// </summary>
    public enum __MIDL___MIDL_itf_BBDeviceFileAccess_0000_0000_0001
    {
        MSENCRYPT_UNKNOWN = 0,
        MSENCRYPT_NOT_ENCRYPTED = 1,
        MSENCRYPT_ENCRYPTED = 2
    }

    public enum __MIDL___MIDL_itf_BBDeviceFileAccess_0000_0000_0002
    {
        MSVOLUME_UNKNOWN = 0,
        MSVOLUME_INTERNAL = 1,
        MSVOLUME_REMOVABLE = 2,
        MSVOLUME_ALL = 0xff
    }

    public enum __MIDL___MIDL_itf_BBDeviceFileAccess_0000_0000_0003
    {
        MSVOLUMEEVENT_VOLUME_ARRIVED = 1,
        MSVOLUMEEVENT_VOLUME_REMOVED = 2,
        MSVOLUMEEVENT_MEDIA_MOUNTED = 3,
        MSVOLUMEEVENT_MEDIA_REMOVED = 4
    }

    public enum __MIDL___MIDL_itf_BBDeviceFileAccess_0000_0000_0004
    {
        WPDEVICEEVENT_DEVICE_ARRIVED = 1,
        WPDEVICEEVENT_DEVICE_REMOVED = 2
    }

    /// <summary>
    /// USB modes have no named counterpart enum, so this is the only declaration of values 0 to 2,
    /// listed here out of order.
    /// </summary>
    public enum __MIDL___MIDL_itf_BBDeviceFileAccess_0000_0001_0001
    {
        USBMODE_MTP = 2,
        USBMODE_UNKNOWN = 0,
        USBMODE_USBMS = 1
    }
}
