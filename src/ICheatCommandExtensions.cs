/// <summary>
/// Appends the command's usage text below an error message for console output.
/// </summary>
public static class ICheatCommandExtensions
{
	public static string ErrorString(this ICheatCommand command,string errorMessage)
	{
		return errorMessage + "\nUsage: " + command.Usage;
	}
}
