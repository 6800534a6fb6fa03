/*
 * Steps through taskTypes in order, activating each as a Task at the mission's difficulty; Start
 * begins the first and each NextTask call moves on. The singleton is found by FindObjectOfType on
 * first use.
 */
using UnityEngine;

public class Mission : MonoBehaviour {

	private static Mission instance;
	public static Mission Instance
	{
		get
		{
			if( instance == null ) {
				instance = FindObjectOfType<Mission>();
			}
			return instance;
		}
	}

	public TaskType[] taskTypes;
	public int difficulty;
	public Task currentTask;

	int taskIndex = -1;

	void Start () {
		NextTask ();
	}

	/// <summary>
	/// After the last task the mission has no current task.
	/// </summary>
	public void NextTask () {
		taskIndex++;
		if (taskIndex < taskTypes.Length) {
			currentTask = new Task (taskTypes [taskIndex], difficulty).Activate ();
		} else {
			currentTask = null;
		}
	}
}
