/*
 * A game event asset that carries a string value, created from the asset menu.
 */
using UnityEngine;



[CreateAssetMenu(menuName = "base/GameEvent/ErrorMessageGameEvent")]

public class ErrorMessageGameEvent : GameEvent<string>

{

    [SerializeField] private string text;

}
