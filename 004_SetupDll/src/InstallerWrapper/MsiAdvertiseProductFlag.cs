/*
 * Holds two one-character flag strings as static read-only fields; the private constructor means
 * the class is never instantiated and is used only through its type.
 */
namespace InstallerWrapper
{
    /// <summary>
    /// We are not using MSI COM interface to get around spaces in the execution path.
    /// We marshal the calls into the msi.dll to achieve the same 
    /// </summary>
    internal sealed class MsiAdvertiseProductFlag
    {
        public static readonly string MachineAssign = ((char)0x00).ToString();
        public static readonly string UserAssign = ((char)0x01).ToString();
        private MsiAdvertiseProductFlag() { }
    }
}
