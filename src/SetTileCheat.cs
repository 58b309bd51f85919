/*
 * Console command "tile" that changes a tile the player picks. config replaces its TileConfig with
 * a Tiles entry matched by name, height sets its normalized height, and list prints the names of
 * the Tiles entries. Apply parses the operation without regard to case and hands a selection
 * object to TileSelectionManager. The change happens later in OnSelectValidTile, and only tiles
 * without a building are offered or accepted.
 */
using System;
using System.Linq;
using System.Text;

public class SetTileCheat : MonoBehaviourConsoleCheat
{
	public TileConfig[] Tiles;

	public override string[] Aliases => new []{ "tile" };

	public override string Apply(string[] args)
	{
		if(args.Length == 0)
		{
			return this.ErrorString("too few arguments!");
		}

		// Numeric strings also parse, so "2" selects height. An undefined number such as "7"
		// matches no case and ends in the final "not found" message.
		if(!Enum.TryParse(
			   typeof(OpCode),
			   args[0],
			   true,
			   out object parsedOperator))
		{
			return this.ErrorString("expected an operator but found '"+args[0]+"'");
		}

		if(parsedOperator is OpCode op)
		{
			switch(op)
			{
			case OpCode.config:
			{
				if(args.Length == 1)
				{
					return "no tile provided. available tiles are:\n"
					       +string.Join(
						       "\n",
						       Tiles.Select(tile => " - "+tile.name.ToLower()));
				}

				// The name comparison ignores case, and if two configs share a name, the first one
				// in Tiles wins.
				var tileConfig =
					Tiles.FirstOrDefault(
						tile => tile.name.ToLower()
						          .Equals(args[1].ToLower()));
			
				if(tileConfig == null)
				{
					return "tile '"+args[1]+"' not found. available tiles are:\n"
					       +string.Join(
						       "\n",
						       Tiles.Select(tile => " - "+tile.name.ToLower()));
				}
			
				var tileConfigSelection =
					new SetTileCheatTileSelection(tileConfig);
			
				TileSelectionManager.RequestSelection(tileConfigSelection);

				return "setting tile to "+tileConfig.name+"...";
			}
			
			case OpCode.height:
			{
				if(args.Length == 1)
				{
					return "no height provided. provide a number in the range of 0-1";
				}

				// Parsing uses the current culture, so the expected decimal separator depends on
				// it.
				if(!float.TryParse(args[1], out float height))
				{
					return args[1]+" is not a number";
				}
				
				var tileHeightSelection =
					new SetTileHeightCheatTileSelection(height);
			
				TileSelectionManager.RequestSelection(tileHeightSelection);
			
				return $"setting tile height to {height}...";
			}

			case OpCode.list:
			{
				var stringBuilder = new StringBuilder();
				stringBuilder.AppendLine("Options:");

				foreach(var tile in Tiles)
				{
					stringBuilder.AppendLine("- "+tile.name);
				}
			
				return stringBuilder.ToString();
			}
			}
		}
		
		return "operation "+args[0]+" not found";
	}

	public override string Usage => "usage: tile <CONFIG TILECONFIG|HEIGHT 0-1|LIST>";

	/// <summary>
	/// Member names double as console keywords, and their numeric values are accepted as well.
	/// </summary>
	private enum OpCode
	{
		config,
		list,
		height
	}
}

/// <summary>
/// Selection that writes the stored height to any tile without a building.
/// </summary>
class SetTileHeightCheatTileSelection : ITileSelection
{
	private readonly float height;

	public SetTileHeightCheatTileSelection(float height)
	{
		this.height = height;
	}

	public bool IsIndicatorVisible(Tile tile)
	{
		return !tile.HasBuilding;
	}

	public bool IsValid(Tile tile)
	{
		return !tile.HasBuilding;
	}

	public bool OnSelectValidTile(Tile tile)
	{
		tile.NormalizedHeight = height;
	
		return true;
	}
}

/// <summary>
/// Selection that replaces the config of any tile without a building with the stored TileConfig.
/// </summary>
class SetTileCheatTileSelection : ITileSelection
{
	private readonly TileConfig tileConfig;

	public SetTileCheatTileSelection(TileConfig tileConfig)
	{
		this.tileConfig = tileConfig;
	}

	public bool IsIndicatorVisible(Tile tile)
	{
		return !tile.HasBuilding;
	}

	public bool IsValid(Tile tile)
	{
		return !tile.HasBuilding;
	}

	public bool OnSelectValidTile(Tile tile)
	{
		tile.Config = tileConfig;
	
		return true;
	}
}
