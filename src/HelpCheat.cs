/*
 * Console command that lists the first alias and usage of each registered command in aligned
 * columns, or only the commands that have a given alias.
 */
using System.Linq;

public class HelpCheat : ICheatCommand
{
    public string[] Aliases => new[] { "help", "h" };

    public string Usage => "usage: help [command]";

    public string Apply(string[] args)
    {
		if(args.Length > 1)
        {
            return this.ErrorString("invalid amount of arguments!");
        }

        // Distinct removes a command registered under several aliases, so it appears only once.
        var commands = CheatConsole.AvailableCommands.Values.Distinct();

        if(args.Length == 1)
        {
            commands = commands.Where(c => c.Aliases.Any(alias => alias.ToLower().Equals(args[0].ToLower())));
        }

        if(!commands.Any())
        {
            return this.ErrorString("unknown command '"+args[0]+"'!");
        }

        // Padding every first alias to the longest one lines up the dashes.
        int longestAlias = commands.Max(command => command.Aliases[0].Length);

        return string.Join("\n", commands.Select(command => command.Aliases[0].PadRight(longestAlias)+ " - " + command.Usage));
    }
}
