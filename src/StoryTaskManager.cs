/*
 * Keeps the current story tasks in a lazily created singleton. UpdateTasks runs each task's state
 * check and raises static events when a check reports a change. Clearing disposes the tasks and
 * resets the tutorial filters and the abandon block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoryTaskManager
{
	static StoryTaskManager instance;
	List<StoryTask> storyTasks;

	/// <summary>
	/// First access creates the instance. The private constructor throws if an instance already
	/// exists.
	/// </summary>
	public static StoryTaskManager Instance => instance ??= new();

	public static System.Action<StoryTask> StoryTaskActivated;
	public static System.Action<StoryTask> StoryTaskCompleted;

	public void SetTasks(List<StoryTask> storyTasks)
	{
		// The old tasks are disposed and the filters reset before the new list is stored, which is
		// kept by reference.
		ClearTasks();
		this.storyTasks = storyTasks;
	}

	public void ClearTasks()
	{
		if(storyTasks != null)
		{
			foreach (StoryTask task in storyTasks)
			{
				task.Dispose();
			}

			TileSelectionManager.TileSelectionFilter = null;
			TileContextMenu.OptionFilter = null;
			BuildMenuVisibilityConfig.Filter = null;
			AbstractBuilding.TutorialIsBlockingAbandon = false;
			// This empties the list object passed to SetTasks as well.
			storyTasks.Clear();
		}
	}

	public void OnDestroy()
	{
		ClearTasks();
	}

	StoryTaskManager()
	{
		if (instance != null)
		{
			throw new System.Exception("StoryTaskManager is a singleton");
		}

		instance = this;
	}

	public List<StoryTask> ActiveStoryTasks => storyTasks.Where(task => task.State == StoryTask.TaskState.active).ToList();

	public void Tick()
	{

	}

	public void UpdateTasks()
	{
		// Loops over a snapshot so event handlers can change the task list during iteration.
		foreach (StoryTask task in new List<StoryTask>(storyTasks))
		{
			// Events fire only when TickState returns true. cancelled, failed and done
			// all count as completion.
			if (task.TickState() == true)
			{
				switch (task.State)
				{
					case StoryTask.TaskState.active:
						StoryTaskActivated?.Invoke(task);
						break;

					case StoryTask.TaskState.cancelled:
					case StoryTask.TaskState.failed:
					case StoryTask.TaskState.done:
						StoryTaskCompleted?.Invoke(task);
						break;
				}
			}
		}
	}
}
