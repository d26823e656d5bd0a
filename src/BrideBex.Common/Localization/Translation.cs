namespace BrideBex.Common.Localization
{
    /// <summary>
    /// The texts of the current language. The model holds one; no text is read from it yet.
    /// </summary>
    public class Translation
    {
    }
}
