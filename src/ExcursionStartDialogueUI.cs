/*
 * Shows a confirmation panel for a chosen planet, lets the player adjust how many settlers to
 * send, and passes the planet and that count to ExcursionStartInterface on confirm. Open must run
 * before OnConfirm or ChangeSettlerBudget, because it sets targetPlanet and resets the budget.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExcursionStartDialogueUI : MonoBehaviour
{
    int ExcursionSettlerBudget = 10;

    [SerializeField]
    TMP_Text title;

    [SerializeField]
    TMP_Text settlerText;

    [SerializeField]
    TMP_Text biomeText;

    [SerializeField]
    TMP_Text resourceText;

    PlanetInfo targetPlanet;

    [SerializeField]
    Button ConfirmButton;

    [SerializeField]
    Button CancelButton;

    [SerializeField]
    private ExcursionStartInterface startInterface;

    public void Open(PlanetInfo targetPlanet)
    {
        this.targetPlanet = targetPlanet;
        ExcursionSettlerBudget = 10;
        // Caps the default of 10 by both the galaxy's settler contingent and the per-excursion
        // maximum, so a contingent of 4 starts the budget at 4. No floor of 1 applies here.
        ExcursionSettlerBudget = Mathf.Min(ExcursionSettlerBudget, Mathf.Min(Galaxy.ActiveGalaxy.SettlerContingent, GlobalValues.Galaxy_MaxSettlersPerExcursion));
        settlerText.text = ExcursionSettlerBudget.ToString();
        title.text = targetPlanet.Name;
        biomeText.text = targetPlanet.Biome.TranslationKey();
        resourceText.text = targetPlanet.MetaResource.ToString();
        EventSystem.current.SetSelectedGameObject(ConfirmButton.gameObject);
        gameObject.SetActive(true);
    }

    public void OnConfirm()
    {
        startInterface.StartPlanetExcursion(targetPlanet, ExcursionSettlerBudget);
    }

    public void OnCancel()
    {
        gameObject.SetActive(false);
    }

    public void ChangeSettlerBudget(int amount)
    {
        ExcursionSettlerBudget += amount;
        // Keeps the budget between 1 and the same cap as Open. For example, a budget of 3 with
        // amount -5 gives -2, Min leaves -2, and Max raises it to 1.
        ExcursionSettlerBudget = Mathf.Max(1,
            Mathf.Min(ExcursionSettlerBudget, Mathf.Min(Galaxy.ActiveGalaxy.SettlerContingent, GlobalValues.Galaxy_MaxSettlersPerExcursion)));
        settlerText.text = ExcursionSettlerBudget.ToString();
    }
}
