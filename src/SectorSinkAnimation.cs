/*
 * Coroutines that raise a new sector's tiles into place and sink a destroyed sector's tiles one
 * after another. Both lock the player onto the sector and walk the tiles sorted by x + y * 1024.
 * Both step a timer from 0 to 2 with unscaled time, so they keep running while the game is paused,
 * then unlock the player.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SectorSinkAnimation : MonoBehaviour, ISectorAnimations 
{
    [SerializeField] private AnimationCurve ActivationCurve;
    [SerializeField] private AnimationCurve RiseCurve;
    public float animationDuration = 5f;

    // Called when the sector is spawned
    public IEnumerator OnSectorSpawned(PlanetSector sector)
    {
        PlayerMovement.Instance.MoveAndLockToGameObject(sector.gameObject);
        float activationTimer = 0f;
        // The key x + y * 1024 orders the tiles row by row as long as x stays below 1024.
        var patternKeys = sector.Tiles.Keys.OrderBy(key => key.x + key.y * 1024).ToArray();

        while (activationTimer <= 2)
        {
            ActivationCurve.Evaluate(activationTimer);

            for (var i = 0; i < patternKeys.Length; i++)
            {
                var key = patternKeys[i];
                var tile = sector.Tiles[key];

                // Tile i starts rising at timer 1 - i/n, so the last tiles move first; with 4
                // tiles, tile 3 starts at 0.25 and tile 0 starts at 1, ending at 2.
                var individualProgress = Mathf.Clamp01(activationTimer - (1f - (float)i / patternKeys.Length));
                PlanetSector.GridToLocalPos(tile.GridPosition, tile.NormalizedHeight);

                tile.transform.localPosition = tile.LocalPosition + Vector3.up * RiseCurve.Evaluate(individualProgress);
            }

            // The timer gains 2 / animationDuration per second, so it reaches 2 after
            // animationDuration seconds.
            activationTimer += (Time.unscaledDeltaTime / animationDuration * 2f);
            yield return null;
        }

        // Snaps every tile back to its exact resting position after the last frame.
        foreach (var tile in sector.Tiles.Values)
        {
            tile.transform.localPosition = tile.LocalPosition;
        }

        PlayerMovement.Instance.UnlockMovement();
    }

    // Called when the sector is destroyed
    public IEnumerator OnSectorDestroyed(PlanetSector sector)
    {
        PlayerMovement.Instance.MoveAndLockToGameObject(sector.gameObject);
        float activationTimer = 0f;
        var patternKeys = sector.Tiles.Keys.OrderBy(key => key.x + key.y * 1024).ToArray();

        while (activationTimer <= 2)
        {
            ActivationCurve.Evaluate(activationTimer);

            for (var i = 0; i < patternKeys.Length; i++)
            {

                var key = patternKeys[i];
                var tile = sector.Tiles[key];
                var building = tile.HasBuilding ? sector.BuildingsByTile[tile] : null;

                // The order is reversed here: tile i sinks from timer i/n and reaches 0 one unit
                // later; with 4 tiles, tile 2 starts at 0.5 and is hidden from 1.5.
                var individualProgress = 1f - Mathf.Clamp01(activationTimer - (float)i / patternKeys.Length);
                PlanetSector.GridToLocalPos(tile.GridPosition, tile.NormalizedHeight);

                tile.transform.localPosition = tile.LocalPosition + Vector3.up * RiseCurve.Evaluate(individualProgress);

                if (building != null)
                {
                    building.transform.localPosition = tile.LocalPosition + Vector3.up * RiseCurve.Evaluate(individualProgress);
                }

                if (individualProgress <= 0f)
                {
                    tile.gameObject.SetActive(false);
                    building?.gameObject?.SetActive(false);
                }
            }

            activationTimer += (Time.unscaledDeltaTime / animationDuration * 2f);
            yield return null;
        }
        PlayerMovement.Instance.UnlockMovement();
    }
}
