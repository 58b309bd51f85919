using UnityEngine;
using UnityEngine.Events;

public class PublishGalaxySeed : MonoBehaviour
{
    public UnityEvent<string> publishGalaxySeed;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Sent every frame, so listeners receive the seed string on every Update.
        publishGalaxySeed.Invoke(Galaxy.ActiveGalaxy.Seed.ToString());
    }
}
