/*
 * A tab that lists every finished excursion of the active galaxy as an animated text entry,
 * ordered by RunID. Entries are printed one after another: the finish callback of each entry
 * starts the next, until the queue is empty. Created entries are tracked, so disabling the tab or
 * changing the language destroys them. Enabling the tab rebuilds the list, and a language change
 * rebuilds it only while the tab is active.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class LogTab : Tab
{
    [SerializeField] 
    private AnimatedTextMeshPro runLogTemplate;
    [SerializeField]
    private RectTransform placeholder;
    /// <summary>
    /// Every spawned entry, in creation order, so cleanUp can destroy them all.
    /// </summary>
    private readonly Queue<AnimatedTextMeshPro> Instances = new();

    private void Start()
    {
        // A language change rebuilds the shown entries so the labels use the new language.
        Translation.languageChangedCallback.registerCallback(restart);
    }

    private void OnDestroy()
    {
        Translation.languageChangedCallback.unregisterCallback(restart);
    }

    private void OnEnable()
    {
        activate();
    }

    private void restart()
    {
        cleanUp();
        // A hidden tab is left empty; OnEnable rebuilds it when the tab is shown again.
        if (isActiveAndEnabled)
        {
            activate();
        }
    }
    
    private void activate()
    {
        // sort the exporations that were finished by RunID ↑
        // ReSharper disable once ReturnTypeCanBeEnumerable.Local
        Queue<PlanetExcursion> explorations = new(Galaxy.ActiveGalaxy.ExploredPlanets.Values
            .Where((List<PlanetExcursion> list) =>
            {
                return list.Count > 0;
            })
            .SelectMany((List<PlanetExcursion> list) =>
            {
                return list;
            })
            .OrderBy((PlanetExcursion excursion) =>
            {
                return excursion.RunID;
            }));
        
        // The placeholder shows only when there is nothing to list.
        placeholder.gameObject.SetActive(explorations.Count == 0);
        
        PrintQueue(explorations);
    }

    private void PrintQueue(Queue<PlanetExcursion> excursions)
    {
        if (excursions.Count == 0)
        {
            return;
        }
        
        // Dequeuing before the next call shrinks the queue each time; the shared queue carries the
        // progress between callbacks.
        InstantiateExcursion(excursions.Dequeue(), () =>
        {
            PrintQueue(excursions);
        });
    }

    private void InstantiateExcursion(PlanetExcursion excursion, System.Action OnFinished)
    {
        // Added to Instances as soon as it is created, so cleanUp also covers entries that are
        // still animating.
        AnimatedTextMeshPro instance = Instantiate(runLogTemplate, transform);
        
        Instances.Enqueue(instance);

        // Length of the longest translated label, so the colons line up; for example, labels of 6
        // and 8 characters are both padded to 8.
        int labelWidth = new[]
        {
            Translation.Translate("$UI/GalaxyView/MissionLog/Entry/Target"),
            Translation.Translate("$UI/GalaxyView/MissionLog/Entry/Part"),
            Translation.Translate("$UI/GalaxyView/MissionLog/Entry/Research"),
            Translation.Translate("$UI/GalaxyView/MissionLog/Entry/Returned"),
            Translation.Translate("$UI/GalaxyView/MissionLog/Entry/Sent")
        }.Max(label => label.Length);

        StringBuilder builder = new();
        // The translated title is a format string filled with the RunID.
        builder.AppendLine("- " + string.Format(Translation.Translate("$UI/GalaxyView/MissionLog/Title"), excursion.RunID) + " -");
        builder.AppendLine(BuildEntry("$UI/GalaxyView/MissionLog/Entry/Target", labelWidth, excursion.PlanetInfo.Name));
        builder.AppendLine(BuildEntry("$UI/GalaxyView/MissionLog/Entry/Part", labelWidth, Translation.Translate(excursion.PieceCollected ? "$UI/Generic/yes" : "$UI/Generic/no")));
        builder.AppendLine(BuildEntry("$UI/GalaxyView/MissionLog/Entry/Sent", labelWidth, excursion.SettlerBudget.ToString()));
        builder.AppendLine(BuildEntry("$UI/GalaxyView/MissionLog/Entry/Returned", labelWidth, excursion.ReturnedSettlers.ToString()));
        builder.AppendLine(BuildEntry("$UI/GalaxyView/MissionLog/Entry/Research", labelWidth, excursion.CollectedResources.ToString()));

        // OnFinished is handed to the text component, and PrintQueue relies on it to print the
        // next entry.
        instance.SetText($"{builder}", OnFinished: OnFinished);
    }
    
    private void OnDisable()
    {
        cleanUp();
    }

    /// <summary>
    /// Destroys every tracked entry and empties the queue, so a rebuild starts from nothing.
    /// </summary>
    private void cleanUp()
    {
        while (Instances.Count > 0)
        {
            Destroy(Instances.Dequeue().gameObject);
        }
    }

    private string BuildEntry(string key, int longestKey, string value)
    {
        // PadRight adds trailing spaces, so "Part" padded to 8 becomes "Part" plus four spaces; a
        // label already at full width is unchanged.
        return $"{Translation.Translate(key).PadRight(longestKey)} : {value}";
    }
}
