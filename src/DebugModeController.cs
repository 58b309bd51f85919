/*
 * In Awake, removes or hides its GameObject depending on the debug flag and the chosen
 * ControlType. It also makes the listed buttons usable only outside debug mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugModeController : MonoBehaviour
{

    public enum ControlType
    {
        deleteOnDebugMode,
        deleteOnNonDebugMode,
        deactivateOnNonDebugMode,
        nothing
    }

    [SerializeField] private ControlType controlType;

    [SerializeField] private List<Button> buttonsToDisable;

    void Awake()
    {
        if (DebugModeSwitch.IsDebugMode && controlType == ControlType.deleteOnDebugMode)
        {
            GameObject.Destroy(gameObject);
        }
        else if (!DebugModeSwitch.IsDebugMode && controlType == ControlType.deleteOnNonDebugMode)
        {
            GameObject.Destroy(gameObject);
        }
        else if (!DebugModeSwitch.IsDebugMode && controlType == ControlType.deactivateOnNonDebugMode)
        {
            gameObject.SetActive(false);
        }

        foreach (var button in buttonsToDisable)
        {
            // This still runs after Destroy or SetActive(false), because Destroy takes effect only
            // at the end of the frame.
            button.interactable = !DebugModeSwitch.IsDebugMode;
        }
    }

}
