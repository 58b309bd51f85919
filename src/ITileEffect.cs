/// <summary>
/// A tile-bound effect, initialised with its tile, notified on building placement and ranked by
/// priority.
/// </summary>
public interface ITileEffect {
	void Init(Tile tile);
	void OnBuildingPlaced();
	int Priority();
}
