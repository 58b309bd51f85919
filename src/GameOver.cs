/*
 * Polls the Planet on the same object once a second from Start and raises gameOverEvent with 0.0f
 * once no settlers remain.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Planet))]
public class GameOver : MonoBehaviour
{
    [SerializeField]
    Resource ressourceToCheck;
    Planet _planet;

    [Space, Header("Out")]
    [SerializeField] FloatValueGameEvent gameOverEvent;

    private void Awake()
    {
        _planet = GetComponent<Planet>();
    }

    private void Start()
    {
        StartCoroutine(checkPlanetState());
    }

    IEnumerator checkPlanetState()
    {
        // The do-while waits a second before the first count, so an empty planet ends the game
        // after one second, not at once.
        do
        {
            yield return new WaitForSeconds(1.0f);
        } while(_planet.GetSettlerCountOnPlanet() > 0 );
        gameOverEvent.raise(0.0f, this);
    }
}
