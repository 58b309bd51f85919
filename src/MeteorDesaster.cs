using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Meteor strikes on the sector it belongs to. While enabled, every tick has a chance, growing with
/// the planet's intensity for this desaster, to send a meteor onto a random tile. A falling meteor
/// can be intercepted by anti-meteor missiles; one that lands destroys the building on its tile.
/// </summary>
public class MeteorDesaster : MonoBehaviour
{
    [SerializeField] private GameObject meteorPrefab;

    /// <summary>
    /// Seconds from appearing to impact; the warning time for the player and the missiles.
    /// </summary>
    [SerializeField] private float fallDuration = 5f;

    /// <summary>
    /// Where a meteor appears, relative to the tile it falls on.
    /// </summary>
    [SerializeField] private Vector3 spawnOffset = new Vector3(15f, 40f, 15f);

    /// <summary>
    /// Chance per tick for each point of intensity: intensity 200 gives a meteor in about one of 50
    /// ticks, 1600 in about one of 6.
    /// </summary>
    [SerializeField] private float meteorChancePerIntensity = 0.0001f;

    private PlanetSector sector;
    private System.Random random;
    private uint intensity;

    private void Start()
    {
        sector = GetComponentInParent<PlanetSector>();
        // Seeded by the sector, so the same sector gets the same strikes.
        random = new System.Random(sector.Seed);
        sector.OnTick += OnSectorTick;

        var info = Planet.Current.info;
        if (info.isActiveDesasterType(typeof(MeteorDesaster)))
        {
            activate(info.desastersToIntesityMap[typeof(MeteorDesaster)]);
        }
        else
        {
            enabled = false;
        }
    }

    private void OnDestroy()
    {
        if (sector != null)
        {
            sector.OnTick -= OnSectorTick;
        }
    }

    public void activate(uint intensity)
    {
        this.intensity = intensity;
    }

    private void OnSectorTick()
    {
        if (enabled && random.NextDouble() < intensity * meteorChancePerIntensity)
        {
            execute();
        }
    }

    /// <summary>
    /// Sends a meteor onto a random tile of the sector.
    /// </summary>
    public void execute()
    {
        var tiles = sector.Tiles.Values.ToList();
        execute(tiles[random.Next(tiles.Count)]);
    }

    /// <summary>
    /// Sends a meteor onto the given tile, announced in the event log until it is gone.
    /// </summary>
    public void execute(Tile tile)
    {
        var impactPoint = tile.transform.position;
        var meteorObject = Instantiate(meteorPrefab, impactPoint + spawnOffset, Quaternion.identity, transform);
        var meteor = new Meteor(tile, meteorObject, impactPoint + spawnOffset, impactPoint, fallDuration);

        tile.Sector.InterceptableObjects.add(meteor);
        PlanetaryEventLog.Enqueue(new PlanetaryEventLog.PlanetaryEvent(
            Translation.Translate(Translations.desasters_meteor_warningMessage), tile, () => meteorObject == null));
        StartCoroutine(Fall(meteor));
    }

    private IEnumerator Fall(Meteor meteor)
    {
        while (!meteor.IsGone && meteor.TimeTillImpact > 0)
        {
            yield return null;
            meteor.Advance(Time.deltaTime);
        }

        if (!meteor.IsGone)
        {
            Impact(meteor);
        }
    }

    private void Impact(Meteor meteor)
    {
        var tile = meteor.Target;
        meteor.Remove();

        if (tile.Sector.DestroyBuildingOnTile(tile))
        {
            PlanetaryEventLog.Enqueue(Translation.Translate(Translations.desasters_generic_buildingDestroyedMessage), tile);
        }

        GlobalEvents.TileDestroyedEvent?.Invoke(tile);
        GlobalEvents.ShakeCameraCommand?.Invoke(CameraShakeController.ShakeLevel.SHORT);
    }

    /// <summary>
    /// One falling meteor, moving in a straight line from its spawn point to the tile.
    /// </summary>
    private class Meteor : IInterceptableObject
    {
        private readonly GameObject gameObject;
        private readonly Vector3 start;
        private readonly Vector3 impact;
        private readonly float fallDuration;
        private float elapsed;

        public Meteor(Tile target, GameObject gameObject, Vector3 start, Vector3 impact, float fallDuration)
        {
            Target = target;
            this.gameObject = gameObject;
            this.start = start;
            this.impact = impact;
            this.fallDuration = fallDuration;
        }

        public Tile Target { get; }

        /// <summary>
        /// Landed or shot down.
        /// </summary>
        public bool IsGone { get; private set; }

        public Vector2Int[] TargetPositions => new[] { Target.GridPosition };

        public Transform Transform => gameObject.transform;

        public bool IsIntercepted { get; set; }

        public float TimeTillImpact => Mathf.Max(0, fallDuration - elapsed);

        public Vector3 ProjectedPosition(float time)
        {
            return Vector3.Lerp(start, impact, (elapsed + time) / fallDuration);
        }

        public void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            gameObject.transform.position = ProjectedPosition(0);
        }

        /// <summary>
        /// Shot down: the meteor vanishes without hitting its tile.
        /// </summary>
        public void Kill()
        {
            Remove();
        }

        public void Remove()
        {
            if (IsGone)
            {
                return;
            }

            IsGone = true;
            Target.Sector.InterceptableObjects.remove(this);
            Destroy(gameObject);
        }
    }
}
