using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    [Header("Sprites")]
    [SerializeField] private Sprite Won;
    [SerializeField] private Sprite Lost;
    [SerializeField] private Image Image;
    
    [Header("Result")]
    [SerializeField] private TranslateTextmeshPro Result;
    [SerializeField] private TranslateTextmeshPro Reason;
    [Header("Details")]
    [SerializeField] private TranslateTextmeshPro Settlers;
    [SerializeField] private TranslateTextmeshPro Research;
    [SerializeField] private TranslateTextmeshPro PartFound;
    [SerializeField] private TranslateTextmeshPro Duration;

    [SerializeField] private GameObject panel;
    
    [SerializeField] private string galaxyOverviewSceneName;

    private float showTime;
    /// <summary>
    /// Seconds of unscaled time after showing during which input is ignored, so a press still held
    /// from gameplay does not skip the summary.
    /// </summary>
    private const float ignoreInputTime = 1.0f;

    public void Show(bool successful, string reason, Galaxy.ExcursionStats stats)
    {
        Result.setText(successful ? "$UI/Excursion/GameOver/Success" : "$UI/Excursion/GameOver/Fail");
        Reason.setText(reason);
        // The image is optional; without it only the texts are filled.
        if(Image)
        {
            Image.sprite = successful ? Won : Lost;
        }
        Settlers.setText( $"{stats.ReturnedSettlers} / {stats.SettlerBudget}");
        Research.setText( stats.CollectedResources.ToString());
        PartFound.setText(stats.ShipPartFound ? "$UI/Generic/yes" : "$UI/Generic/no");
        // Duration is truncated toward zero, so 59.9 shows as 59.
        Duration.setText(( (int) stats.Duration ).ToString());
        gameObject.SetActive(true);
  
        // This listens to every action change in the Input System, not just UI actions, so any
        // button press can continue.
        InputSystem.onActionChange += ContinueToMenu;
        // Unscaled time is used so the delay still elapses when gameplay has paused time with a
        // zero time scale.
        showTime = Time.unscaledTime;
        GlobalEvents.GameOver?.Invoke(successful);
    }
    
    /// <summary>
    /// Subscribed in Show and removed only after a valid press; showing twice before continuing
    /// adds a second subscription.
    /// </summary>
    public void ContinueToMenu(object action, InputActionChange actionChange)
    {
        // Check that interaction with an UI button was done. Other actions and action maps are filtered out.
        if ((action as InputAction)?.type != InputActionType.Button)
        {
            return;
        }
        
        // Check that the action was performed
        if (actionChange != InputActionChange.ActionPerformed)
        {
            return;
        }
        
        // Check that the key was pressed at least some amount of time afetr the GameOver screen was shown
        if (Time.unscaledTime - showTime < ignoreInputTime)
        {
            return;
        }
        
        // Won't continue to start menu again, unsubscribe from event
        InputSystem.onActionChange -= ContinueToMenu;
        
        // Continue to start menu. Starting menu will handle putting us in the desired state, don't need to reset the game
        SceneManager.LoadScene(galaxyOverviewSceneName);
    }
}
