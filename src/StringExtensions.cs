public static class StringExtensions
{
    /// <summary>
    /// The key translated into the active language, see <see cref="Translation.Translate(string)"/>.
    /// </summary>
    public static string Translate(this string key) => Translation.Translate(key);
}
