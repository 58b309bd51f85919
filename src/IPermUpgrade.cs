/// <summary>
/// A permanent upgrade that is applied to a planet for an excursion.
/// </summary>
public interface IPermUpgrade {
	void ApplyToPlanetExcursion(Planet planet);
}
