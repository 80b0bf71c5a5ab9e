/*
 * The coclass interfaces of the device-monitoring COM component: each carries the GUID of its
 * default interface and names the class that creates it, so "new BBDeviceFileAccessMonitor()"
 * makes the component. Also the volume and application objects the component hands out, and the
 * .NET event interface of the monitor.
 */
namespace BBDeviceFileAccessLib
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("DBEC381E-F3BC-462F-B6DC-34B6DFBABE20"), CoClass(typeof(BBDeviceClass))]
    public interface BBDevice : IBBDevice
    {
    }

    [ComImport, Guid("777ECA85-1752-442D-AD41-79C19F0F7632"), CoClass(typeof(BBDeviceInfoClass))]
    public interface BBDeviceInfo : IBBDeviceInfo
    {
    }

    [ComImport, Guid("0BC0118B-BE2F-4EC7-9AC0-C972717ECB9A"), CoClass(typeof(BBDevicesClass))]
    public interface BBDevices : IBBDevices
    {
    }

    [ComImport, Guid("CE7F3D0E-7C99-48F2-9691-76156A5BC407"), CoClass(typeof(BBMassStorageVolumesClass))]
    public interface BBMassStorageVolumes : IBBMassStorageVolumes
    {
    }

    [ComImport, Guid("F791D7E0-B063-4F67-877B-5FE44BC6E8C5"), CoClass(typeof(BBDeviceApplicationsClass))]
    public interface BBDeviceApplications : IBBDeviceApplications
    {
    }

    [ComImport, Guid("592E13A3-E8B6-46F0-88E1-4733DC14ABB1"), CoClass(typeof(BBDeviceFileAccessMonitorClass))]
    public interface BBDeviceFileAccessMonitor : IBBDeviceFileAccessMonitor, _IBBDeviceFileAccessMonitorEvents_Event
    {
    }

    /// <summary>
    /// One storage volume of a device (internal memory or media card): its kind, the folder the
    /// volume is mounted at, its size in bytes and whether its medium can be read and written.
    /// </summary>
    public interface BBMassStorageVolume
    {
        MSVOLUME_TYPE GetVolumeType();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRootPath();
        ulong GetCapacity();
        bool IsReady();
    }

    public interface BBDeviceApplication
    {
    }

    /// <summary>
    /// The monitor's callbacks as .NET events; the event provider joins each handler to the COM
    /// connection point.
    /// </summary>
    [ComEventInterface(typeof(_IBBDeviceFileAccessMonitorEvents), typeof(_IBBDeviceFileAccessMonitorEvents_EventProvider)), TypeLibType((short) 0x10), ComVisible(false)]
    public interface _IBBDeviceFileAccessMonitorEvents_Event
    {
        event _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler OnDeviceAttach;
        event _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler OnDeviceDetach;
        event _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler OnDisconnect;
        event _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler OnPasswordRequired;
        event _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler OnVolumeChange;
        event _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler OnWPDeviceChange;
    }

    internal sealed partial class _IBBDeviceFileAccessMonitorEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still in the list and releases the connection point.
        /// </summary>
        ~_IBBDeviceFileAccessMonitorEvents_EventProvider()
        {
            this.ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
