/*
 * Creates one PlanetButton for each planet returned by GetUnexploredPlanets(10). Clicking a button
 * starts an excursion directly, without the confirmation dialogue, and the first button is
 * selected for keyboard or gamepad input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlanetListUI : MonoBehaviour
{
    [SerializeField]
    PlanetButton Template;

    [SerializeField]
    ExcursionStartInterface excursionStartInterface;

    public void Start()
    {
        var unexploredPlanets = Galaxy.ActiveGalaxy.GetUnexploredPlanets(10);
        SetPlanets(unexploredPlanets);
    }

    readonly List<PlanetButton> buttonInstances = new List<PlanetButton>();

    private void SetPlanets(params PlanetInfo[] planets)
    {
        // Earlier buttons are removed first, so repeated calls do not stack entries.
        while(buttonInstances.Count > 0)
        {
            Destroy(buttonInstances[0].gameObject);
            buttonInstances.RemoveAt(0);
        }

        foreach(var planet in planets)
        {
            var instance = Instantiate(Template, transform);
            instance.Title.text = planet.Name;
            instance.Biome.text = planet.Biome.ToString();
            instance.Resource.text = planet.MetaResource.ToString();
            instance.Planet = planet;
            // Sends the largest allowed party, which is the smaller of the settler contingent and
            // the per-excursion maximum, read at click time.
            instance.EventButton.OnClick += () => excursionStartInterface.StartPlanetExcursion(instance.Planet, Mathf.Min(Galaxy.ActiveGalaxy.SettlerContingent, GlobalValues.Galaxy_MaxSettlersPerExcursion));
            buttonInstances.Add(instance);
        }
        if(buttonInstances.Count > 0)
            EventSystem.current.SetSelectedGameObject(buttonInstances[0].gameObject);
    }
}
