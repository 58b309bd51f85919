using UnityEngine;

/// <summary>
/// Destroys its GameObject a while after being added, e.g. a missile trail left to fade out.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
    [SerializeField] private float lifetime = 5f;

    public static void createFor(GameObject gameObject)
    {
        gameObject.AddComponent<DestroyAfterTime>();
    }

    private void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
