/*
 * Panel that refreshes after every main loop tick of the current planet. It shows itself only
 * while some sector holds a rocket, and then shows either the finished state or the percentage of
 * the current part, a start/stop icon and the number of built parts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RocketBuilderUIPanelController : MonoBehaviour
{
    [SerializeField]
    EventLogUI eventUIController = null;

    [SerializeField]
    GameObject Progress = null;
    [SerializeField]
    Image PauseIndicator = null;
    [SerializeField]
    TMP_Text progressText = null;
    [SerializeField]
    TMP_Text partsText = null;

    [SerializeField]
    GameObject Finished = null;
    
    [SerializeField]
    Sprite StartIcon = null;

    [SerializeField]
    Sprite StopIcon = null;

    public void Start()
    {
        // Subscribed first, then drawn once so the panel is correct before the first tick.
        Planet.Current.OnAfterMainLoopTick += UpdateUI;
        UpdateUI();
    }

    private void OnDestroy()
    {
        if(Planet.Current != null)
        {
            Planet.Current.OnAfterMainLoopTick -= UpdateUI;
        }

        // With a null controller, eventsCount is null and the comparison is false, so nothing is
        // hidden.
        if (eventUIController?.eventsCount == 0)
        {
            eventUIController.HideEventsPanel();
        }
    }

    void UpdateUI()
    {
        RocketManager manager = Planet.Current.FindRocketManagerWithRocket();
        bool hasRocket = manager?.HasRocket ?? false;

        if(hasRocket && !this.gameObject.activeSelf)
        {
            eventUIController.ShowEventsPanel();
        }
        // Deactivating does not unsubscribe, so a later tick can show the panel again.
        gameObject.SetActive(hasRocket);

        if (!hasRocket)
        {
            return;
        }

        Rocket rocket = manager.Rocket;
        Finished.SetActive(rocket.IsDone);
        Progress.SetActive(!rocket.IsDone);

        if (rocket.IsDone)
        {
            return;
        }

        PauseIndicator.sprite = rocket.Active ? StopIcon : StartIcon;
        // For progress 0.456 this gives 45, then "45%" padded to " 45%"; the four characters in a
        // monospace tag keep the text width steady.
        progressText.text = $"<mspace=.75em>{(Mathf.FloorToInt(rocket.NormalizedProgress * 100) + "%").PadLeft(4)}</mspace>";
        partsText.text = $"<mspace=.75em>{rocket.CompletedParts}/{rocket.PartConfigs.Count}</mspace>";
    }

}
