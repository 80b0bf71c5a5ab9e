/*
 * Bridges the device-access COM component into .NET, for both calls and events. The event provider
 * wraps a COM connection-point container and finds the connection point for the monitor's event
 * interface only when the first handler is added. For each handler added, it creates a separate
 * sink helper, advises that sink and keeps it with its cookie in one list shared by all six
 * events. The COM source calls every advised sink, and each sink passes the call on only through
 * the one delegate it holds. Removing a handler unadvises the first sink whose delegate equals it,
 * and the connection point is released when the list empties.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace BBDeviceFileAccessLib
{
	/// <summary>
	/// Receives every event call from the COM source for one subscription; the provider sets
	/// exactly one delegate per instance, so the other five callbacks return without effect.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IBBDeviceFileAccessMonitorEvents_SinkHelper : _IBBDeviceFileAccessMonitorEvents
	{
		/// <summary>
		/// Public so the provider can fill the field after Advise and compare it in remove; on any
		/// one sink only one of these six is ever non-null.
		/// </summary>
		public _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler m_OnDeviceAttachDelegate;
		public _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler m_OnDeviceDetachDelegate;
		public _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler m_OnDisconnectDelegate;
		public _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler m_OnPasswordRequiredDelegate;
		public _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler m_OnVolumeChangeDelegate;
		public _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler m_OnWPDeviceChangeDelegate;
		/// <summary>
		/// Cookie from IConnectionPoint.Advise for this sink. Remove passes it to Unadvise to end
		/// this subscription only; it stays zero until Advise succeeds.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Calls the attach handler if this sink holds one; sinks advised for other events receive
		/// the call too and do nothing.
		/// </summary>
		public void OnDeviceAttach(BBDevice device)
		{
			// Reads the field once, so the null test and the call use the same delegate.
			_IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler handler = this.m_OnDeviceAttachDelegate;
			if (handler != null)
			{
				handler(device);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Same forwarding rule as attach, for the detach delegate.
		/// </summary>
		public void OnDeviceDetach(BBDevice device)
		{
			_IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler handler = this.m_OnDeviceDetachDelegate;
			if (handler != null)
			{
				handler(device);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Same forwarding rule, for the disconnect delegate.
		/// </summary>
		public void OnDisconnect(BBDevice device)
		{
			_IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler handler = this.m_OnDisconnectDelegate;
			if (handler != null)
			{
				handler(device);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// The COM out parameter goes to the handler as out, so whatever the handler assigns goes
		/// back to the component as the password. With no handler set, no password (null) goes
		/// back.
		/// </summary>
		public void OnPasswordRequired(uint pin, ushort maxAttempts, ushort attempt, out string password)
		{
			_IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler handler = this.m_OnPasswordRequiredDelegate;
			if (handler != null)
			{
				handler(pin, maxAttempts, attempt, out password);
			}
			else
			{
				password = null;
				return;
			}
		}

		/// <summary>
		/// Passes the device, the kind of volume event and the volume on unchanged.
		/// </summary>
		public void OnVolumeChange(BBDevice device, MSVOLUME_EVENT volumeEvent, BBMassStorageVolume volume)
		{
			_IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler handler = this.m_OnVolumeChangeDelegate;
			if (handler != null)
			{
				handler(device, volumeEvent, volume);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Passes the device and its event kind on unchanged.
		/// </summary>
		public void OnWPDeviceChange(BBDevice device, WPDEVICE_EVENT deviceEvent)
		{
			_IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler handler = this.m_OnWPDeviceChangeDelegate;
			if (handler != null)
			{
				handler(device, deviceEvent);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Internal, so only the provider creates sinks; a new sink starts with cookie zero and no
		/// delegate.
		/// </summary>
		internal _IBBDeviceFileAccessMonitorEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnDeviceAttachDelegate = null;
			this.m_OnDeviceDetachDelegate = null;
			this.m_OnDisconnectDelegate = null;
			this.m_OnPasswordRequiredDelegate = null;
			this.m_OnVolumeChangeDelegate = null;
			this.m_OnWPDeviceChangeDelegate = null;
		}
	}

	internal sealed partial class _IBBDeviceFileAccessMonitorEvents_EventProvider : _IBBDeviceFileAccessMonitorEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor; Init needs it to look up the connection point again after
		/// each full release.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One sink per added handler, for all events, in the order added. It is null before the
		/// first add and again after the last sink is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null until the first add and again after release; every add accessor tests it and calls
		/// Init, so adding after a full release reconnects.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Looks up the connection point for the event interface and starts an empty sink list;
		/// reached only when the connection point is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// The event interface ID, built from its 16 raw bytes; it must match the interface the
			// COM source exposes through its container.
			Guid riid = new Guid(new byte[] { 141, 141, 76, 200, 12, 180, 137, 72, 165, 246, 55, 7, 106, 97, 146, 186 });
			this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each add makes its own sink and COM subscription instead of combining delegates. Adding
		/// the same handler twice gives two sinks and two calls per event; each remove then
		/// detaches one of them.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler OnDeviceAttach
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				// Locks on the provider instance, so Init, Advise and the list update happen as
				// one step against adds and removes on any of the six events.
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					// Advise runs before the delegate is stored; if it throws, the sink is never
					// added to the list. A callback that arrives before the assignment finds a
					// null delegate and does nothing.
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnDeviceAttachDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					// A remove before any add, or after the last sink was released, finds a null
					// list and does nothing.
					if (this.m_aEventSinkHelpers != null)
					{
						// count is the size before any removal; the loop stops at the first match,
						// so the old value never indexes past the shortened list.
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								// Matches by delegate equality; a handler that was never added, or
								// a sink for another event, is passed over.
								if ((sinkHelper.m_OnDeviceAttachDelegate != null) && sinkHelper.m_OnDeviceAttachDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// Because count was read before RemoveAt, count <= 1 means the
									// list has just become empty. Example: with two sinks, the
									// first remove sees count 2 and keeps the connection point;
									// the next sees count 1, releases it and clears both fields.
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same add and remove pattern as attach, for the detach delegate; its sinks share the one
		/// list and connection point with the other events.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler OnDeviceDetach
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnDeviceDetachDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								if ((sinkHelper.m_OnDeviceDetachDelegate != null) && sinkHelper.m_OnDeviceDetachDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same pattern, for the disconnect delegate.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler OnDisconnect
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnDisconnectDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								if ((sinkHelper.m_OnDisconnectDelegate != null) && sinkHelper.m_OnDisconnectDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same pattern, for the password delegate; each added handler gets its own sink and so its
		/// own callback.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler OnPasswordRequired
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnPasswordRequiredDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								if ((sinkHelper.m_OnPasswordRequiredDelegate != null) && sinkHelper.m_OnPasswordRequiredDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same pattern, for the volume-change delegate.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler OnVolumeChange
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnVolumeChangeDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								if ((sinkHelper.m_OnVolumeChangeDelegate != null) && sinkHelper.m_OnVolumeChangeDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same pattern, for the device-change delegate.
		/// </summary>
		public event _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler OnWPDeviceChange
		{
			add
			{
				_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
				System.Threading.Monitor.Enter(this);
				try
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					sinkHelper = new _IBBDeviceFileAccessMonitorEvents_SinkHelper();
					int dwCookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
					sinkHelper.m_dwCookie = dwCookie;
					sinkHelper.m_OnWPDeviceChangeDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					_IBBDeviceFileAccessMonitorEvents_SinkHelper sinkHelper;
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (index < count)
						{
							do
							{
								sinkHelper = (_IBBDeviceFileAccessMonitorEvents_SinkHelper) this.m_aEventSinkHelpers[index];
								if ((sinkHelper.m_OnWPDeviceChangeDelegate != null) && sinkHelper.m_OnWPDeviceChangeDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Casts at once, so an object that is not a connection-point container fails here rather
		/// than at the first add. No COM subscription exists until a handler is added.
		/// </summary>
		public _IBBDeviceFileAccessMonitorEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
		}

		/// <summary>
		/// Runs the finalization logic directly, then suppresses the finalizer so it does not run a
		/// second time.
		/// </summary>
		public void Dispose()
		{
			this.ReleaseSinks();
			System.GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Values follow declaration order: UNKNOWN is 0, USBMS 1, MTP 2.
	/// </summary>
	public enum DEVICE_USBMODE
	{
		USBMODE_UNKNOWN,
		USBMODE_USBMS,
		USBMODE_MTP
	}
	/// <summary>
	/// Late-bound callers reach each method by its DispId, so these numbers must match the
	/// component's type library and the class below.
	/// </summary>
	[ComImport, TypeLibType((short) 0x10c0), Guid("DBEC381E-F3BC-462F-B6DC-34B6DFBABE20")]
	public interface IBBDevice
	{
		[DispId(2)]
		void Connect();
		[DispId(3)]
		void Disconnect();
		[DispId(4)]
		bool IsConnected();
		/// <summary>
		/// Takes the volume type and an on or off flag, and returns a device-info object produced
		/// by the component.
		/// </summary>
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBDeviceInfo EnableUSBMassStorage([In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_TYPE")] MSVOLUME_TYPE volume, [In] bool enable);
		[DispId(6)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBDeviceInfo GetDeviceInfo();
		[DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBMassStorageVolumes GetMassStorageVolumes();
		/// <summary>
		/// Takes only the volume type and no enable flag.
		/// </summary>
		[DispId(9)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBDeviceInfo ForceEnableUSBMassStorage([In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_TYPE")] MSVOLUME_TYPE volume);
		[DispId(11)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBDeviceApplications GetApplications();
		/// <summary>
		/// Looks up one application by the ID string, passed as a BSTR.
		/// </summary>
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.Interface)]
		BBDeviceApplication GetApplication([In, MarshalAs(UnmanagedType.BStr)] string appID);
		/// <summary>
		/// Passes the file name as a BSTR; the install itself runs inside the component.
		/// </summary>
		[DispId(13)]
		void InstallApplication([In, MarshalAs(UnmanagedType.BStr)] string jadFileName);
		/// <summary>
		/// Passes the ID as a BSTR; removal runs inside the component.
		/// </summary>
		[DispId(14)]
		void RemoveApplication([In, MarshalAs(UnmanagedType.BStr)] string appID);
		[DispId(15)]
		uint GetPIN();
		[DispId(16)]
		DEVICE_USBMODE GetUSBMode();
	}
	[ComImport, Guid("F791D7E0-B063-4F67-877B-5FE44BC6E8C5"), TypeLibType((short) 0x10c0)]
	public interface IBBDeviceApplications : System.Collections.IEnumerable
	{
		/// <summary>
		/// DispId -4 is the COM enumerator slot; the custom marshaler turns the returned
		/// IEnumVARIANT into a .NET IEnumerator, so foreach works on the collection.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Methods are extern with no managed body: the runtime creates the COM object from this class
	/// GUID and routes each call to it by the matching DispId.
	/// </summary>
	[ComImport, Guid("0D1FD3C2-0A9D-4B2F-8814-AFF11AFCFD66"), ClassInterface(ClassInterfaceType.None)]
	public class BBDeviceClass : IBBDevice, BBDevice
	{
		[DispId(2)]
		public extern virtual void Connect();
		[DispId(3)]
		public extern virtual void Disconnect();
		[DispId(4)]
		public extern virtual bool IsConnected();
		[DispId(5)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDeviceInfo EnableUSBMassStorage([In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_TYPE")] MSVOLUME_TYPE volume, [In] bool enable);
		[DispId(6)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDeviceInfo GetDeviceInfo();
		[DispId(7)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBMassStorageVolumes GetMassStorageVolumes();
		[DispId(9)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDeviceInfo ForceEnableUSBMassStorage([In, ComAliasName("BBDeviceFileAccessLib.MSVOLUME_TYPE")] MSVOLUME_TYPE volume);
		[DispId(11)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDeviceApplications GetApplications();
		[DispId(12)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDeviceApplication GetApplication([In, MarshalAs(UnmanagedType.BStr)] string appID);
		[DispId(13)]
		public extern virtual void InstallApplication([In, MarshalAs(UnmanagedType.BStr)] string jadFileName);
		[DispId(14)]
		public extern virtual void RemoveApplication([In, MarshalAs(UnmanagedType.BStr)] string appID);
		[DispId(15)]
		public extern virtual uint GetPIN();
		[DispId(16)]
		public extern virtual DEVICE_USBMODE GetUSBMode();
	}

	/// <summary>
	/// Enumerable wrapper over the component's application list, using the same enumerator
	/// marshaling.
	/// </summary>
	[Guid("B62A190D-5071-4B84-9863-A2EC49906B98"), ComImport, ClassInterface(ClassInterfaceType.None)]
	public class BBDeviceApplicationsClass : IBBDeviceApplications, BBDeviceApplications, System.Collections.IEnumerable
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Exposes only volume listing, here at DispId 11 rather than the device's 7.
	/// </summary>
	[ComImport, Guid("3B4A4BB1-92CF-4773-B189-E29A305D83B7"), ClassInterface(ClassInterfaceType.None)]
	public class BBDeviceInfoClass : IBBDeviceInfo, BBDeviceInfo
	{
		[DispId(11)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBMassStorageVolumes GetMassStorageVolumes();
		[DispId(12)] [return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string GetModel();
		[DispId(13)]
		public extern virtual MSENCRYPT_STATE GetEncryptionState();
	}

	/// <summary>
	/// Enumerable wrapper over the connected-device list, using the same enumerator marshaling.
	/// </summary>
	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("70CEC744-0FCA-4669-B331-48C716AD4359")]
	public class BBDevicesClass : IBBDevices, BBDevices, System.Collections.IEnumerable
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// Enumerable wrapper over the mass-storage volume list, using the same enumerator marshaling.
	/// </summary>
	[Guid("9AE0761C-D6D6-497B-82B7-4C132BC55DF4"), ComImport, ClassInterface(ClassInterfaceType.None)]
	public class BBMassStorageVolumesClass : IBBMassStorageVolumes, BBMassStorageVolumes, System.Collections.IEnumerable
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public extern virtual System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// ComSourceInterfaces names the event interface, so the runtime can link .NET event
	/// subscriptions on this class to an event provider over the COM connection point.
	/// </summary>
	[Guid("7C2A1B88-8A49-4432-A8DA-863F6ECA16DE"), ComImport, ComSourceInterfaces("BBDeviceFileAccessLib._IBBDeviceFileAccessMonitorEvents\0\0"), ClassInterface(ClassInterfaceType.None), TypeLibType((short) 2)]
	public class BBDeviceFileAccessMonitorClass : IBBDeviceFileAccessMonitor, BBDeviceFileAccessMonitor, _IBBDeviceFileAccessMonitorEvents_Event
	{
		/// <summary>
		/// Returns the component's version text as a BSTR.
		/// </summary>
		[DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
		public extern virtual string Version();
		/// <summary>
		/// Returns the device collection from the component, which can be enumerated with foreach.
		/// </summary>
		[DispId(2)] [return: MarshalAs(UnmanagedType.Interface)]
		public extern virtual BBDevices ConnectedDevices();
		/// <summary>
		/// Takes a numeric PIN and a connection-info string and passes both to the component
		/// unchanged.
		/// </summary>
		[DispId(3)]
		public extern virtual void InitializeDesktopIntegration([In] uint PIN, [In, MarshalAs(UnmanagedType.BStr)] string connInfo);

		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler OnDeviceAttach;
		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler OnDeviceDetach;
		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler OnDisconnect;
		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler OnPasswordRequired;
		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler OnVolumeChange;
		public extern virtual event _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler OnWPDeviceChange;
	}
}
