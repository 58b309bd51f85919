/*
 * Turns off a chosen list of components whenever the world speed is above zero. It does so both
 * for a speed already set when the object wakes and for later SpeedChanged events. It never turns
 * them back on when the speed drops.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeactivateBySpeed : MonoBehaviour
{
    [SerializeField] private List<Behaviour> componentsToDeactivate;

    void Awake()
    {
        GlobalEvents.SpeedChanged += OnSpeedChanged;

        if (WorldSpeedControl.CurrentSpeed > 0f)
        {
            foreach (var comp in componentsToDeactivate)
            {
                Debug.Log("Disabling " + comp.name + " " + gameObject.name);
                comp.enabled = false;
            }
        }
    }

    private void OnSpeedChanged(float speed)
    {
        if (speed > 0f)
        {
            foreach (var comp in componentsToDeactivate)
            {
                Debug.Log("Disabling " + comp.name + " " + gameObject.name);
                comp.enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        GlobalEvents.SpeedChanged -= OnSpeedChanged;
    }

}
