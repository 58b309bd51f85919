/*
 * Console command "rocket" that sets a rocket's build progress to a given percentage. It prefers a
 * manager that already holds a rocket and otherwise tries to create one in the active sector.
 * Whole parts are marked done first, and the remainder becomes material consumed for the current
 * part.
 */
using UnityEngine;

public class RocketCheat : ICheatCommand
{
    public string[] Aliases => new[] { "rocket" };

    public string Usage => "rocket <percentage>";

    public string Apply(string[] args)
    {
		if(args.Length != 1)
        {
	        return this.ErrorString("invalid amount of arguments!");
        }

		if(!int.TryParse(args[0], out int percentage))
        {
			return this.ErrorString("expected an integer but found '"+args[0]+"'");
        }

        var rocketManager = Planet.Current.FindRocketManagerWithRocket()
                            ?? Planet.Current.ActiveSector.RocketManager;
        
        if(!rocketManager.HasRocket)
		{
			rocketManager.TryCreateRocket();
		}

        var rocket = rocketManager.Rocket;

        var totalNumberOfParts = rocket.PartConfigs.Count;

        // Converts the percentage into part units. With 4 parts and 60%, the value 240 marks two
        // parts done and leaves 40, so the current part gets 40% of the rocket's
        // TotalMaterialCost.
        percentage *= totalNumberOfParts;

        // Stops once every part is done, so large percentages cannot mark more parts than exist.
        while(percentage >= 100 && rocket.CompletedParts < rocket.PartConfigs.Count)
        {
            percentage -= 100;
            rocket.MarkCurrentPartDone();
        }

        if(rocket.CompletedParts < rocket.PartConfigs.Count)
        {
            rocket.ConsumedMaterial = Mathf.FloorToInt((percentage / 100f) * rocket.TotalMaterialCost);
        }

        return "Set rocket progress to " + args[0] + "%";
    }
}
