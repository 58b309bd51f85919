/*
 * Declares a component type that has no members of its own.
 */
using UnityEngine;

public class ShiftMenuController : MonoBehaviour {
}
