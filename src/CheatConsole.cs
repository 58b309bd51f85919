using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The cheat console: holds the commands by alias (any case) and runs an input line. The commands
/// that are plain classes are registered by the console itself; scene cheats
/// (<see cref="MonoBehaviourConsoleCheat"/>) register while they exist.
/// </summary>
public class CheatConsole : MonoBehaviour
{
    [SerializeField] private TMP_Text output;

    private static Dictionary<string, ICheatCommand> availableCommands;

    /// <summary>
    /// Every command under each of its aliases.
    /// </summary>
    public static IReadOnlyDictionary<string, ICheatCommand> AvailableCommands => Commands;

    private static Dictionary<string, ICheatCommand> Commands
    {
        get
        {
            if (availableCommands == null)
            {
                availableCommands = new Dictionary<string, ICheatCommand>(StringComparer.OrdinalIgnoreCase);
                var plainCommandTypes = typeof(CheatConsole).Assembly.GetTypes().Where(type =>
                    typeof(ICheatCommand).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                    && !typeof(MonoBehaviour).IsAssignableFrom(type)).OrderBy(type => type.Name);
                foreach (var type in plainCommandTypes)
                {
                    Register((ICheatCommand)Activator.CreateInstance(type));
                }
            }
            return availableCommands;
        }
    }

    public static void Register(ICheatCommand command)
    {
        foreach (var alias in command.Aliases)
        {
            Commands[alias] = command;
        }
    }

    /// <summary>
    /// Removes the aliases that still lead to this command.
    /// </summary>
    public static void Unregister(ICheatCommand command)
    {
        foreach (var alias in command.Aliases)
        {
            if (Commands.TryGetValue(alias, out var registered) && registered == command)
            {
                Commands.Remove(alias);
            }
        }
    }

    /// <summary>
    /// Splits the line at whitespace into the alias and its arguments, runs the command and returns
    /// its text.
    /// </summary>
    public static string Execute(string line)
    {
        var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return "";
        }
        if (!Commands.TryGetValue(parts[0], out var command))
        {
            return $"Unknown command '{parts[0]}'. Type help for the list of commands.";
        }
        return command.Apply(parts.Skip(1).ToArray());
    }

    /// <summary>
    /// Runs an entered line and shows the command's text.
    /// </summary>
    public void Submit(string line)
    {
        output.text = Execute(line);
    }
}
