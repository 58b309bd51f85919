/// <summary>
/// Adds value conversions and checks for the <see cref="Difficulty"/> enum.
/// </summary>
public static class DifficultyExtensions
{
    /// <summary>
    /// Assumes a 4 level range and provides the inverse value, i.e. 4 minus the underlying value.
    /// </summary>
    public static int InverseValue(this Difficulty difficulty) => 4 - (int)difficulty;

    /// <summary>
    /// Assumes a 4 level range and provides a normalized value, i.e. the underlying value divided by 4.
    /// </summary>
    public static float NormalizedValue(this Difficulty difficulty) => (int)difficulty / 4f;

    /// <summary>
    /// Assumes a 4 level range and provides the normalized value of the inverse value.
    /// </summary>
    public static float InverseNormalizedValue(this Difficulty difficulty) => NormalizedValue((Difficulty)difficulty.InverseValue());

    public static int AsInt(this Difficulty difficulty) => (int)difficulty;

    public static bool isTutorial(this Difficulty difficulty) => difficulty == Difficulty.TUTORIAL;
}
