/*
 * Input handler that jumps to the pending event with the lowest ID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;

public class EventFocusController : MonoBehaviour
{
    public void OnJumpToEventInput()
    {
        PlanetaryEventLog.JumpToEvent();
    }
}
