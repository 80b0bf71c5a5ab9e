/*
 * Names the HRESULT-style error codes that device calls can report, so catch sites can match an
 * error code against a named value instead of a bare number.
 */
namespace Torrora.Application.Utilities.Constants
{
    [CoverageExclude]
    public static class ConstantComErrors
    {
        /// <summary>
        /// Each code has its top bit set and so exceeds int.MaxValue. unchecked((int)…) keeps the
        /// same 32 bits as a negative int, which is the form such codes take when read as an int.
        /// </summary>
        public const int CannotEnableMassStorage = unchecked((int) 0x80041000);
        
        public const int CannotEnableInternalMediaCardBeforeExternal = unchecked((int) 0x80040201);
        public const int ConnectionProblem = unchecked((int) 0x80040209);
        public const int DeviceIsInMtpMode = unchecked((int) 0x80040213);
        public const int DeviceHasMtpActive = unchecked((int) 0x80040604);
        public const int DeviceNotSupported = unchecked((int) 0x80040203);
        public const int LinkAborted = unchecked((int) 0x8004020A);
        public const int MediaCardSupportDisabled = unchecked((int) 0x80040600);
        public const int MissingOrDisabledMediaCard = unchecked((int) 0x80040400);
        public const int ProtocolProblem = unchecked((int) 0x80040204);
        public const int UsbFileNotFound = unchecked((int) 0x80040800);

        public const int MassStorageDisabled = unchecked((int) 0x80040601);

        // The device is still booting, and not all parts of the BES stack  (e.g. music sync)
        // are accessible yet.
        public const int DeviceNotOperational = unchecked((int) 0x80040214);
    }
}
