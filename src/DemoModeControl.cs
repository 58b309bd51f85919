/*
 * Mirrors the debug-mode controller for the demo flag. In Awake it destroys its GameObject when
 * the flag matches the ControlType, and it leaves the listed buttons usable only outside the demo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DemoModeControl : MonoBehaviour
{

    public enum ControlType
    {
        deleteOnDemoMode,
        deleteOnNonDemoMode,
        nothing
    }

    [SerializeField] private ControlType controlType;

    [SerializeField] private List<Button> buttonsToDisable;

    void Awake()
    {
        if (DemoSwitch.IsDemo && controlType == ControlType.deleteOnDemoMode)
        {
            GameObject.Destroy(gameObject);
        }
        else if (!DemoSwitch.IsDemo && controlType == ControlType.deleteOnNonDemoMode)
        {
            GameObject.Destroy(gameObject);
        }

        foreach (var button in buttonsToDisable)
        {
            button.interactable = !DemoSwitch.IsDemo;
        }
    }

}
