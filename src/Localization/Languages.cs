namespace Localization
{
    /// <summary>
    /// Row of a language's texts in a localization table (row 0 holds the keys).
    /// </summary>
    public enum Languages
    {
        EN = 1
    }
}
