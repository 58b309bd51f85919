/*
 * Holds one story task and passes its translation key to the entry's text component.
 */
using UnityEngine;
using TMPro;

public class StoryTaskUIEntryController : MonoBehaviour
{
    private StoryTask _task;
    [SerializeField] private TranslateTextmeshPro text;

    public void SetTask(StoryTask task) {
        _task = task;
        text.setText(task.translationKey);
    }
}
