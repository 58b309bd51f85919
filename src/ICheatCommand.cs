/// <summary>
/// Contract for a cheat command that is matched by its aliases, applied to arguments and returns a
/// text result.
/// </summary>
public interface ICheatCommand {
	string[] Aliases { get; }
	string Usage { get; }

	string Apply(string[] args);
}
