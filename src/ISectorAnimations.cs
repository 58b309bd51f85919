/*
 * Coroutine hooks that run when a planet sector is spawned or destroyed.
 */
using System.Collections;

public interface ISectorAnimations {
	IEnumerator OnSectorSpawned(PlanetSector sector);
	IEnumerator OnSectorDestroyed(PlanetSector sector);
}
