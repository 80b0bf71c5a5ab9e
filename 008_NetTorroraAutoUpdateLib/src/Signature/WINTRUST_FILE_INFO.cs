/*
 * Builds the file description that native trust-verification calls read: the file path plus an
 * optional subject GUID, which is copied into unmanaged memory that Dispose later releases.
 */
using System;
using System.Runtime.InteropServices;

namespace Net.Torrora.AutoUpdateLib.Signature
{
	// use a struct because we know we won't be returning null from methods
	// that return this structure for wintrust.
	[StructLayout(LayoutKind.Sequential)]
	internal struct WINTRUST_FILE_INFO : IDisposable
	{
		public uint cbStruct;
		[MarshalAs(UnmanagedType.LPTStr)] public string pcwszFilePath;
		public IntPtr hFile;
		public IntPtr pgKnownSubject;

		public WINTRUST_FILE_INFO(string fileName, Guid subject)
		{
			// Native code reads cbStruct to learn which fields are present, so it is taken from
			// the marshalled size of this struct rather than written by hand.
			cbStruct = (uint) Marshal.SizeOf(typeof (WINTRUST_FILE_INFO));
			pcwszFilePath = fileName;

			if (subject != Guid.Empty)
			{
				pgKnownSubject = Marshal.AllocHGlobal((Marshal.SizeOf(typeof (Guid))));
				Marshal.StructureToPtr(subject, pgKnownSubject, true);
			}
			else
			{
				pgKnownSubject = IntPtr.Zero;
			}

			hFile = IntPtr.Zero;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			// Copies of this struct share one pgKnownSubject pointer, so Dispose should run on
			// only one of them. An empty subject left the pointer zero, so nothing is freed.
			if (pgKnownSubject != IntPtr.Zero)
			{
				Marshal.DestroyStructure(pgKnownSubject, typeof (Guid));
				Marshal.FreeHGlobal(pgKnownSubject);
			}
		}
	}
}
