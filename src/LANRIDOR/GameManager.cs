/*
 * Keeps the player's money in a singleton found by FindObjectOfType on first use; AddMoney raises
 * the total and shows it on the UI's counters.
 */
using UnityEngine;

namespace LANRIDOR{
public class GameManager : MonoBehaviour {

	private static GameManager instance;
	public static GameManager Instance
	{
		get
		{
			if( instance == null ) {
				instance = FindObjectOfType<GameManager>();
			}
			return instance;
		}
	}

	public int money;

	public void AddMoney(int amount){
		money += amount;
		UIController.Instance.SetMoney(money);
	}
}
}
