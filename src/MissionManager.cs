/*
 * Singleton, found by FindObjectOfType on first use, that writes a task's name and progress into
 * its two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour {

	private static MissionManager instance;
	public static MissionManager Instance
	{
		get
		{
			if( instance == null ) {
				instance = FindObjectOfType<MissionManager>();
			}
			return instance;
		}
	}

	public Text taskName;
	public Text taskProgress;

	public void SetProgress (string name, string progress) {
		taskName.text = name;
		taskProgress.text = progress;
	}
}
