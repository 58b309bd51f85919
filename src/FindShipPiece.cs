/*
 * Expedition result that collects the current excursion's ship piece. It is applicable only while
 * the piece is uncollected, the planet has one, and the planet has a sector with a high enough
 * index for the difficulty. Applying it marks the piece collected, raises the found event, spawns
 * an effect and logs it, then stops the planet, locks speed and player input. Ten seconds later a
 * coroutine shows the dialogue and resumes the planet and input.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "expedition/results/ShipPieceFound")]
public class FindShipPiece : ScriptableExpeditionResult
{
    [SerializeField]
    private GameObject puzzleTileFoundAchievementPrefab;

    public override bool Applicable
    {
        get
        {
            // Example: a difficulty of 2 needs a sector with index 4 or more.
            var requiredSectorIndex = Galaxy.ActiveGalaxy.Difficulty.AsInt() * 2;
            return !Galaxy.CurrentExcursion.PieceCollected && Galaxy.CurrentExcursion.PlanetInfo.HasUncollectedPiece && Planet.Current.PlanetSectors.Max(p=>p.Index) >= requiredSectorIndex;
        }
    }


    public override void Apply(ExpeditionTarget target, Action OnDone)
    {
        Galaxy.CurrentExcursion.PieceCollected = true;
        GlobalEvents.ShipPartFound?.Invoke(target.Tile.Sector.Index);
        GameObject.Instantiate(puzzleTileFoundAchievementPrefab, target.transform.position, Quaternion.identity);
        PlanetaryEventLog.Enqueue("$expeditions/result/puzzlePieceFound/name", target.Tile);
        OnDone?.Invoke();
        // Runs on the planet because a ScriptableObject cannot host coroutines.
        Planet.Current.StartCoroutine(showPuzzlePieceFoundDialogue());
        WorldSpeedControl.lockToNormalSpeed();
        Planet.Current.Stop();
        GlobalEvents.LockPlayerInput?.Invoke();
    }

    IEnumerator showPuzzlePieceFoundDialogue()
    {
        yield return new WaitForSeconds(10);
        // Speed stays locked until the dialogue is confirmed, while the planet and input resume as
        // soon as it is shown.
        GenericConfirmDialogue.ShowDialogue(new GenericConfirmDialogue.ConfirmDialogueData(WorldSpeedControl.unlock, 
            "$expeditions/result/puzzlePieceFound/name","$expeditions/result/puzzlePieceFound/description",
            showCancel: false));
        Planet.Current.Continue();
        GlobalEvents.UnlockPlayerInput?.Invoke();
    }
}
