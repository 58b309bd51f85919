/*
 * A planet mission dialogue. Show binds it to a planet button, fills in the planet view, name and
 * translated texts, reapplies the current settler budget and opens it. The budget changes through
 * ModifyBudget or SetBudget and is always limited to the settler range and the galaxy's available
 * settlers. Launch raises OnStartExcursion with the planet and budget, and Hide closes the
 * dialogue, undoing the selection push and the language callback that Show set up.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class MissionPlanDialogue : MonoBehaviour
{

    [SerializeField] private PlanetRenderer planetRenderer;
    [SerializeField] private TMP_Text Title;
    [SerializeField] private TranslateTextmeshPro PlanetSurfaceDescr;
    
    [SerializeField] private TranslateTextmeshPro PartFoundText;

    [SerializeField] private TMP_Text BudgetText;
    
    [SerializeField] private UnityEngine.UI.Button LaunchButton;

    [SerializeField] private TooltipTarget PartFoundTooltip;

    [TranslationKey]public string partFoundTooltipTranslationKey;
    [TranslationKey]public string partNotFoundTooltipTranslationKey;

    [SerializeField] private List<GameObject> deactivateOnTutorialMode;
    
    private int minSettlerCount => GlobalValues.Galaxy_MinSettlersPerExcursion;
    private int maxSettlerCount => GlobalValues.Galaxy_MaxSettlersPerExcursion;


    /// <summary>
    /// Kept between openings, so each Show starts from the last budget, clamped again by SetBudget.
    /// </summary>
    private int budget = 100;

    private PlanetUIButton planetButton;
    private bool selectionPushed;

    public UnityEvent<PlanetInfo, int> OnStartExcursion;
    // Start is called before the first frame update

    private void Start()
    {
        Translation.languageChangedCallback.registerCallback(Translate);
    }

    private void OnDestroy()
    {
        Translation.languageChangedCallback.unregisterCallback(Translate);
    }

    public void Show(PlanetUIButton planetButton)
    {
        this.planetButton = planetButton;
        PlanetInfo planet = planetButton.Planet;

        planetRenderer.planet = planet;
        Title.text = planet.Name;
        
        Translate();

        SetBudget(budget);

        gameObject.SetActive(true);
        
        foreach(GameObject disabled in deactivateOnTutorialMode)
        {
            // Tutorial difficulty hides these objects; any other difficulty shows them again.
            disabled.SetActive(Galaxy.ActiveGalaxy.Difficulty != Difficulty.TUTORIAL);
        }
        
        // Launch gets selection only when the planet button held it at the moment Show ran.
        selectionPushed = EventSystem.current.currentSelectedGameObject == planetButton.gameObject;
        if (selectionPushed)
        { UISelectionStack.Select(LaunchButton.gameObject); }
        
        AutarkisLogger.Log(new MenuToggledLogEntry(true, GetType().Name));
        Translation.languageChangedCallback.registerCallback(Translate);
    }

    private void Translate()
    {
        PlanetInfo planet = planetButton.Planet;
        // The surface description is a format string filled with the biome's translation key.
        PlanetSurfaceDescr.setText(string.Format(Translation.Translate("$UI/GalaxyView/MissionStart/SurfaceDescrText" ), BIOME_EXTENSIONS.TranslationKey(planet.Biome))) ;
        PartFoundText.setText(planet.HasUncollectedPiece ? "$UI/GalaxyView/MissionStart/PieceNotCollected" : "$UI/GalaxyView/MissionStart/PieceWasCollected");

        // The tooltip key follows the piece state: an uncollected piece gets the not-found key.
        PartFoundTooltip.TranslationKey = planet.HasUncollectedPiece ? partNotFoundTooltipTranslationKey : partFoundTooltipTranslationKey;
    }

    public void ModifyBudget(int amount)
    {
        // The budget control calls this with -1 or +1; SetBudget does the clamping.
        SetBudget(budget + amount);
    }

    public void SetBudget(int amount) 
    {
        // Clamps to the settler range, then caps at the galaxy's contingent. With a minimum of 10,
        // a maximum of 200 and a contingent of 50, a request of 120 gives 50. A contingent below
        // the minimum gives a budget below the minimum.
        budget =  Mathf.Min(
            Mathf.Clamp(
                amount, minSettlerCount, maxSettlerCount),
            Galaxy.ActiveGalaxy.SettlerContingent
        );
        BudgetText.text = budget.ToString();
    }

    public void Launch()
    {
        TooltipManager.Hide();
        // Hides any open tooltip, then hands the planet and budget to the listeners; this method
        // does not close the dialogue.
        OnStartExcursion.Invoke(planetButton.Planet, budget);
    }


    public void Hide()
    {
        // Pops the selection pushed when Launch was selected, only if Show pushed it.
        if (selectionPushed)
        { UISelectionStack.Pop(); }
        Translation.languageChangedCallback.unregisterCallback(Translate);
        gameObject.SetActive(false);
        AutarkisLogger.Log(new MenuToggledLogEntry(false, GetType().Name));
    }

    public void OnCancel()
    {
        Hide();
    }


}
