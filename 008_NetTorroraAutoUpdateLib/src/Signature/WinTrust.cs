/*
 * Declares managed mirrors of native WinTrust and CryptoAPI signer structures, plus the integer
 * option sets used with them. Each struct lists its fields in the native order so the marshaller
 * can copy them one by one. Byte blobs and attribute lists travel as a count paired with a raw
 * pointer into native memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Net.Torrora.AutoUpdateLib.Signature
{
    /// <summary>
    /// The bytes stay in native memory, so read them through pbData with cbData as the length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CRYPTOAPI_BLOB
    {
        public uint cbData;
        public IntPtr pbData;
    }
    
	/// <summary>
	/// Issuer and SerialNumber together identify the signing certificate, while AuthAttrs and
	/// UnauthAttrs hold the signer's signed and unsigned attribute sets.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
    internal struct CMSG_SIGNER_INFO
    {
        public uint dwVersion;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPTOAPI_BLOB Issuer;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPTOAPI_BLOB SerialNumber;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPTOAPI_BLOB EncryptedHash;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPT_ATTRIBUTES AuthAttrs;

        [MarshalAs(UnmanagedType.Struct)]
        public CRYPT_ATTRIBUTES UnauthAttrs;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct _CRYPT_ATTRIBUTE
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string pszObjId;
        public uint cValue;

        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
		public CRYPTOAPI_BLOB[] rgValue;
    }
}

namespace Net.Torrora.AutoUpdateLib
{
	internal enum AllocMethod
    {
        HGlobal,
        CoTaskMem
    };

    /// <summary>
    /// Numbering starts at 1 so each member equals the native constant it is sent as; reordering
    /// the members would change the values passed.
    /// </summary>
    internal enum UiChoice
    {
        All = 1,
        NoUI,
        NoBad,
        NoGood
    };

    internal enum RevocationCheckFlags
    {
        None = 0,
        WholeChain
    };

    internal enum UnionChoice
    {
        File = 1,
        Catalog,
        Blob,
        Signer,
        Cert
    };

    internal enum UIContext
    {
        Execute,
        Install
    };
    
	/// <summary>
	/// These are single-bit flags combined with |, and each value is the native bit itself, so none
	/// may be renumbered.
	/// </summary>
	internal enum TrustProviderFlags
	{
		UseIE4Trust = 0x1,
		NoIE4Chain = 0x2,
		NoPolicyUsage = 0x4,
		RevocationCheckNone = 0x10,
		RevocationCheckEndCert = 0x20,
		RevocationCheckChain = 0x40,
		RecovationCheckChainExcludeRoot = 0x80,
		Safer = 0x100,
		HashOnly = 0x200,
		UseDefaultOSVerCheck = 0x400,
		LifetimeSigning = 0x800
	};
    
	/// <summary>
	/// The members are sent as their raw native integers, so each must keep the number it has.
	/// </summary>
	internal enum StateAction
    {
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004
    }
}

namespace Net.Torrora.AutoUpdateLib.Signature
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CRYPT_ATTRIBUTES
    {
        /// <summary>
        /// rgAttr points to cAttr consecutive attribute entries held in native memory.
        /// </summary>
        public int cAttr;
        public IntPtr rgAttr;
    }

    internal struct CRYPT_ALGORITHM_IDENTIFIER
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string pszObjID;
        public uint cbData;
        public IntPtr pbData;
    }
}
