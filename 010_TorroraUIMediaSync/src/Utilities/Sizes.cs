namespace Torrora.UI.MediaSync.Utilities
{
    /// <summary>
    /// Sizes.
    /// </summary>
    public enum Sizes : long
    {
        /// <summary>
        /// Data transfers via Bluetooth, Wifi, and USB are all computed in Kbits per second.  Since our
        /// data total is returned in Bytes, we need to convert from Bits per second to Bytes per second.
        /// A byte has 8 bits in it (used by all major vendors) so we divide by 8 yielding Kbytes per second
        /// or 1024 Bytes per second
        /// </summary>
        BytesInKilobyte = 1024,
        /// <summary>
        /// Bytes of storage in one mb = 1024 bytes per kb * 1024 bytes per kb = 1048576 bytes
        /// </summary>
        BytesInMegabyte = 1048576,
        /// <summary>
        /// Bytes of storage in 1 gb = 1024 bytes per kb * 1024 bytes per kb * 1024 bytes per mb = 1073741824 bytes
        /// </summary>
        BytesInGigabyte = 1073741824,
        /// <summary>
        /// Bytes of storage in 1 tb = 1024 bytes per kb * 1024 bytes per kb * 1024 bytes per mb * 1024 bytes per gb = 1099511627776 bytes
        /// </summary>
        BytesInTerabyte = 1099511627776,
    }
}
