/*
 * When a card creates this entry, publishes a sector modifier's description to listeners, then
 * returns the entry itself so the call can be chained.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectNextGameworldCardEntryController : MonoBehaviour {
  [SerializeField]
  [Header("Publish Description")]
  private UnityEvent<string> publishDescription;

  public SelectNextGameworldCardEntryController init(SectorGenerationModifier mod) {
    publishDescription.Invoke(mod.Description);
    return this;
  }
}
