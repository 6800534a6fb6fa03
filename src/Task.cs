/*
 * A serializable goal that counts progress events of one TaskType toward a target and reports the
 * count to MissionManager on every update. On reaching the target it pays 50 money, shows the
 * trigger and advances Mission. Activate is meant to run first, to clamp the target and publish
 * the starting count.
 */
using UnityEngine;


[System.Serializable]
public class Task {
	public string name = null;

	bool completed = false;

	public TaskType type;
	public int difficulty;

	[SerializeField]
	int progress = 0;
	public int neededProgress = 1;

	public GameObject targetObject;

	public Task (TaskType _type, int _difficulty) {
		difficulty = _difficulty;
		type = _type;

		switch (type) {
		default:
			break;
		case TaskType.Eat:
			// The upper bound is exclusive, so difficulty 4 asks for 1 to 3.
			neededProgress = Random.Range (1, difficulty);
			name = "Eat " + neededProgress + " times";
			break;
		case TaskType.KillPeacefulAnimal:
			neededProgress = Random.Range (1, difficulty);
			name = "Kill " + neededProgress + " peaceful animals";
			break;
		case TaskType.KillPredator:
			neededProgress = Random.Range (1, difficulty);
			name = "Kill " + neededProgress + " predators";
			break;
		case TaskType.KillBoss:
			name = "Kill boss";
			neededProgress = 1;
			break;
		}
	}
	public bool Completed {
		get {
			return completed;
		}
	}

	public void ResetProgress () {
		progress = 0;
	}
	public bool SetProgress (TaskType progressType, int count) {
		// Events of other types add nothing but still refresh the displayed count.
		if (type == progressType) {
			progress += count;
		}

		MissionManager.Instance.SetProgress (name, progress.ToString () + "/" + neededProgress.ToString ());

		if (progress >= neededProgress) {
			completed = true;
            LANRIDOR.GameManager.Instance.AddMoney(50);//add money

            GBNHZshow.Instance.Show("missionTrigger1");
			Mission.Instance.NextTask ();
			return true;
		} else {
			return false;
		}
	}

	public Task Activate () {
		// A target of 0 would mark the task complete on activation, since 0 >= 0.
		if (neededProgress < 1) {
			neededProgress = 1;
		}
		// None with zero adds nothing, so this only publishes the starting display, such as 0/3.
		SetProgress (TaskType.None, 0);
		return this;
	}

	void SpawnObjects () {

	}
}
