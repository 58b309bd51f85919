/*
 * Moves a single selection through a list of menu entries in response to next and previous game
 * events. It wraps at both ends and skips entries that are not active and enabled. Registration
 * with the events happens once, in Start or in an earlier init call, and OnDestroy undoes it.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class LinearMenuController : MonoBehaviour {
    [SerializeField]
    private List<LinearMenuEntryController> entries;
    [SerializeField]
    private FloatValueGameEvent selectNext;
    [SerializeField]
    private FloatValueGameEvent selectPrevious;

    private int _selectedIdx;
    /// <summary>
    /// Lets init, which may run before Start, register the callbacks without Start registering them
    /// a second time.
    /// </summary>
    private bool initialized = false;

    void Start() {
        if(initialized) {
            return;
        }
        initialize();
        initialized = true;
    }

    private void initialize() {
        selectNext.register(this.selectNextCallback);
        selectPrevious.register(this.selectPreviousCallback);
        _selectedIdx = 0;
    }
    public void init(List<LinearMenuEntryController> entries) {
        if(!initialized) {
            initialize();
        }
        this.entries = entries;
        initialized = true;
    }

    private void OnDestroy() {
        selectNext.unregister(selectNextCallback);
        selectPrevious.unregister(selectPreviousCallback);
    }

    private void selectPreviousCallback(FloatValueGameEvent.GameEventPayload payload) {
        if(!isActiveAndEnabled)
            return;
        // Without at least one active entry, the skip recursion below would never stop. An empty
        // list also returns here before any indexing.
        if(!entries.Exists(entry => entry.isActiveAndEnabled)) {
            return;
        }
        // Skipped entries are deselected as the recursion passes them. With entries 0 to 2, index
        // 0 and entry 2 inactive, previous deselects 0, wraps to 2, deselects 2 and selects 1.
        entries[_selectedIdx].deselect();
        _selectedIdx--;
        if(_selectedIdx < 0) {
            _selectedIdx = entries.Count - 1;
        }
        // Recursion skips inactive entries; only the entry it ends on gets select called.
        if(!entries[_selectedIdx].isActiveAndEnabled) {
            selectPreviousCallback(payload);
            return;
        }
        entries[_selectedIdx].select();
    }
    private void selectNextCallback(FloatValueGameEvent.GameEventPayload payload) {
        if(!isActiveAndEnabled)
            return;
        if(!entries.Exists(entry => entry.isActiveAndEnabled)) {
            return;
        }
        entries[_selectedIdx].deselect();
        _selectedIdx++;
        if(_selectedIdx >= entries.Count) {
            _selectedIdx = 0;
        }
        if(!entries[_selectedIdx].isActiveAndEnabled) {
            selectNextCallback(payload);
            return;
        }
        entries[_selectedIdx].select();
    }
}
