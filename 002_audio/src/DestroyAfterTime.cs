using UnityEngine;

/// <summary>
/// Destroys its GameObject a while after being added, e.g. a missile trail left to fade out.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
    [SerializeField] private float lifetime = 5f;
    private float timer;

    public static void createFor(GameObject gameObject)
    {
        gameObject.AddComponent<DestroyAfterTime>();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= lifetime)
        {
            Destroy(gameObject);
        }
    }
}
