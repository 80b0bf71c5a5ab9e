namespace Torrora.UI.MediaSync
{
    /// <summary>
    /// Provides a localized string.
    /// </summary>
    /// <returns>Localized string.</returns>
    public delegate string LocalizedStringProvider();
}
