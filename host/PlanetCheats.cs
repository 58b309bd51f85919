using TMPro;
using UnityEngine;

/// <summary>
/// The planet scene's console cheats, and the cheat console's input line. The planet scene keeps a
/// closed console of its own (as the galaxy scene does), since the planet cheats and startplanet's
/// reload of the active scene act on the running planet.
/// </summary>
public static class PlanetCheats
{
    public static void Build(GameObject root)
    {
        BuildConsole(root);

        // The scene cheats register with the console when their object starts.
        var cheats = SceneBuild.Create("Cheats", root);
        SceneBuild.Add<ExpeditionCheat>(cheats).POITile = PlanetScene.Tiles.Poi;
        SceneBuild.Add<SetTileCheat>(cheats).Tiles = new[]
        {
            PlanetScene.Tiles.Wood, PlanetScene.Tiles.Desert, PlanetScene.Tiles.FungusForest, PlanetScene.Tiles.BlackLand,
            PlanetScene.Tiles.River, PlanetScene.Tiles.Geysir, PlanetScene.Tiles.Minerals, PlanetScene.Tiles.Research,
            PlanetScene.Tiles.Poi, PlanetScene.Tiles.PoiFinished,
        };
    }

    /// <summary>
    /// A closed cheat console with its output text and its input line: a text field whose Enter
    /// (onSubmit, a persistent scene listener) hands the typed line to <see cref="CheatConsole.Submit"/>.
    /// </summary>
    public static GameObject BuildConsole(GameObject parent)
    {
        var console = SceneBuild.Inactive("CheatConsole", parent);
        var cheatConsole = SceneBuild.Add<CheatConsole>(console);
        SceneBuild.Set(cheatConsole, "output", SceneBuild.Text(console, "CheatConsoleOutput", ""));
        SceneBuild.Add<TMP_InputField>(SceneBuild.Create("CheatConsoleInput", console)).onSubmit.AddPersistentListener(cheatConsole.Submit);
        return console;
    }
}
