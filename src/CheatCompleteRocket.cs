/*
 * Debug helper that takes a rocket manager holding a rocket, or else the active sector's, creates
 * a rocket if needed, then marks parts done until every part config is completed.
 */
using UnityEngine;

public class CheatCompleteRocket : MonoBehaviour
{
    [SerializeField] Planet planet;

    public void SetAlmostComplete()
    {

        RocketManager manager = planet.FindRocketManagerWithRocket() ?? planet.ActiveSector.RocketManager;
        if (!manager.HasRocket)
        {
            manager.TryCreateRocket();
        }
        Rocket rocket = manager.Rocket;

        while(rocket.CompletedParts < rocket.PartConfigs.Count)
        {
            rocket.MarkCurrentPartDone();
        }
    }

}
