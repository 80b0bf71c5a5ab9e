/*
 * The processor family the process runs on, as SystemEnvironment reports it.
 */
namespace Torrora.Application.Utilities
{
    public enum CpuArchitecture
    {
        X86,
        X64,
        Itanium
    }
}
