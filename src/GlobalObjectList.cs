using UnityEngine;

/// <summary>
/// Shared list asset that scene objects register themselves with (see RegisterGlobalObject).
/// </summary>
[CreateAssetMenu(menuName = "game/globalobjectlist")]
public class GlobalObjectList : ScriptableObject
{
    private readonly ObjectList<GameObject> objects = new();

    public void add(GameObject gameObject)
    {
        objects.add(gameObject);
    }

    public void remove(GameObject gameObject)
    {
        objects.remove(gameObject);
    }
}
