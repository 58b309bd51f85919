/*
 * Console command that starts a planet excursion on one of the demo planets and reloads the
 * current scene. Both arguments are optional: the index defaults to the first planet and the
 * budget to 15.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPlanetCheat : ICheatCommand
{
    public string[] Aliases => new[] { "startplanet", "sp" };

    public string Usage => "startplanet <index (optional)> <budget (optional)>";

    public string Apply(string[] args)
    {
        if(args.Length > 2)
        {
	        return this.ErrorString("invalid amount of arguments! Usage: "+ Usage);
        }

        int index = 0;
       
        if(args.Length !=0)
        {
	        if(!Int32.TryParse(args[0], out index))
	        {
		        return this.ErrorString("First argument is not an int!");
	        }

	        // The index must point to an existing entry of DEMOPlanets.
	        if(index < 0 || index >= Galaxy.ActiveGalaxy.DEMOPlanets.Length)
	        {
		        return this.ErrorString("Invalid index!");
	        }
        }

        int budget = 15;
        
        if(args.Length > 1) { 
	        
	        if(!Int32.TryParse(args[1], out budget))
	        {
		        return this.ErrorString("Second argument is not an int!");
	        }

	        // Zero is allowed as a budget.
	        if(budget < 0)
	        {
		        return this.ErrorString("Invalid budget!");
	        }
        }

		// Any excursion already running is reset before the new one starts.
		if(Galaxy.CurrentExcursion != null)
        {
            Galaxy.ActiveGalaxy.ResetPlanetExcursion();
        }

        Galaxy.ActiveGalaxy.StartPlanetExcursion(Galaxy.ActiveGalaxy.DEMOPlanets[index], budget);
        // Reloads the active scene by name with LoadSceneMode.Single, replacing every loaded
        // scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
        return "Starting planet excursion!";
    }
}
