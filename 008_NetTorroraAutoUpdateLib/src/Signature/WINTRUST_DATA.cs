/*
 * Builds the request that native trust verification reads: which file to check (copied into
 * unmanaged memory that Dispose releases), with no UI and no revocation check of the whole chain.
 * Every pointer is an IntPtr, so the marshaller has nothing to free when it overwrites the copy.
 */
using System;
using System.Runtime.InteropServices;

namespace Net.Torrora.AutoUpdateLib.Signature
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct WINTRUST_DATA : IDisposable
	{
		public uint cbStruct;
		public IntPtr pPolicyCallbackData;
		public IntPtr pSIPClientData;
		public UiChoice dwUIChoice;
		public RevocationCheckFlags fdwRevocationChecks;
		public UnionChoice dwUnionChoice;
		public IntPtr pFile;
		public StateAction dwStateAction;
		public IntPtr hWVTStateData;
		public IntPtr pwszURLReference;
		public TrustProviderFlags dwProvFlags;
		public UIContext dwUIContext;

		public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
		{
			cbStruct = (uint) Marshal.SizeOf(typeof (WINTRUST_DATA));
			pPolicyCallbackData = IntPtr.Zero;
			pSIPClientData = IntPtr.Zero;
			dwUIChoice = UiChoice.NoUI;
			fdwRevocationChecks = RevocationCheckFlags.None;
			dwUnionChoice = UnionChoice.File;
			pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (WINTRUST_FILE_INFO)));
			Marshal.StructureToPtr(fileInfo, pFile, false);
			dwStateAction = StateAction.Ignore;
			hWVTStateData = IntPtr.Zero;
			pwszURLReference = IntPtr.Zero;
			dwProvFlags = TrustProviderFlags.RecovationCheckChainExcludeRoot;
			dwUIContext = UIContext.Execute;
		}

		public void Dispose()
		{
			// Frees the marshalled file path, then the file info itself.
			if (pFile != IntPtr.Zero)
			{
				Marshal.DestroyStructure(pFile, typeof (WINTRUST_FILE_INFO));
				Marshal.FreeHGlobal(pFile);
				pFile = IntPtr.Zero;
			}
		}
	}
}
