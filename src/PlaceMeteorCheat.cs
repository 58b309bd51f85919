/// <summary>
/// Console command "placemeteor" that lets the player pick any tile and runs the meteor disaster of
/// that tile's sector on it. Every tile is shown and accepted. The pick reports failure if the
/// sector has no MeteorDesaster, and any argument is rejected.
/// </summary>
public class PlaceMeteorCheat : ICheatCommand
{
    public string[] Aliases => new[] { "placemeteor", "pm" };

    public string Apply(string[] args)
    {
        if (args.Length != 0)
        {
            return this.ErrorString("too many arguments!");
        }
		
		var spawnTileSelection = new MeteorCheatTileSelection();
		
	    TileSelectionManager.RequestSelection(spawnTileSelection);

	    return "spawning meteor...";
    }

    public string Usage => "usage: placemeteor";
}

class MeteorCheatTileSelection : ITileSelection
{
    public bool IsIndicatorVisible(Tile tile)
    {
	    return true;
    }

    public bool IsValid(Tile tile)
    {
	    return true;
    }

	public bool OnSelectValidTile(Tile tile)
    {
		var meteorDisaster = tile.Sector.GetComponentInChildren<MeteorDesaster>();

        if (meteorDisaster == null)
        {
            return false;
        }

        meteorDisaster.execute(tile);

        return true;
    }
}
