/*
 * Queues onboarding hints and shows them one at a time as timed toasts. Once a second,
 * CheckConditions tests each hint's condition against the current planet and elapsed time and
 * enqueues the hints that pass. TryShowNext starts a coroutine for the head of the queue unless
 * one is already running, and the coroutine chains to the next hint when it ends. The hint table
 * and counters are static: they are filled in the static constructor and Start and cleared in
 * OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class hints_Controller : MonoBehaviour {
    private delegate bool IsRelevant();
    private readonly Queue<string> HintQueue = new Queue<string>();

    [SerializeField]
    private TranslateTextmeshPro publishText;
    [SerializeField]
    Image ProgressBar;
    [SerializeField]
    GameObject ToastContainer;

    /// <summary>
    /// Maps each hint's text key to its condition. Every condition also requires that hint's
    /// counter to still be zero.
    /// </summary>
    private static Dictionary<string, IsRelevant> hints;
    private static Dictionary<string, int> counter;
    const bool ONLY_SHOW_ONCE = true;
    Coroutine currentShow;


    static hints_Controller() {
        hints = new Dictionary<string, IsRelevant> {
            { "$hints/MoveCam", () => wasShownMaxTimes("$hints/MoveCam", 2) },
            { "$hints/RotateCam", () => wasShownMaxTimes("$hints/RotateCam", 2) },
            { "$hints/BuildMenu", () => Planet.Current.GetBuildings().Count <= 2 && wasShownMaxTimes("$hints/BuildMenu", 2)},
            { "$hints/JumpToEvent", () => Time.timeSinceLevelLoad > 60 && wasShownMaxTimes("$hints/JumpToEvent", 3) },
            { "$hints/SwitchBetweenSectors", () => Planet.Current.PlanetSectors.LastOrDefault()?.Index == 1 && wasShownMaxTimes("$hints/SwitchBetweenSectors", 3)},
            { "$hints/ExtendBuildRadius", () => Planet.Current.GetBuildings().Count > 1 && wasShownMaxTimes("$hints/ExtendBuildRadius", 3)},
            { "$hints/MetaResources", () => Planet.Current.GetBuildings().Count > 4 && wasShownMaxTimes("$hints/MetaResources", 3)},
            { "$hints/BuildPortal", () => Planet.Current.GetBuildings().Count > 3 && Planet.Current.PlanetSectors.LastOrDefault()?.Index == 0 && wasShownMaxTimes("$hints/BuildPortal", 3)},
            { "$hints/SendSettlers", () => Planet.Current.PlanetSectors.LastOrDefault()?.Index == 1 && wasShownMaxTimes("$hints/SendSettlers", 3)},
            { "$hints/FreezeSettlers", () => Planet.Current.PlanetSectors.LastOrDefault()?.Index == 1 && wasShownMaxTimes("$hints/FreezeSettlers", 3)},
            { "$hints/BuildRocket", () => Planet.Current.PlanetSectors.LastOrDefault()?.Index > 0 && wasShownMaxTimes("$hints/BuildRocket", 3)},
        };
        counter = new Dictionary<string, int>();
    }


    private static bool wasShownMaxTimes(string key, int times) {
        // True only while the key has never been enqueued, because CheckConditions increments the
        // count on enqueue. The conditions look up counter by key, so Start must fill it before
        // the first check.
        return counter[key] == 0;
    }



    void Start() {
        publishText.setText("");
        foreach(var hint in hints.Keys) {
            counter.Add(hint, 0);
        }
        // Calls CheckConditions immediately and then every second.
        InvokeRepeating("CheckConditions", 0, 1);
    }

    private void OnDestroy() {
        // Emptying the shared counter lets the next instance's Start add the keys again without a
        // duplicate-key exception.
        counter.Clear();
    }

    System.Collections.IEnumerator Show(string text, float duration) {
        publishText.setText(text);
        ToastContainer.SetActive(true);
        float t = 0;

        while(t < 1) {
            // Advances by the fraction of the duration this frame took. With a 15 s duration at 60
            // frames per second, about 900 frames fill the bar.
            t += Time.deltaTime / duration;
            ProgressBar.fillAmount = t;
            yield return null;
        }

        ToastContainer.SetActive(false);
        currentShow = null;
        // Clearing currentShow first lets TryShowNext start the next queued hint.
        TryShowNext();
    }
    private void CheckConditions() {
        foreach(var hint in hints) {
            // The queue check runs first, so a hint already waiting is neither tested again nor
            // counted twice.
            if(!HintQueue.Contains(hint.Key) && hint.Value()) {
                HintQueue.Enqueue(hint.Key);
                counter[hint.Key]++;
            }
        }
        TryShowNext();
    }


    private void TryShowNext() {
        if(currentShow != null || HintQueue.Count == 0) {
            return;
        }
        currentShow = StartCoroutine(Show(HintQueue.Dequeue(), 15));
    }
}
