/*
 * Console command "expedition" that turns a tile the player picks into the POI tile and can apply
 * a chosen expedition result to it. It can also list the available results. Apply parses the first
 * argument into an operation, ignoring case. For reward and tile, it hands a selection object to
 * TileSelectionManager, and the tile changes later in OnSelectValidTile when a tile without a
 * building is picked. The results come from the POI tile's prefabs through GetResults.
 */
using System;
using System.Linq;
using System.Text;

public class ExpeditionCheat : MonoBehaviourConsoleCheat
{
	public TileConfig POITile;

	public override string[] Aliases => new []{ "expedition" };

	public override string Apply(string[] args)
	{
		// Accepts one or two arguments; the tile and list operations ignore a second one.
		if(args.Length<1 || args.Length>2)
		{
			return this.ErrorString("invalid amount of arguments!");
		}

		// Enum.TryParse also accepts numeric strings, so "1" parses to tile. A number that no
		// member has still parses and ends in the default branch.
		if(!Enum.TryParse(
			   typeof(OpCode),
			   args[0],
			   true,
			   out object parsedOperator))
		{
			return this.ErrorString("expected an operator but found '"+args[0]+"'");
		}

		var op = (OpCode)parsedOperator;
	
		switch(op)
		{
		case OpCode.reward:
		{
			if(args.Length < 2)
			{
				return "no reward provided. available rewards are:\n"
				       +string.Join(
					       "\n",
					       GetResults().Select(result => " - "+result.name.ToLower()));
			}
			
			// The name comparison ignores case, and if two results share a name, the first one in
			// GetResults order wins.
			var selectedReward =
				GetResults().FirstOrDefault(
					reward => reward.name.ToLower()
					          .Equals(args[1].ToLower()));

			if(selectedReward == null)
			{
				return "reward '"+args[1]+"' not found. available rewards are:\n"
				       +string.Join(
					       "\n",
					       GetResults().Select(result => " - "+result.name.ToLower()));
			}
			
			// Nothing changes yet; the reward is applied only when the player picks a valid tile.
			var tileConfigSelection =
				new ExpeditionCheatTriggerRewardTileSelection(POITile, selectedReward);
			
			TileSelectionManager.RequestSelection(tileConfigSelection);
			
			return "triggering reward...";
		}

		case OpCode.tile:
		{
			var tileConfigSelection =
				new ExpeditionCheatSpawnPOITileSelection(POITile);
			
			TileSelectionManager.RequestSelection(tileConfigSelection);

			return "spawning expedition POI tile...";
		}
		
		case OpCode.list:
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("Options:");

			foreach(var result in GetResults())
			{
				// Unlike the lists in the error messages, the names keep their original case here.
				stringBuilder.AppendLine("- "+result.name);	
			}
			
			return stringBuilder.ToString();
		}
		
		default: return $"Unhandled operand '{parsedOperator}'";
		}
	}

	public override string Usage => "usage: expedition <REWARD REWARDTYPE|TILE|LIST>";

	/// <summary>
	/// Collects every possible result of every POI prefab; a choice group adds each of its options
	/// and then itself, so groups can be triggered directly as well. Duplicates are kept. Prefabs
	/// are not active in a scene, so the search includes inactive objects.
	/// </summary>
	private ScriptableExpeditionResult[] GetResults()
	{
		return POITile.Prefabs.Select(p => p.GetComponentInChildren<ExpeditionTarget>(true))
		              .SelectMany(target => target.config.possibleResults)
		              .SelectMany(result => result is RewardChoiceGroup choice
			                                  ? choice.Options.Append(result)
			                                  : new []{result}).ToArray();
	}

	/// <summary>
	/// Member names double as console keywords, matched without regard to case.
	/// </summary>
	private enum OpCode
	{
		reward,
		tile,
		list
	}
}

/// <summary>
/// Selection that replaces the config of a building-free tile with the POI tile and then applies
/// the stored result to the ExpeditionTarget found on that tile.
/// </summary>
class ExpeditionCheatTriggerRewardTileSelection : ITileSelection
{
	private readonly TileConfig POITile;
	
	private ScriptableExpeditionResult reward;

	public ExpeditionCheatTriggerRewardTileSelection(TileConfig POITile,ScriptableExpeditionResult reward)
	{
		this.POITile = POITile;
		this.reward = reward;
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
		tile.Config = POITile;
	
		tile.GetComponentInChildren<ExpeditionTarget>().ApplyResult(reward);
		
		return true;
	}
}

/// <summary>
/// Selection that only replaces the config of a building-free tile with the POI tile, without
/// applying any result.
/// </summary>
class ExpeditionCheatSpawnPOITileSelection : ITileSelection
{
	private TileConfig POITile;

	public ExpeditionCheatSpawnPOITileSelection(TileConfig poiTile)
	{
		POITile = poiTile;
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
		tile.Config = POITile;
	
		return true;
	}
}
