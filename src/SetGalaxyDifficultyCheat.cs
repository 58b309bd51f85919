/*
 * Console command that resets the galaxy at a difficulty from 0 to 3 and then loads the scene at
 * build index 0.
 */
using UnityEngine.SceneManagement;

public class SetGalaxyDifficultyCheat : ICheatCommand
{
    public string[] Aliases => new[] { "difficulty", "diff" };

    public string Usage => "difficulty <difficulty (0-3)>";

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

        if(diff < 0 || diff > 3)
        {
			return this.ErrorString("Invalid difficulty! (0-3)");
        }

        // The cast assumes Difficulty has members at values 0 to 3, the same range checked above.
        DeleteSavefile.ResetGalaxy((Difficulty)diff);
		SceneManager.LoadScene(0);
        return "Done.";
    }
}
