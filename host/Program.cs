using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>Starts the game, runs the commands from stdin or the file named first, then quits.</summary>
    public static void Main(string[] args)
    {
        var host = new GameHost();
        host.Start();
        using (var input = args.Length > 0 ? new StreamReader(args[0]) : System.Console.In)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                host.Execute(line);
            }
        }
        Application.Quit();
        // As the engine does on quitting: every object is destroyed (OnDisable, OnDestroy).
        EngineLoop.Reset();
    }
}
