/// <summary>
/// Three arrays of 20 syllables that PlanetNameGenerator draws from in order, one pick per array;
/// repeated entries such as "Lu" in the first array are drawn proportionally more often.
/// </summary>
public static class PlanetSyllables
{
    public static readonly string[][] syllables = new[]
    {
        new[]
        {
            "The", "Nex", "An", "Lu", "Di", "Xo", "Va", "Ver", "Li", "Sa", "Ro", "Ga", "Zi", "Mi", "Ne", "Ex", "Ox",
            "Lu", "Fa", "Ka"
        },
        new[]
        {
            "ri", "ra", "ro", "ru", "la", "lo", "lu", "re", "ma", "na", "si", "ti", "gi", "ba", "so", "di", "ko", "pi",
            "mo", "to"
        },
        new[]
        {
            "on", "mus", "is", "via", "ter", "cia", "nus", "turn", "plu", "ra", "ma", "ko", "ve", "ni", "si", "ta",
            "do", "le", "fa", "za"
        }
    };
}
