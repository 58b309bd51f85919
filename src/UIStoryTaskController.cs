/*
 * Keeps an on-screen list of active story tasks in step with StoryTaskManager's activated and
 * completed events. StoryTaskUIController creates one entry per task from a prefab and keys the
 * entries by task in a dictionary. It shows the panel when a task arrives and hides it when the
 * last entry is removed. StoryTasksUIRefresh is a single scene instance that forces the task,
 * event and outer panels to rebuild their layout after entries change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryTasksUIRefresh : MonoBehaviour {
    [SerializeField] private RectTransform UIPanel;
    [SerializeField] private RectTransform TaskPanel;
    [SerializeField] private RectTransform EventPanel;
    // Singleton
    public static StoryTasksUIRefresh Instance { get; private set; }

    /// <summary>
    /// A later copy destroys its own game object, so the first instance stays in Instance.
    /// </summary>
    private void Awake() {
        if(Instance != null) {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
    public void RefreshUI() {
        // The inner panels rebuild before the outer one, so the outer layout works from their
        // updated sizes.
        LayoutRebuilder.ForceRebuildLayoutImmediate(TaskPanel);
        LayoutRebuilder.ForceRebuildLayoutImmediate(EventPanel);
        LayoutRebuilder.ForceRebuildLayoutImmediate(UIPanel);
    }
}

public class StoryTaskUIController : MonoBehaviour
{
    [SerializeField] private GameObject tasksPanel;
    [SerializeField] private GameObject entryPrefab;

    public void ToggleTaskPanel() {
        if(tasksPanel.activeSelf) {
            HideTaskPanel();
            return;
        }

        ShowTaskPanel();
    }

    private void ShowTaskPanel() {
        tasksPanel.SetActive(true);
        StoryTasksUIRefresh.Instance.RefreshUI();
    }

    private void HideTaskPanel() {
        tasksPanel.SetActive(false);
    }

    private void Start() {
        StoryTaskManager.StoryTaskActivated += AddStoryTask;
        StoryTaskManager.StoryTaskCompleted += FinishStoryTask;

        // The panel is hidden at start only if no task was added before Start ran.
        if(_activeEntries.Count == 0) HideTaskPanel();
    }

    private void OnDestroy() {
        StoryTaskManager.StoryTaskActivated -= AddStoryTask;
        StoryTaskManager.StoryTaskCompleted -= FinishStoryTask;
    }

    private Dictionary<StoryTask, StoryTaskUIEntryController> _activeEntries = new();
    public void FinishStoryTask(StoryTask task) {
        if(!_activeEntries.ContainsKey(task)) return;
        

        // The entry object is hidden and destroyed before the refresh so the layout no longer counts it.
        _activeEntries[task].gameObject.SetActive(false);
        Destroy(_activeEntries[task].gameObject);
        _activeEntries.Remove(task);
        StoryTasksUIRefresh.Instance.RefreshUI();
        if(_activeEntries.Count == 0) HideTaskPanel();
    }

    public void AddStoryTask(StoryTask task) {
        if(_activeEntries.ContainsKey(task)) return;

        ShowTaskPanel();


        var newTaskEntry = Instantiate(entryPrefab, tasksPanel.transform);
        var newControllerEntry = newTaskEntry.GetComponent<StoryTaskUIEntryController>();
        newControllerEntry.SetTask(task);
        _activeEntries.Add(task, newControllerEntry);
        // The new entry stays hidden for two seconds, then appears and the layout is refreshed.
        newTaskEntry.SetActive(false);
        StartCoroutine(waitAndActivate(newTaskEntry));
    }
    private IEnumerator waitAndActivate(GameObject entry){
        yield return new WaitForSeconds(2);
        // FinishStoryTask may have destroyed the entry during the wait, and this check stops the
        // coroutine from activating it.
        if(entry == null) yield break;
        entry.SetActive(true);
        StoryTasksUIRefresh.Instance.RefreshUI();
    }
}
