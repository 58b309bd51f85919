using UnityEngine.SceneManagement;

/// <summary>
/// Resets the galaxy at a new difficulty and reloads the first scene.
/// </summary>
public class SetGalaxyDifficultyCheat : ICheatCommand
{
    public string[] Aliases => new[] { "difficulty", "diff" };

    public string Usage => "difficulty <difficulty (0-4)>";

    public string Apply(string[] args)
    {
		if(args.Length != 1)
        {
	        return this.ErrorString("invalid amount of arguments!");
        }

        if(!int.TryParse(args[0], out int diff))
        {
			return this.ErrorString("Argument is not an int!");
        }

        // Only values of Difficulty (0 to 4) are cast to Difficulty.
        if(diff < 0 || diff > (int)Difficulty.IMPOSSIBLE)
        {
			return this.ErrorString("Invalid difficulty! (0-4)");
        }

        DeleteSavefile.ResetGalaxy((Difficulty)diff);
		SceneManager.LoadScene(0);
        return "Done.";
    }
}
