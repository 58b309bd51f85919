/// <summary>
/// Difficulty levels in ascending order, from the tutorial up to impossible.
/// </summary>
public enum Difficulty {
	TUTORIAL, EASY, MID, HARD, IMPOSSIBLE
}
