/*
 * Checks a downloaded file's Authenticode signature through native Windows APIs and can also
 * require a particular signing hash algorithm. Validate first asks WinVerifyTrust whether the
 * embedded signature is trusted. Only if that passes and a SignatureType other than NONE is set
 * does it open the signed PKCS#7 message with CryptQueryObject. It then compares the signer's hash
 * OID against SHA-1 or MD5. A failed step returns its SignatureState and may record the Win32
 * error code, and UnmanagedPointer frees native buffers when disposed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Net.Torrora.AutoUpdateLib.Signature
{
    class SignatureValidator
    {
        /// <summary>
        /// Returns 0 when the subject's signature verifies under the given action, and a nonzero
        /// code otherwise.
        /// </summary>
        [DllImport("Wintrust.dll", SetLastError = true)]
        internal static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        /// <summary>
        /// Opens the file as a signed object, handing back its certificate store and message
        /// handles through the out parameters, which the caller must close.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true)]
        internal static extern Boolean CryptQueryObject(
            uint dwObjectType,
            IntPtr pvObject,
            uint dwExpectedContentTypeFlags,
            uint dwExpectedFormatTypeFlags,
            uint dwFlags,
            out IntPtr pdwMsgAndCertEncodingType,
            out IntPtr pdwContentType,
            out IntPtr pdwFormatType,
            out IntPtr phCertStore,
            out IntPtr phMsg,
            out IntPtr ppvContext);

        [DllImport("Crypt32.dll", SetLastError = true)]
        internal static extern bool CryptMsgGetParam(
            IntPtr hMsg,
            uint dwParamType,
            int dwIndex,
            [In, Out] IntPtr pvData,
            out uint pcbData);

        [DllImport("Crypt32.dll", SetLastError = true)]
        internal static extern bool CryptMsgClose(IntPtr hCryptMsg);

        [DllImport("Crypt32.dll", SetLastError = true)]
        internal static extern bool CertCloseStore(IntPtr hCertStore, uint dwFlags);

        #region Private unmanaged constants

        private const int CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED = 10;
        private const uint CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED = 0x00000400;
        private const uint CERT_QUERY_OBJECT_FILE = 0x00000001;
        private const uint CERT_QUERY_FORMAT_FLAG_BINARY = 0x00000002;
        private const int CERT_QUERY_FORMAT_BINARY = 1;

        private const uint CMSG_SIGNER_INFO_PARAM = 6;

        /// <summary>
        /// Hash algorithm OIDs compared with the signer's HashAlgorithm; MD5 is accepted under
        /// either of two identifiers.
        /// </summary>
        private const string OID_SHA1 = "1.3.14.3.2.26";
        private const string OID_RSA_MD5_1 = "1.2.840.113549.1.1.4";
        private const string OID_RSA_MD5_2 = "1.2.840.113549.2.5";

        #endregion

        private string filePath;
        private SignatureType signatureType;
        /// <summary>
        /// Written only on failure paths and never reset, so it can hold a code from an earlier
        /// call.
        /// </summary>
        private int win32ErrorCode;

        public SignatureValidator(String filePath, SignatureType signatureType)
        {
            this.filePath = filePath;
            this.signatureType = signatureType;
        }

        public String GetFilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }

        /// <summary>
        /// Setting NONE makes Validate skip the hash algorithm check.
        /// </summary>
        public SignatureType GetSignatureType
        {
            get
            {
                return signatureType;
            }
            set
            {
                signatureType = value;
            }
        }

        public Int32 GetErrorCode
        {
            get
            {
                return win32ErrorCode;
            }
        }

        /// <summary>
        /// Validate the signature of a program file, and optionally verify its signature hash algorithm.
        /// </summary>
        internal SignatureState Validate()
        {
            SignatureState ss = WinVerifyTrust();

            // The hash check runs only after trust passes; a failed trust result is returned
            // without inspecting the algorithm.
            if (ss == SignatureState.NONE && signatureType != SignatureType.NONE)
            {
                ss = VerifySignatureHash();
            }

            return ss;
        }


        /// <summary>
        /// Determine if the program file has a valid Authenticode signature.
        /// </summary>
        private SignatureState WinVerifyTrust()
        {
            // Define unmanaged constants and structures

            Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            WINTRUST_FILE_INFO FileInfo = new WINTRUST_FILE_INFO(filePath, Guid.Empty);
            WINTRUST_DATA WinTrustData = new WINTRUST_DATA(FileInfo);

            uint Result;

            // Both native buffers live only for the call, and the using blocks free them even if
            // marshalling throws.
            using (UnmanagedPointer guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))),
                AllocMethod.HGlobal))
            using (UnmanagedPointer wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))),
                AllocMethod.HGlobal))
            {
                // Allocate memory and marshal the structures to unmanaged memory
                IntPtr pGuid = (IntPtr)guidPtr;
                IntPtr pWinTrustData = (IntPtr)wvtDataPtr;

                Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pGuid, true);
                Marshal.StructureToPtr(WinTrustData, pWinTrustData, true);

                // Call WinVerifyTrust without a window handle.
                Result = WinVerifyTrust(IntPtr.Zero, pGuid, pWinTrustData);
            }

            // Any hFile handles must be closed manually.
            FileInfo.Dispose();
            WinTrustData.Dispose();

            // A nonzero result counts as invalid, and the last Win32 error is kept for the caller.
            if (Result != 0)
            {
                 win32ErrorCode = Marshal.GetLastWin32Error();
                 return SignatureState.SIGNATURE_INVALID;
            }
            return SignatureState.NONE;
        }

        /// <summary>
        /// Verify the signature hash algorithm
        /// </summary>
        private SignatureState VerifySignatureHash()
        {
            // Starts as success; each failure path below overwrites it.
            SignatureState state = SignatureState.NONE;
            IntPtr pSignerInfo = IntPtr.Zero;
            // The string is pinned so its character buffer can be passed as the file name pointer
            // without moving during the native call.
            GCHandle gch = GCHandle.Alloc(filePath, GCHandleType.Pinned);
            IntPtr pFile = gch.AddrOfPinnedObject();
            try
            {
                IntPtr pEncoding, pType, pFormat, pStore, pMsg, pContext;

                // Success is judged afterwards by whether a message handle came back, not by this
                // return value.
                CryptQueryObject(
                    CERT_QUERY_OBJECT_FILE,
                    pFile,
                    CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED,
                    CERT_QUERY_FORMAT_FLAG_BINARY,
                    0,
                    out pEncoding,
                    out pType,
                    out pFormat,
                    out pStore,
                    out pMsg,
                    out pContext);
                if (pMsg != IntPtr.Zero)
                {
                    uint dataLen;
                    // The first call, with a null buffer, only reports the required size in
                    // dataLen; the second call fills the buffer allocated from that size.
                    CryptMsgGetParam(pMsg, CMSG_SIGNER_INFO_PARAM, 0, IntPtr.Zero, out dataLen);
                    pSignerInfo = Marshal.AllocHGlobal((Int32)dataLen);
                    CryptMsgGetParam(pMsg, CMSG_SIGNER_INFO_PARAM, 0, pSignerInfo, out dataLen);

                    if (pSignerInfo != IntPtr.Zero)
                    {
                        CMSG_SIGNER_INFO signerInfo = ((CMSG_SIGNER_INFO)Marshal.PtrToStructure(pSignerInfo, typeof(CMSG_SIGNER_INFO)));
                        // For example, a SHA1 request with signer OID 1.3.14.3.2.26 keeps NONE,
                        // while any other OID gives SIGNATURE_HASH_INVALID.
                        if (signatureType == SignatureType.SHA1)
                        {
                            if (signerInfo.HashAlgorithm.pszObjID.Equals(OID_SHA1))
                            {
                                state = SignatureState.NONE;
                            }
                            else
                            {
                                state = SignatureState.SIGNATURE_HASH_INVALID;
                            }
                        }
                        else if (signatureType == SignatureType.MD5)
                        {
                            if (signerInfo.HashAlgorithm.pszObjID.Equals(OID_RSA_MD5_1) ||
                                signerInfo.HashAlgorithm.pszObjID.Equals(OID_RSA_MD5_2))
                            {
                                state = SignatureState.NONE;
                            }
                            else
                            {
                                state = SignatureState.SIGNATURE_HASH_INVALID;
                            }
                        }
                        else
                        {
                            // Any other requested type has no accepted OID, so it fails here.
                            state = SignatureState.SIGNATURE_HASH_INVALID;
                        }
                    }
                }
                else
                {
                    state = SignatureState.SIGNATURE_HASH_INVALID;
                    win32ErrorCode = Marshal.GetLastWin32Error();
                }
                // Handles are closed on the normal path, while the finally block frees the pinned
                // name and the signer buffer in every case.
                if (pMsg != IntPtr.Zero)
                    CryptMsgClose(pMsg);
                if (pStore != IntPtr.Zero)
                    CertCloseStore(pStore, 0);
            }
            catch (Exception)
            {
                state = SignatureState.SIGNATURE_HASH_INVALID;
                win32ErrorCode = Marshal.GetLastWin32Error();
                // The exception is rethrown, so the state set above does not reach the caller;
                // only win32ErrorCode keeps the record.
                throw;
            }
            finally
            {
                if (gch.IsAllocated)
                    gch.Free();
                if (pSignerInfo != IntPtr.Zero)
                    Marshal.FreeHGlobal(pSignerInfo);
            }
            return state;
        }
    }

    /// <summary>
    /// Helper class to wrap unmanaged memory pointers
    /// </summary>
    internal sealed class UnmanagedPointer
        : IDisposable
    {
        private readonly AllocMethod m_meth;
        private IntPtr m_ptr;

        /// <summary>
        /// Takes ownership of ptr; method tells Dispose which allocator's free function to call.
        /// </summary>
        internal UnmanagedPointer(IntPtr ptr, AllocMethod method)
        {
            m_meth = method;
            m_ptr = ptr;
        }

        private UnmanagedPointer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Zeroing the pointer after freeing makes repeated Dispose calls harmless.
            if (m_ptr != IntPtr.Zero)
            {
                if (m_meth == AllocMethod.HGlobal)
                {
                    Marshal.FreeHGlobal(m_ptr);
                }
                else if (m_meth == AllocMethod.CoTaskMem)
                {
                    Marshal.FreeCoTaskMem(m_ptr);
                }

                m_ptr = IntPtr.Zero;
            }

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Lets the wrapper be passed wherever an IntPtr is expected. The memory stays owned by the
        /// wrapper and is invalid once it is disposed.
        /// </summary>
        public static implicit operator IntPtr(UnmanagedPointer ptr)
        {
            return ptr.m_ptr;
        }
    }
}
