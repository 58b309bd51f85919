/*
 * Drives the galaxy view's start sequence. Start picks one screen from the active galaxy's state
 * (game over, outro, difficulty choice, intro or menu) with the others hidden, and callbacks move
 * between them. A chosen planet and budget are held until the mission explanation finishes, then
 * handed to the excursion start interface. Skipping needs two presses: the first brightens a skip
 * hint for two seconds, and a second press inside that window finishes whichever of intro,
 * explanation, game over or outro is active. A debug-only cheat console swaps the input action map
 * while it is open.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class IntroBootstrapper : MonoBehaviour
{
    [SerializeField] private GameObject DifficultySelector;
    [SerializeField] private GameObject Intro;
    [SerializeField] private GameObject Menu;
    [SerializeField] private GameObject MissionExplain;
    [SerializeField] private GameObject GameOver;
    [SerializeField] private GameObject Outro;
    [SerializeField] private ExcursionStartInterface excursionStartInterface;

    [SerializeField]
    private GameObject CheatConsole;
    
    [SerializeField]
    private PlayerInput input;
  
    (PlanetInfo, int) selectedPlanetToStart;

    [SerializeField]
    private TMP_Text SkipIndicator;
    
    /// <summary>
    /// Non-null while the skip hint is bright; OnSkip treats that as an armed skip.
    /// </summary>
    Coroutine SkipVisibleRoutine;
    
    public void OnIntroDone()
    {
        deactivateAllMenus();
        Menu.SetActive(true);
        Galaxy.ActiveGalaxy.SeenIntro = true;
        // Saving SeenIntro makes the next Start open the menu instead of the intro.
        Galaxy.SaveActiveToFile(Galaxy.GalaxySaveFileTestPath);
    }
    public void OnStartExcursion(PlanetInfo planet, int budget)
    {
        Debug.Log($"Time Scale: {Time.timeScale}");
        deactivateAllMenus();
        // Kept until OnMissionExplainDone, which starts the excursion with this planet and budget.
        selectedPlanetToStart = (planet, budget);
        MissionExplain.SetActive(true);
    }

    public void OnMissionExplainDone()
    {
        excursionStartInterface.StartPlanetExcursion(selectedPlanetToStart.Item1, selectedPlanetToStart.Item2);
    }

    public void OnGameOverDone()
    {
        DeleteSavefile.DeleteAndReload();
    }

    private IEnumerator HideSkipRoutine()
    {
        yield return new WaitForSeconds(2);
        SkipIndicator.color = new Color(1,1,1,0.2f);
        SkipIndicator.ForceMeshUpdate();
        // Clearing the handle disarms the skip, so the next press only shows the hint again.
        SkipVisibleRoutine = null;
    }

    public void OnSkip(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        
        // First press: show the hint at full opacity and arm the skip.
        if (SkipVisibleRoutine == null)
        {
            SkipIndicator.color = Color.white;
            SkipIndicator.ForceMeshUpdate();
            SkipVisibleRoutine = StartCoroutine(HideSkipRoutine());
            return;
        }
        
        // Second press inside the window: stop the timer and dim the hint at once before skipping.
        StopCoroutine(SkipVisibleRoutine);
        SkipVisibleRoutine = null;
        
        SkipIndicator.color = new Color(1,1,1,0.2f);
        SkipIndicator.ForceMeshUpdate();
        
        // Only the first active screen in this order is finished; the difficulty selector and the
        // menu cannot be skipped this way.
        if (Intro.activeSelf)
        {
            OnIntroDone();
        }

        else if (MissionExplain.activeSelf)
        {
            OnMissionExplainDone();
        }

        else if (GameOver.activeSelf)
        {
            OnGameOverDone();
        }

        else if (Outro.activeSelf)
        {
            OnOutroDone();
        }

    }
    
    public void OnCheatMenu(InputAction.CallbackContext context)
    {
        // Ignored outside debug mode, so the console cannot open in normal play.
        if (!DebugModeSwitch.IsDebugMode)
        {
            return;
        }
        
        if (!context.performed)
        {
            return;
        }
        CheatConsole.SetActive(true);
        // Input now goes to the console's actions until OnCloseCheatMenu switches back to the
        // Intro map.
        input.SwitchCurrentActionMap("CheatMenu");
            
    }
    
    public void OnCloseCheatMenu(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        CheatConsole.SetActive(false);
        input.SwitchCurrentActionMap("Intro");
        input.ActivateInput();
    }
    
    public void OnOutroDone()
    {
        DeleteSavefile.DeleteAndReload();
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds in the skip hint uses scaled time, so a timescale left at zero would stop
        // the hint from fading.
        Time.timeScale = 1.0f;
        input.ActivateInput();
        input.SwitchCurrentActionMap("Intro");
        deactivateAllMenus();

        // The checks run in priority order, so a lost galaxy shows game over even if later
        // conditions also hold.
        if (Galaxy.ActiveGalaxy.IsLoseConditionMet)
        {
            GameOver.SetActive(true);
            return;
        }

        if (Galaxy.ActiveGalaxy.IsWinConditionMet)
        {
            Outro.SetActive(true);
            return;
        }

        // In demo mode, the demo win condition also leads to the outro.
        if (DemoSwitch.IsDemo && Galaxy.ActiveGalaxy.IsDemoWinConditionMet)
        {
            Outro.SetActive(true);
            return;
        }
            
        // A galaxy without a difficulty always goes to the selector before any intro or menu.
        if (!Galaxy.ActiveGalaxy.DifficultySet)
        {
            DifficultySelector.SetActive(true);
            return;
        }

        // Exactly one of intro and menu is shown, chosen by whether the intro was seen.
        Intro.SetActive(!Galaxy.ActiveGalaxy.SeenIntro);
        Menu.SetActive(Galaxy.ActiveGalaxy.SeenIntro);
    }

    /// <summary>
    /// The cheat console is not touched here and keeps its state across screen changes.
    /// </summary>
    private void deactivateAllMenus()
    {
        MissionExplain.SetActive(false);
        Intro.SetActive(false);
        Menu.SetActive(false);
        DifficultySelector.SetActive(false);
        GameOver.SetActive(false);
        Outro.SetActive(false);
    }
}
