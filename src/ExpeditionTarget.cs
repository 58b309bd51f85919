/*
 * Drives an expedition site on a tile through the states available, building, paused,
 * droneTravelling and done. Build registers the site with its sector as a long production, and
 * each Tick then pulls material from the sector one unit at a time until the config's total is
 * consumed, while LateUpdate animates a progress bar and smoke shader toward that fraction.
 * OnProductionFinished moves it to droneTravelling; the completion dialogue, once confirmed, plays
 * a VFX, then picks a random eligible result and applies it. Applying marks the site done, and the
 * tile config is swapped when the result calls back.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ExpeditionTarget : MonoBehaviour, IQuickDisableTarget, ILongProduction, TileContextMenu.IOptionProvider
{
    /// <summary>
    /// Shared by all sites: true while any site's completion VFX coroutine runs, so further
    /// completion dialogues are ignored in that time.
    /// </summary>
    private static bool ExpeditionBeingCompleted = false;
    /// <summary>
    /// How many options a reward choice group offers; starts at 2.
    /// </summary>
    public static ModifyableInt ExpeditionOutcomeChoices = new ModifyableInt(2);
    public ExpeditionConfig config;
    [SerializeField]
    private GameObject InWorldProgressCanvas;

    [SerializeField]
    private Image InWorldProgressImage;

    [SerializeField]
    private GameObject PauseIcon;

    [SerializeField]
    private GameObject ShortBeacon;

    [SerializeField]
    private GameObject TallBeacon;

    [SerializeField]
    private GameObject Visual;

    [SerializeField]
    private MeshRenderer SmokeCover;

    [SerializeField]
    private TileConfig finishedTileConfig;

    private Tile cached_Tile;

    [SerializeField]
    private Sprite StartIcon;

    [SerializeField]
    private Sprite StopIcon;
    private float m_desiredMaterial;
    private float progressAnimationT;
    [SerializeField]
    private GameObject VFXPrefab;
    /// <summary>
    /// Extra eligibility test for results; when null, every applicable result is eligible.
    /// </summary>
    public static Func<ScriptableExpeditionResult, bool> ResultFilter;
    /// <summary>
    /// Static with chainResultIndex, so the streak of repeated result picks is tracked across all
    /// sites.
    /// </summary>
    private static int chainLength = 0;
    private static int chainResultIndex = 0;
    private const int maxChainLength = 2;

    private PlanetSector Sector
    {
        get { return Tile.Sector; }
    }

    public Tile Tile
    {
        get
        {
            // Finds the parent Tile once and caches it; the lookup is repeated only while the
            // cache is still null.
            return cached_Tile ??= GetComponentInParent<Tile>();
        }
    }

    public enum State
    {
        available,
        building,
        paused,
        droneTravelling,
        done
    }

    public State ExpeditionState { get; private set; }

    private void Start()
    {
        // Once a building is created on this tile, the site's own visual is removed.
        Tile.BuildingCreatedCallback.registerCallback(() =>
        {
            Destroy(Visual);
        });
    }

    public int ConsumedMaterial { get; set; }

    public int TotalMaterialCost => config.TotalRequiredMaterial;

    public bool Active => ExpeditionState == State.building;

    /// <summary>
    /// Only a running or paused site gets a menu entry, the pause/continue toggle.
    /// </summary>
    public virtual TileContextMenu.ContextMenuOption[] Options => 
        (ExpeditionState == State.building || ExpeditionState == State.paused) ? new TileContextMenu.ContextMenuOption[] { 
            new TileContextMenu.ContextMenuOption(this, ContextMenuToggleIconCallback, ContextMenuToggleNameCallback, ContextMenuToggleNameCallback, null, ToggleDisabled, null, true)
        } : new TileContextMenu.ContextMenuOption[0];

    private string ContextMenuToggleNameCallback()
    {
        if (!Active)
            return $"$expeditions/context/continue";
        else
            return $"$expeditions/context/pause";
    }

    private Sprite ContextMenuToggleIconCallback()
    {
        if (!Active)
            return StartIcon;
        else
            return StopIcon;
    }

    public void Build()
    {
        if (ExpeditionState != State.available)
            return;

        // Works on a copy of the material so the _AppearProgress changes below affect only this
        // site's smoke.
        SmokeCover.material = Instantiate(SmokeCover.material);
        SmokeCover.material.SetFloat("_AppearProgress", -1);
        TallBeacon.SetActive(false);
        Sector.RegisterLongProduction(this);
        ExpeditionState = State.building;
        InWorldProgressCanvas.SetActive(true);
        SmokeCover.gameObject.SetActive(true);
        TallBeacon.gameObject.SetActive(false);
    }

    public void Tick()
    {
        if(this.gameObject == null ||ExpeditionState != State.building)
            return;
        // The rounds convert to float, so a cost of 10 over 3 rounds gives a step of 3.33; the
        // fraction carries over in the desired material.
        float step = TotalMaterialCost / config.NeededRoundsToBuild;
        // A new step is owed only while the current debt is covered by stock, so the debt stops
        // growing when material runs out.
        if(m_desiredMaterial <= Sector.GetResource(Resource.MATERIAL))
            m_desiredMaterial += step;
        // Pays one unit at a time while more than one is owed; at most one unit carries over. For
        // a cost of 6 over 3 rounds the step is 2: the first tick pays 1 and leaves 1, later ticks
        // pay 2 each, and the fourth pays 1 to reach 6.
        while(m_desiredMaterial > 1 && Sector.GetResource(Resource.MATERIAL)>= 1)
        {
            Sector.RemoveResource(Resource.MATERIAL, 1);
            m_desiredMaterial--;
            // Reaching the full cost clears the debt, which also ends the loop.
            if(++ConsumedMaterial >= TotalMaterialCost)
                m_desiredMaterial = 0;
        }
    }

    private void LateUpdate()
    {
        if(ExpeditionState != State.building)
            return;
        // Eases the shown progress toward the consumed fraction at 1/rounds per second, so the bar
        // glides instead of jumping on each tick.
        progressAnimationT = Mathf.MoveTowards(progressAnimationT, (float)ConsumedMaterial/TotalMaterialCost, Time.deltaTime / config.NeededRoundsToBuild);
        InWorldProgressImage.fillAmount = progressAnimationT;
        // Maps progress 0 to a shader value of -0.35 and progress 1 to 0.15; the 0.75 power makes
        // the early part move faster.
        SmokeCover.material.SetFloat("_AppearProgress", Mathf.Pow(progressAnimationT, .75f)*.5f-.35f);
    }

    public void OnProductionFinished(PlanetSector sector)
    {
        // The canvas is gone for good; LateUpdate stops touching it because the state is no longer
        // building.
        Destroy(InWorldProgressCanvas);
        ExpeditionState = State.droneTravelling;
    }

    public void ToggleDisabled()
    {
        if(ExpeditionState != State.building && ExpeditionState != State.paused)
            return;
        // Active is true only in building, so this flips building to paused and paused back to
        // building.
        ExpeditionState = Active ? State.paused : State.building;
        PauseIcon.SetActive(ExpeditionState == State.paused);
    }

    public void ShowCompletionDialogue()
    {
        if(ExpeditionBeingCompleted)
            return;
        GenericConfirmDialogue.ShowDialogue(new GenericConfirmDialogue.ConfirmDialogueData(CompleteBuildingConfirmed, "$expeditions/contextMenu/completeExpedition/label", 
            "$expeditions/contextMenu/completeExpedition/description", showCancel: true));
    }

    private void CompleteBuildingConfirmed()
    {
        // The result is applied only after the VFX coroutine finishes, not here.
        StartCoroutine(WaitForVFX());
        GlobalEvents.FocusTileCommand?.Invoke(Tile, -1);
        GlobalEvents.ExpeditionBuildingDone?.Invoke(this);
    }

    private void OnDestroy()
    {
        Sector.UnregisterLongProduction(this);
    }

    IEnumerator WaitForVFX()
    {
        ExpeditionBeingCompleted = true;
        // The smoke is removed 4.5 s after confirming, independently of how long the VFX lasts.
        Destroy(SmokeCover, 4.5f);
        var instance = Instantiate(VFXPrefab, transform);
        // Completion waits until the VFX instance has been destroyed; Unity's == reports destroyed
        // objects as null.
        yield return new WaitUntil(() => instance == null);
        if(gameObject!=null)
            OnVFXDone();
        ExpeditionBeingCompleted = false;
    }

    void OnVFXDone()
    {
        // Eligible results must report Applicable and pass ResultFilter when one is set.
        var results = (from result in config.possibleResults where result.Applicable && (ResultFilter?.Invoke(result)??true) select result).ToArray();
        // With no eligible result nothing is applied, and the site can be completed again later.
        if(results.Length == 0)
            return;
        int resultIndex = UnityEngine.Random.Range(0, results.Length);
        // Streaks are tracked only with two or more results, since the reroll loop below needs
        // another index to land on.
        if(results.Length > 1)
        {
            // A different index starts a new streak.
            if(chainResultIndex == resultIndex)
                chainLength++;
            else
                (chainResultIndex, chainLength) = (resultIndex, 1);
            // Example: the same index picked a third time in a row gives a chainLength of 3, so it
            // is rerolled until another index comes up, which starts a new streak of 1.
            if(chainLength > maxChainLength)
            {
                while(resultIndex == chainResultIndex ){
                    resultIndex = UnityEngine.Random.Range(0, results.Length);
                }
                chainResultIndex = resultIndex;
                chainLength = 1;
            }
        }
        ApplyResult(results[resultIndex]);
    }

    public void ApplyResult(ScriptableExpeditionResult result)
    {
        // Callable directly with any result; CleanupGOs is passed as the callback, so the tile
        // gets its finished config only when the result reports completion, which for a choice
        // group is after the player picks.
        ShortBeacon.SetActive(false);
        ExpeditionState = State.done;
        GlobalEvents.ExpeditionDone?.Invoke(this);
        result.Apply(this, CleanupGOs);
    }

    void CleanupGOs()
    {
        Tile.Config = finishedTileConfig;
    }
}
