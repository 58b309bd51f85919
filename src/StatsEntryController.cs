/*
 * One stats row: init stores the label, and each value update publishes both the label and the
 * value as strings to the bound listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class StatsEntryController : MonoBehaviour {
  [SerializeField] private UnityEvent<string> publishName;
  [SerializeField] private UnityEvent<string> publishValue;
  private string _statName;

  public StatsEntryController init(string statName) {
    _statName = statName;
    return this;
  }

  public void publishValueUpdate(float value) {
    publishName.Invoke(_statName);
    // float.ToString applies the current culture and default precision.
    publishValue.Invoke(value.ToString());
  }
}
