/*
 * Controls the spline particle stream between a portal and the main tower of the portal's next
 * sector. Emission can be set directly or pulsed for a duration. The stream stays disabled until a
 * MainBuilding is built in the next sector, and is then initialised between this transform and
 * that tower.
 */
using UnityEngine;
using System.Collections;

public class PortalParticleFxController : MonoBehaviour {

	[SerializeField] private PortalBuilding portal; 
	[SerializeField] private SplineParticleFx fx;

	public void setEmitAmount(float amount) {
		if (fx == null)
			return;
			
		fx.setEmitAmount(amount);
	}

	public void pulse(float amount, float duration) {
		StartCoroutine(ExecutePulse(amount, duration));
	}

	IEnumerator ExecutePulse(float amount, float duration) {
		setEmitAmount(amount);
		yield return new WaitForSeconds(duration);
		// After the wait, emission drops to 0 rather than to its previous amount.
		setEmitAmount(0);
	}
	
	void Start()
	{
		GlobalEvents.BuildingBuilt += OnBuildingBuilt;
		fx.enabled = false;
	}

	private void OnBuildingBuilt(AbstractBuilding building)
	{
		// Only a MainBuilding built in the portal's next sector links the stream; other buildings
		// are ignored.
		if (building is MainBuilding && building.Sector == portal.Sector.NextSector)
		{
			fx.init(transform, portal.Sector.NextSector.MainTower.transform);
			fx.enabled = true;
		}
	}

	private void OnDestroy()
	{
		GlobalEvents.BuildingBuilt -= OnBuildingBuilt;
	}
}
