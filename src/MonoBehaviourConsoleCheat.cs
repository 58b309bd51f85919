/*
 * Base for cheat commands placed on scene objects: it registers with CheatConsole in Start and
 * unregisters when destroyed.
 */
using UnityEngine;

public abstract class MonoBehaviourConsoleCheat : MonoBehaviour, ICheatCommand
{
	public abstract string[] Aliases { get; }
	public abstract string Apply(string[] args);
	public abstract string Usage { get; }

	private void Start()
    {
        CheatConsole.Register(this);
    }

    private void OnDestroy()
    {
        CheatConsole.Unregister(this);
    }
}
