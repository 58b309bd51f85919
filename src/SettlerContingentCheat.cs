/*
 * Console command "settler" that sets the active galaxy's settler contingent to a non-negative
 * integer. A wrong number of arguments, a non-number or a negative value returns an error with the
 * usage text.
 */
using System;
using UnityEngine;

public class SettlerContingentCheat : ICheatCommand
{
    public string[] Aliases => new[] { "settler", "s" };

    public string Usage => "usage: settler <amount>";

    public string Apply(string[] args)
    {
		if(args.Length != 1)
        {
	        return this.ErrorString("invalid amount of arguments!");
        }

        if(!Int32.TryParse(args[0], out int n))
        {
	        return this.ErrorString("invalid argument!");
        }

        // Zero passes this check, so the contingent can be set to empty.
        if(n < 0)
        {
	        return this.ErrorString("amount must be positive!");
        }

        Galaxy.ActiveGalaxy.SettlerContingent = n;

        return $"Settler contingent set to {n}";
    }
}
