/*
 * A three-way Windows version classification in which Unsupported covers anything other than XP or
 * Vista. Inside the Torrora.Application.Utilities namespace, this enum hides
 * System.OperatingSystem.
 */
namespace Torrora.Application.Utilities
{
    /// <summary>
    /// Represents Windows operating system we are running on.
    /// This should only be used as a guide for algorithm use, and should not be exposed
    /// outwards too much. When we buy Windows 7, this will probably need overhauling.
    /// </summary>
    public enum OperatingSystem
    {
        XP,
        Vista,
        Unsupported,
        WindowsXP = XP,
        Windows_XP = XP
    }
}
