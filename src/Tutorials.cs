/// <summary>
/// Names of the one-time tutorials. Each value is stored in the seen-tutorials file and must match,
/// ignoring case, the name of a TutorialContent asset in TutorialManager.Contents.
/// </summary>
public class Tutorials
{
	public const string MainBuildingLocation = "MainBuildingLocation";

	public const string PortalFunctions = "PortalFunctions";

	public const string WindTurbineFunction = "WindTurbineFunction";

	public const string HouseFunction = "HouseFunction";

	public const string ThirdSector = "ThirdSector";

	public const string MetaresourceTile = "MetaresourceTile";

	public const string ExpeditionTile = "ExpeditionTile";

	public const string ToggleBuildingActivity = "ToggleBuildingActivity";

	public const string ResourceDeficiency = "ResourceDeficiency";
}
